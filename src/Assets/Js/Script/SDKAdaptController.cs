using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class SDKAdaptController : MonoBehaviour
{
    public static SDKAdaptController Instance;

    [DllImport("__Internal")]
    public static extern void SplashADShow();
    [DllImport("__Internal")]
    public static extern void BannerADShow();
    [DllImport("__Internal")]
    public static extern void VideoADShow();
    [DllImport("__Internal")]
    public static extern void InterstitialADShow();
    [DllImport("__Internal")]
    public static extern void HideInterstitialADShow(string isHide);

    private void Awake()
    {
        Instance = this;
    }

    //Android 隐藏插页广告
    public void HideInterstitial(string isHide)
    {
#if UNITY_EDITOR
#elif UNITY_IPHONE
#elif UNITY_ANDROID
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    //调用Java端(Android平台)方法
                    jo.Call("HideInterstitial", isHide);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
#endif

    }

    //Android 请求激励视频
    public void LoadRewardVideo(string type)
    {
#if UNITY_EDITOR
#elif UNITY_IPHONE
#elif UNITY_ANDROID
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    //调用Java端(Android平台)方法
                    jo.Call("LoadRewardVideo", type);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }

#endif
    }

    //Android 请求插页广告
    public void ShowInterstitial()
    {
#if UNITY_EDITOR
#elif UNITY_IPHONE
#elif UNITY_ANDROID
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    //调用Java端(Android平台)方法
                    jo.Call("ShowInterstitial");
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
#endif
    }

    /// <summary>
    /// android回调方法
    /// </summary>
    /// <param name="type">回调携带的参数</param>
    public void SDKADBack(string type)
    {
        Debug.LogWarning("返回当前点击的目标是：" + type);
        HideInterstitial("false");                      //显示插页
        switch (type)
        {
            case "btn_movie":                           //关卡中的获取提示按钮
                UIFunctionController.Instance.LoadCurrentLevelHint();
                break;
            case "btn_movie_defeat":                       //战败后获取帮助
                UIFunctionController.Instance.LoadCurrentLevelHint();
                break;
            default:                                    //图鉴上的某个图片按钮-type为图片具体名称
                UIFunctionController.Instance.ShowPhotoHint(type);
                break;
        }
    }

    //Android: 关闭游戏
    public static void ExitGame(string message)
    {
#if UNITY_EDITOR
        UnityEditor.EditorUtility.DisplayDialog("Message", Application.platform.ToString(), "Close");
#elif UNITY_IPHONE
#elif UNITY_ANDROID
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    //调用Java端(Android平台)方法
                    jo.Call("ExitGame", message);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
#endif

    }
}
