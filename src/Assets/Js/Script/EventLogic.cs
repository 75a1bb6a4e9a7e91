using UnityEngine;

/// <summary>
/// 关卡中的事件逻辑
/// </summary>
public class EventLogic
{
    /// <summary>
    /// 领取奖励物品:物品进入图鉴
    /// </summary>
    /// <param name="eventArray">当前关卡的事件集合.[1]为物品索引,[2]为1时对象已消失</param>
    /// <param name="obj">事件集合中,需要消失的对象</param>
    public void EventAwardInventoryLogic(int[] eventArray, GameObject obj)
    {
        // eventArray needs at least three items; {0, 5, 0} marks PHOTOITEM5. [2] is written into
        // the caller's array.
        PlayerPrefs.SetInt("PHOTOITEM" + eventArray[1], 1);         //记录为已合成的图鉴
        UIFunctionController.Instance.UpdatePhotoPanel();           //刷新图鉴
        UIFunctionController.Instance.UI_award.SetActive(false);    //关闭奖励页面
        if (obj != null)
        {
            obj.SetActive(false);                                   //隐藏需要消失的对象
        }
        eventArray[2] = 1;                                          //记录对象已消失
    }
}
