/*
 * Holds the scene's levels and sound sources, creates the data and event helpers in Awake, and
 * publishes itself as Instance. LoadLevel records the level, raises the highest level reached if
 * needed, closes every page and shows that level alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainController : MonoBehaviour
{
    public List<GameObject> AllLevel = new List<GameObject>();          //场景内所有关卡列表(0到24关)
    public List<AudioSource> AudioList = new List<AudioSource>();       //场景内所有声音.[0]为背景音乐,[3]为效果音
    public int CurrentLevelIndex;                                       //当前关卡索引
    public DataController DataController;                               //数据控制器
    public EventLogic EventLogic;                                       //关卡事件逻辑

    public static MainController Instance;

    private void Awake()
    {
        Instance = this;
        DataController = new DataController();
        EventLogic = new EventLogic();
    }

    /// <summary>
    /// 加载关卡-关闭所有UI,只显示对应的关卡
    /// </summary>
    /// <param name="levelIndex">关卡索引</param>
    public void LoadLevel(int levelIndex)
    {
        CurrentLevelIndex = levelIndex;
        // HIGHLEVEL reads 0 when it is unset, so loading level 0 never raises it. Loading level 4
        // with HIGHLEVEL at 3 stores 4 and refreshes the buttons.
        if (levelIndex > PlayerPrefs.GetInt("HIGHLEVEL"))       //超过记录的最高关卡数
        {
            PlayerPrefs.SetInt("HIGHLEVEL", levelIndex);
            UIFunctionController.Instance.UpdateLevelBtn();     //刷新关卡按钮
        }
        UIFunctionController.Instance.JumpUI_Panel(-1);
        for (int i = 0; i < AllLevel.Count; i++)
        {
            // Only the chosen level stays active; an index outside 0 to Count-1 leaves every level
            // hidden.
            AllLevel[i].SetActive(i == levelIndex);
        }
    }
}
