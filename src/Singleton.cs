/*
 * Activator with nonPublic true reaches private parameterless constructors, such as
 * GameDateLoad's, and creates one instance per T.
 */
using System;

/// <summary>
/// 单例基类：每个类型一个实例，第一次访问时创建。子类的构造函数可以是私有的。
/// </summary>
public class Singleton<T> where T : class
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return _instance;
        }
    }
}
