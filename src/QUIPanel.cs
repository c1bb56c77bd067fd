/*
 * The virtual hooks do nothing except toggle activity in Enter and Exit. GetGo and GetGo<T> find
 * descendants by name, and AddEventOnBtn binds button clicks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 面板基类。QUISingleton 在第一次创建时调用 Init，显示时调用 Enter，隐藏时调用 Exit。
/// </summary>
public class QUIPanel : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void Enter()
    {
        // An override that skips base leaves the panel's active state as it was.
        gameObject.SetActive(true);
    }

    public virtual void Exit()
    {
        gameObject.SetActive(false);
    }

    public virtual void End()
    {
    }

    /// <summary>
    /// 按名字查找子孙物体（包括隐藏的），深度优先。
    /// </summary>
    public GameObject GetGo(string name)
    {
        Transform found = FindChild(transform, name);
        if (found == null)
        {
            Debug.LogError(this.name + " 找不到子物体：" + name);
            return null;
        }
        return found.gameObject;
    }

    public T GetGo<T>(string name) where T : Component
    {
        GameObject go = GetGo(name);
        // Gives null without a log when the object exists but has no T.
        return go == null ? null : go.GetComponent<T>();
    }

    private static Transform FindChild(Transform parent, string name)
    {
        // Each child's subtree is searched before its next sibling, so the first match in that
        // order wins. Inactive children are included.
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChild(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// 点击按钮时执行回调。
    /// </summary>
    public void AddEventOnBtn(Button button, UnityAction action)
    {
        button.onClick.AddListener(action);
    }
}
