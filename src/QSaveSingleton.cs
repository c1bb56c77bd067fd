/*
 * Finds every type in the loaded assemblies that implements IQDataCache, creates one instance of
 * each when the singleton is built, and keys each instance by its type. LoadingData calls Loading
 * on all of them, and SaveData calls Save on all of them or on one type. The calls follow the
 * dictionary's enumeration order, which is not otherwise defined.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;
/// <summary>
/// 需要存取数据的单例
/// </summary>
public class QSaveSingleton : Singleton<QSaveSingleton>
{
    /// <summary>
    ///缓存所有数据
    /// </summary>
    private Dictionary<Type , IQDataCache> _dicAllData;

    private int _lenth;
    private QSaveSingleton()
    {
        _dicAllData = new Dictionary<Type , IQDataCache>();

        Type[] _Types = AppDomain.CurrentDomain.GetAssemblies() //获取所有 Assemblies
                         .SelectMany( a => a.GetTypes() ) //得到所有定义的类型(classes, structs, interfaces, etc.)
                         .Where( t => t.GetInterfaces().Contains( typeof( IQDataCache ) ) ) //判断该种类的接口类型
                         .ToArray(); //将结果转为数组

        _lenth = _Types.Length;
        for (int i = 0 ; i < _lenth ; i++)
        {
            // Activator.CreateInstance needs a parameterless constructor, which
            // ThisGameLocalDataUser declares.
            IQDataCache _IQDataCache = (IQDataCache)Activator.CreateInstance( _Types[i] );
            _dicAllData.Add( _IQDataCache.GetType() , _IQDataCache );
        }
    }
    /// <summary>
    /// 读取数据
    /// </summary>
    public void LoadingData()
    {
        LoadLocalData();
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public void SaveData()
    {
        foreach (KeyValuePair<Type , IQDataCache> kv in _dicAllData)
        {
            kv.Value.Save();
        }
    }
    /// <summary>
    /// 存储某一类型数据
    /// </summary>
    public void SaveData(Type _Type)
    {
        // The key is the concrete class, for example typeof(ThisGameLocalDataUser); the interface
        // type is never a key and only logs an error.
        if (_dicAllData.ContainsKey( _Type ))
        {
            _dicAllData[_Type].Save();
        }
        else
        {
            UnityEngine.Debug.LogError( "没有该类型" );
        }
    }

    /// <summary>
    /// 读取本地数据
    /// </summary>
    private void LoadLocalData()
    {
        foreach (KeyValuePair<Type , IQDataCache> kv in _dicAllData)
        {
            kv.Value.Loading();
        }
    }
}
