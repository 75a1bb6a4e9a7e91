/*
 * Runs the game's menu layer: it keeps a fixed list of panels that JumpUI_Panel shows one at a
 * time, sets level buttons and the gallery grid from progress saved in PlayerPrefs, and fills the
 * hint, photo-hint and award panels from MainController's DataController. Level loads go to
 * MainController, and reward-video and interstitial requests go to SDKAdaptController. Android
 * results come back through SDKAdaptController.SDKADBack, which calls LoadCurrentLevelHint or
 * ShowPhotoHint through the static Instance. The page indicators are reloaded every frame from the
 * scroll offsets of the level and gallery contents.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;//系统事件
using UnityEngine.Events;   //事件

public class UIFunctionController : MonoBehaviour
{
    /// <summary>
    /// Button i gets the sprite resource named i + 1 and is unlocked while i is at or below the
    /// saved HIGHLEVEL.
    /// </summary>
    public List<GameObject> AllLevelBtn = new List<GameObject>();       //场景内所有关卡按钮列表
    public List<GameObject> phoneNumList = new List<GameObject>();
    /// <summary>
    /// Set by ShowIsWatchMoiveAD from the clicked object's name, sent as the reward-video type, and
    /// compared with "btn_movie_defeat" in IsShowInterstitial.
    /// </summary>
    private string currentClickObjName = string.Empty;                  //记录当前点击的对象名称

    public GameObject UI_start;     //开始页面
    public GameObject UI_level;     //关卡页面
    public GameObject UI_photo;     //图鉴页面
    public GameObject UI_bigPhoto;  //大图详情页面
    public GameObject UI_win;       //游戏胜利页面
    public GameObject UI_defeat;    //游戏失败页面
    public GameObject UI_award;     //奖励页面
    public GameObject UI_menu;      //菜单页面
    public GameObject UI_menuMian;      //菜单页面主面板
    public GameObject UI_isMovieShow;   //游戏失败后,提示是否观看视频界面
    public GameObject UI_hint;          //游戏中界面,提示页面
    public GameObject UI_photoHint;     //图鉴中界面,提示页面
    public GameObject UI_aboutUs;       //关于我们页面
    public GameObject UI_jumpURL;       //跳转URL页面
    public GameObject UI_ending;        //结局画面
    public Image AwardPng;          //获得物品展示组件
    public Image ResultWin;         //图片-结果-胜利
    public Image ResultDefeat;      //图片-结果-失败
    public GameObject PhotoParent;  //图件图对象的父节点
    public GameObject PhotoItem;    //图鉴图对象预设
    public Image LevelPage;                 //关卡页面,页码
    public RectTransform LevelContent;      //关卡数面板,层级
    public Image PhotoPage;                 //图鉴页面,页码
    public RectTransform PhotoContent;      //图鉴面板,层级
    /// <summary>
    /// Built in Start; a panel's position in this list is its JumpUI_Panel index.
    /// </summary>
    private List<GameObject> UIPartsList;   //给创建的装载UI预设的GameObject起名用(为了,JumpUI_Panel方法能找到对应的UI界面)
    public Transform HintParentObj;         //提示的父级
    public GameObject HintTxtItem;          //提示-关卡的提示预设
    public GameObject PhotoHintTxtItem;     //提示-图鉴的提示预设
    public Text PhotoHint;                  //图鉴蓝图的提示
    public GameObject LastImage;                  //最后的结局图片

    /// <summary>
    /// Assigned in Awake so that SDKAdaptController can reach this controller before any callback
    /// arrives.
    /// </summary>
    public static UIFunctionController Instance;

    /// <summary>
    /// Saved by AwardInventoryPanel and passed on unchanged by AwardInventoryItem when the player
    /// claims the award.
    /// </summary>
    private int[] eventArray_;  //当前关卡的事件集合数组
    private GameObject obj_;   //事件集合中,若需要从自身消失,本参数则保留事件集合数组的,自身GameObject模型名.注意:本参数只在关卡中使用,图鉴中的领取图片则不使用.
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The order sets the indexes: 0 is UI_start and 14 is UI_ending, which PlayGameNext opens
        // by number. Reordering this list changes every caller's meaning.
        UIPartsList = new List<GameObject>() {  UI_start, UI_level, UI_photo, UI_bigPhoto,
                                                UI_win,   UI_defeat,UI_award,
                                                UI_menu,  UI_menuMian,UI_isMovieShow,
                                                UI_hint,  UI_photoHint,UI_aboutUs,UI_jumpURL,UI_ending};
        // Show only the start screen, then bring the level buttons and the gallery in line with
        // saved progress.
        JumpUI_Panel(0);
        UpdateLevelBtn();
        UpdatePhotoPanel();
    }

    private void Update()
    {
        //随时刷新页码
        UpdateLevelPagePng();
        // The scroll offset can change on any frame, so both indicators are recomputed each frame,
        // with one Resources.Load call each.
        UpdatePhotoPagePng();
    }

    public void UpdatePhotoPanel()
    {
        // LoadPhotoItem builds all items before its single yield, so the grid is filled within
        // this frame.
        StartCoroutine(LoadPhotoItem());
    }

    /// <summary>
    /// 更新关卡为可见按钮、不可见按钮
    /// </summary>
    public void UpdateLevelBtn()
    {
        // For example, with HIGHLEVEL = 3, buttons 0 to 3 are clickable and full-colour with
        // sprites "1" to "4". With no saved key, GetInt returns 0 and only the first button is
        // open.
        for (int i = 0; i < AllLevelBtn.Count; i++)
        {
            //给关卡按钮赋上对应的关卡图
            AllLevelBtn[i].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load((i + 1).ToString(), typeof(Sprite)) as Sprite;
            if (i <= PlayerPrefs.GetInt("HIGHLEVEL"))//记录的最高关卡数
            {
                //允许点击按钮
                AllLevelBtn[i].GetComponent<Button>().enabled = true;
                //按钮颜色设置为原色
                AllLevelBtn[i].GetComponent<Image>().color = new Color(1, 1, 1);
            }
            else
            {
                //禁止点击按钮
                AllLevelBtn[i].GetComponent<Button>().enabled = false;
                //按钮颜色设置深色
                AllLevelBtn[i].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
            }
        }
    }

    /// <summary>
    /// 开启、关闭某个界面
    /// </summary>
    /// <param name="UIIndex">开关索引.传-1,则关闭所有UI</param>
    public void JumpUI_Panel(int UIIndex)
    {
        // Any index that is neither -1 nor within 0 to 14 also hides every panel, because no i
        // matches it.
        if (UIIndex == -1)                      //传-1,则,关闭所有UI
        {
            for (int i = 0; i < UIPartsList.Count; i++)
            {
                UIPartsList[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < UIPartsList.Count; i++)
            {
                if (i == UIIndex)
                {
                    UIPartsList[i].SetActive(true);
                }
                else
                {
                    UIPartsList[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 选择关卡-向主控制器传递关卡id
    /// </summary>
    public void SelectLevel(int levelIndex)
    {
        MainController.Instance.LoadLevel(levelIndex);
    }

    /// <summary>
    /// 通关后,重玩关卡
    /// </summary>
    public void PlayGameAgain()
    {
        MainController.Instance.LoadLevel(MainController.Instance.CurrentLevelIndex);
    }

    /// <summary>
    /// 通关后,进入下一个关卡
    /// </summary>
    public void PlayGameNext()
    {
        // Level 24 is treated as the last level: instead of loading 25, it opens panel 14, the
        // ending.
        if (MainController.Instance.CurrentLevelIndex == 24)
        {
            Debug.LogWarning("进入JumpUI_Ending方法=====当前关卡数为："+MainController.Instance.CurrentLevelIndex);
            JumpUI_Panel(14);
        }
        else
        {
            MainController.Instance.LoadLevel(MainController.Instance.CurrentLevelIndex + 1);
        }
    }

    /// <summary>
    /// 页码显示更新
    /// </summary>
    public void UpdateLevelPagePng()
    {
        // Each page spans about 1000 units of leftward scroll. For example, x = -1500 selects
        // page2, and anything below -4100 falls through to page5.
        if (LevelContent.anchoredPosition3D.x >= -1100)
        {
            LevelPage.sprite = Resources.Load("page1", typeof(Sprite)) as Sprite;
        }
        else if (LevelContent.anchoredPosition3D.x < -1100 && LevelContent.anchoredPosition3D.x >= -2100)
        {
            LevelPage.sprite = Resources.Load("page2", typeof(Sprite)) as Sprite;
        }
        else if (LevelContent.anchoredPosition3D.x < -2100 && LevelContent.anchoredPosition3D.x >= -3100)
        {
            LevelPage.sprite = Resources.Load("page3", typeof(Sprite)) as Sprite;
        }
        else if (LevelContent.anchoredPosition3D.x < -3100 && LevelContent.anchoredPosition3D.x >= -4100)
        {
            LevelPage.sprite = Resources.Load("page4", typeof(Sprite)) as Sprite;
        }
        else
        {
            LevelPage.sprite = Resources.Load("page5", typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// 图鉴页码显示更新
    /// </summary>
    public void UpdatePhotoPagePng()
    {
        // The gallery has four pages. For example, x = -2500 selects page3, and anything below
        // -3131 shows page4.
        if (PhotoContent.anchoredPosition3D.x >= -1070)
        {
            PhotoPage.sprite = Resources.Load("page1", typeof(Sprite)) as Sprite;
        }
        else if (PhotoContent.anchoredPosition3D.x < -1070 && PhotoContent.anchoredPosition3D.x >= -2090)
        {
            PhotoPage.sprite = Resources.Load("page2", typeof(Sprite)) as Sprite;
        }
        else if (PhotoContent.anchoredPosition3D.x < -2090 && PhotoContent.anchoredPosition3D.x >= -3131)
        {
            PhotoPage.sprite = Resources.Load("page3", typeof(Sprite)) as Sprite;
        }
        else
        {
            PhotoPage.sprite = Resources.Load("page4", typeof(Sprite)) as Sprite;
        }

    }

    /// <summary>
    /// Only "tap" and "hykb" open a page; any other value does nothing.
    /// </summary>
    public void TurnURL(string type)
    {
        if (type == "tap")
        {
            Application.OpenURL("https://www.taptap.com/app/166349");   //游戏地址
        }
        else if (type == "hykb")
        {
            Application.OpenURL("https://www.3839.com/a/113103.htm");
        }
    }

    /// <summary>
    /// 加载图鉴中的每个图鉴
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadPhotoItem()
    {
        // Destroy takes effect at the end of the frame, so childCount and the child indexes stay
        // fixed during this loop and every old item is removed.
        if (PhotoParent.transform.childCount > 0)
        {
            for (int i = 0; i < PhotoParent.transform.childCount; i++)
            {
                Destroy(PhotoParent.transform.GetChild(i).gameObject);  //删除之前的父级列表下的子级对象
            }
        }

        // Builds 24 entries, numbered 2 to 25. Each is named by its number so that click handlers
        // can identify it.
        for (int i = 2; i < 26; i++)
        {
            GameObject obj = Instantiate(PhotoItem, PhotoParent.transform);
            obj.name = i.ToString();
            // A PHOTOITEM key with any value marks the entry as unlocked: it shows its picture and
            // gets PhotoButtonEvent. Locked entries show the placeholder and open the watch-video
            // prompt.
            if (PlayerPrefs.HasKey("PHOTOITEM" + i))                                //如果是已合成的图鉴
            {
                obj.GetComponent<Image>().sprite = Resources.Load("png_photo/" + i, typeof(Sprite)) as Sprite;
                obj.AddComponent<PhotoButtonEvent>();
            }
            else                                                                    //如果是未合成的图鉴
            {
                obj.GetComponent<Image>().sprite = Resources.Load("photo_null", typeof(Sprite)) as Sprite;
                // The listener passes no argument; ShowIsWatchMoiveAD reads the clicked item from
                // the event system's selected object.
                obj.GetComponent<Button>().onClick.AddListener(delegate {            //为容器上按钮组件添加点击监听事件
                    ShowIsWatchMoiveAD();
                });
            }
        }
        yield return null;
    }

    /// <summary>
    /// 点击要播放的视频广告
    /// </summary>
    public void ShowIsWatchMoiveAD()
    {
        //获取当前选择到的图片
        currentClickObjName = EventSystem.current.currentSelectedGameObject.transform.name;
        //获取视频看完后
        UI_isMovieShow.SetActive(true);
    }

    /// <summary>
    /// 展示对应索引的图鉴
    /// </summary>
    /// <param name="clickIndex">图片索引</param>
    public void ShowBigPhotoPanel(int clickIndex)
    {
        // Only activates the detail panel; the panel underneath stays active.
        UI_bigPhoto.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load("png_photo/" + clickIndex, typeof(Sprite)) as Sprite;
        UI_bigPhoto.SetActive(true);
    }

    /// <summary>
    /// 播放失败后,成功观看视频的回调
    /// </summary>
    public void WatchMovieAD()
    {
        Debug.Log("播放激励视频" + currentClickObjName);
        // The last clicked object's name becomes the reward type sent to the Android side; in the
        // editor and on iPhone this call does nothing.
        SDKAdaptController.Instance.LoadRewardVideo(currentClickObjName);
    }

    /// <summary>
    /// 隐藏插页
    /// </summary>
    public void IsShowInterstitial(string hide)
    {
        //不隐藏插页的情况
        if (hide == "true")
        {
            // "true" is forwarded only after a click on the defeat video button; "false" is always
            // forwarded.
            if (currentClickObjName == "btn_movie_defeat")      //如果点击的地方是“战败后看视频”按钮-显示插页
            {
                SDKAdaptController.Instance.HideInterstitial(hide);
            }
        }
        else
        {
            SDKAdaptController.Instance.HideInterstitial(hide);
        }
    }

    /// <summary>
    /// 通关奖励界面,展示里面的物品
    /// </summary>
    /// <param name="eventArray">当前关卡的事件集合</param>
    /// <param name="obj">事件集合中,需要消失的对象</param>
    public void AwardInventoryPanel(int[] eventArray, GameObject obj = null)
    {
        // Saved before anything else so that the later claim uses the same event data and object.
        eventArray_ = eventArray;
        obj_ = obj;
        //如果该事件需要,从自身消失
        if (eventArray[2] == 1)
        {
            // An event array needs at least three entries: index 1 is the item Index and index 2
            // is the flag that removes the object.
            Destroy(obj);
        }
        //获得数组集合
        List<InventoryData> AllInventoryDataList = MainController.Instance.DataController.GetAllInventoryData();
        for (int i = 0; i < AllInventoryDataList.Count; i++)
        {
            // If several inventory entries match, the last one's image wins; if none match, the
            // previous sprite stays.
            if (AllInventoryDataList[i].Index == eventArray[1])                                                         //与物品的WhritingObj一致,即为找到需要的物品
            {
                AwardPng.sprite = Resources.Load("png_inventory/" + AllInventoryDataList[i].ImageName, typeof(Sprite)) as Sprite;         //展示物品
            }
        }
        UI_award.SetActive(true);

        // The sound plays only while that source is enabled, which StopAudio and StartAudio
        // toggle.
        if (MainController.Instance.AudioList[3].enabled == true)                          //AudioList[3]保存的是效果音
        {
            MainController.Instance.AudioList[3].Play();
        }
    }

    /// <summary>
    /// 通关奖励界面,领取物品
    /// </summary>
    public void AwardInventoryItem()
    {
        // Uses whatever the most recent AwardInventoryPanel call stored.
        MainController.Instance.EventLogic.EventAwardInventoryLogic(eventArray_,obj_);
    }

    /// <summary>
    /// 提示系统,读取对应关卡的提示
    /// </summary>
    public void LoadCurrentLevelHint()
    {
        //删除旧的提示
        if (HintParentObj.childCount > 0)
        {
            for (int i = 0; i < HintParentObj.childCount; i++)
            {
                Destroy(HintParentObj.GetChild(i).gameObject);  //删除之前的父级列表下的子级对象
            }
        }

        int currentLevelIndex = MainController.Instance.CurrentLevelIndex;  //获取当前关卡索引
        // The count is raised and saved before the hints are shown, so the number of lines equals
        // the number of calls for this level. For example, the first call shows hintTxt[0] and the
        // third shows the first three lines; the counter keeps growing past hintTxt.Length, but
        // extra steps are skipped.
        int hintNum = PlayerPrefs.GetInt("HINT" + currentLevelIndex, 0);    //获取PP中的记录
        hintNum += 1;                                                       //模拟点击了看广告的未来进度               
        PlayerPrefs.SetInt("HINT" + currentLevelIndex, hintNum);

        List<HintData> AllHintListDataList = MainController.Instance.DataController.GetAllHintListData();
        // There is no break, so every HintData with the current LevelIndex adds its lines.
        foreach (HintData item in AllHintListDataList)                      //以便跳出循环
        {
            if (item.LevelIndex == MainController.Instance.CurrentLevelIndex)      //遍历中,等于当前关卡
            {
                for (int j = 0; j < hintNum; j++)                               //展示未来的进度条数-j代表提示条数索引
                {
                    //如果没有下一步的提示数据,则跳过
                    if (j < item.hintTxt.Length)
                    {
                        GameObject hintText = Instantiate(HintTxtItem, HintParentObj);  //实例化提示文本
                        hintText.GetComponent<Text>().text = item.hintTxt[j];           //赋值提示文本
                    }
                }
            }
        }

        UI_hint.SetActive(true);                                            //游戏内提示界面
    }

    /// <summary>
    /// 展示图鉴提示
    /// </summary>
    public void ShowPhotoHint(string hintIndex)
    {
        // hintIndex is a gallery object's name and is compared as a string with
        // PhotoData.LevelIndex. With no match, the previous hint text remains.
        Debug.Log("展示第"+ hintIndex + "条图鉴提示");
        //获得数组集合
        List<PhotoData> AllPhotoDataList = MainController.Instance.DataController.GetAllPhotoData();
        for (int i = 0; i < AllPhotoDataList.Count; i++)
        {
            if (hintIndex == AllPhotoDataList[i].LevelIndex)   //对象名就是levelIndex
            {
                PhotoHint.text = AllPhotoDataList[i].HintTxt;
            }
        }
        UI_photoHint.SetActive(true);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGameNow()
    {
        Application.Quit();
    }

    /// <summary>
    /// 最后的结局
    /// </summary>
    public void LevelLastLogic0()
    {
        LastImage.SetActive(true);
    }

    /// <summary>
    /// A disabled AudioSource stops playing, and AwardInventoryPanel checks this flag before its
    /// sound effect.
    /// </summary>
    public void StopAudio()
    {
        foreach (var item in MainController.Instance.AudioList)
        {
            item.enabled = false;
        }
    }

    public void StartAudio()
    {
        foreach (var item in MainController.Instance.AudioList)
        {
            item.enabled = true;
        }
        // Re-enabling does not resume playback, so source 0 is restarted explicitly.
        MainController.Instance.AudioList[0].Play();
    }
}
