/*
 * Save cache for GameLocalDataInfo under one PlayerPrefs key. Loading passes the stored record, or
 * null when there is none, to InitData, and Save wraps the current GameProperties and writes them.
 */
using UnityEngine;
/// <summary>
/// 缓存存储游戏本地数据 管理类
/// </summary>

public class ThisGameLocalDataUser : IQDataCache
{
    private string _key = "thisGameLocalDataUser";
     
    public ThisGameLocalDataUser()
    {
    }
    public void Loading()
    {
        ThisGameLocalData data = QIOHelper.GetData<ThisGameLocalData>(_key);
        Singleton<GameLocalDataInfo>.Instance.InitData(data);
    }
    public void Save()
    {
        ThisGameLocalData data = new ThisGameLocalData(Singleton<GameLocalDataInfo>.Instance);
        QIOHelper.SetData(_key , data);
    }
}
