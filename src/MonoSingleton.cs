/*
 * Instance finds or creates the component once and keeps it in a static field per T.
 */
using UnityEngine;

/// <summary>
/// 挂载在物体上的单例：优先使用场景中已有的组件，没有时新建一个跨场景保留的物体来挂载。
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null here, so it is looked up again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
