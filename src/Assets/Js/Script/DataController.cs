using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 数据控制器,读取Resources中的游戏数据
/// </summary>
public class DataController
{
    /// <summary>
    /// 获取所有物品数据
    /// </summary>
    public List<InventoryData> GetAllInventoryData()
    {
        return LoadData<InventoryData>("InventoryData");
    }

    /// <summary>
    /// 获取所有关卡的提示数据
    /// </summary>
    public List<HintData> GetAllHintListData()
    {
        return LoadData<HintData>("HintData");
    }

    /// <summary>
    /// 获取所有图鉴的提示数据
    /// </summary>
    public List<PhotoData> GetAllPhotoData()
    {
        return LoadData<PhotoData>("PhotoData");
    }

    /// <summary>
    /// 读取数据文件
    /// </summary>
    /// <param name="fileName">Resources中的数据文件名</param>
    private List<T> LoadData<T>(string fileName)
    {
        TextAsset dataText = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
        // The file must be an object {"List": [...]}. A name not in Resources gives null, and
        // reading .text then throws.
        return JsonUtility.FromJson<DataList<T>>(dataText.text).List;
    }
}

/// <summary>
/// 数据文件的外层(JsonUtility只能读取对象)
/// </summary>
[System.Serializable]
public class DataList<T>
{
    /// <summary>
    /// Must be named List to match the file's key.
    /// </summary>
    public List<T> List;
}

/// <summary>
/// 物品数据
/// </summary>
[System.Serializable]
public class InventoryData
{
    public int Index;           //物品索引
    public string ImageName;    //物品图片名(png_inventory中)
}

/// <summary>
/// 关卡提示数据
/// </summary>
[System.Serializable]
public class HintData
{
    public int LevelIndex;      //关卡索引
    public string[] hintTxt;    //该关卡的提示,按顺序
}

/// <summary>
/// 图鉴提示数据
/// </summary>
[System.Serializable]
public class PhotoData
{
    public string LevelIndex;   //图鉴对象名("2"到"25")
    public string HintTxt;      //图鉴的提示
}
