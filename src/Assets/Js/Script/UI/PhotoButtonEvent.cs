/*
 * Makes an album entry's button open the big photo whose index is the entry object's name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 已合成图鉴的点击事件:打开对应的大图
/// </summary>
public class PhotoButtonEvent : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(delegate {
            UIFunctionController.Instance.ShowBigPhotoPanel(int.Parse(name));   //对象名即图鉴索引
        });
    }
}
