/*
 * Manages UI panels under one root canvas, keeping one current window plus a stack of popups shown
 * over it, and creating each panel type at most once from a prefab before reusing it. Init must
 * run before anything else: it builds the containers, finds the canvas and starts a coroutine that
 * loads the prefabs listed in QUIName.AllPath, one per frame. OpenPanel sends the request to the
 * popup or the window logic. Opening a window exits every popup and the previous window, while
 * opening a popup moves it to the top of the stack. Closing a popup re-enters the popup below it,
 * or the window when none is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class QUISingleton : MonoSingleton<QUISingleton>
{



    /// <summary>
    /// 提供一个存储所有面板的字典容器
    /// </summary>
    private Dictionary<Type, QUIPanel> _dicAllPanel;

    /// <summary>
    /// 存储所有面板预设体的容器
    /// </summary>
    private Dictionary<Type, GameObject> _dicAllPanelPrefab;

    /// <summary>
    /// 存储当前的窗口
    /// </summary>
    private QUIPanel _nowWindow;

    /// <summary>
    /// 存储所有打开弹窗
    /// </summary>
    private Stack<QUIPanel> _stackAllPopup;


    /// <summary>
    /// 存储一个根画布
    /// </summary>
    private Canvas _canvas;

    /// <summary>
    /// 根画布的访问器
    /// </summary>
    public Canvas Canvas => _canvas;


    private QUISingleton() { }
    /// <summary>
    /// 打开面板
    /// </summary>
    public T OpenPanel<T>(ePanelType _Type) where T : QUIPanel
    {
        QUIPanel ui = null;
        // Any value other than Popup or Window logs a warning and returns null.
        switch (_Type)
        {
            case ePanelType.Popup:
                ui = ShowPopupPanel<T>();
                break;
            case ePanelType.Window:
                ui = ShowWindowPanel<T>();
                break;
            default:
                Debug.LogWarning("请输入合法的参数");
                break;
        }
        return ui as T;
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>

    public void ClosePopupPanel(bool _IsUpdate = true)
    {
        QUIPanel ui = null;
        if (_stackAllPopup.Count > 0)
        {
            // With _IsUpdate false, the panel underneath is not re-entered, so the caller decides
            // what shows next.
            ui = _stackAllPopup.Pop();
            ui.Exit();
            if (_IsUpdate)
            {
                if (_stackAllPopup.Count > 0)
                {
                    _stackAllPopup.Peek().Enter();

                }
                else
                {
                    // When the last popup closes, the main window is entered again. This needs a
                    // window to have been opened before, or _nowWindow is null.
                    _nowWindow.Enter();
                }
            }
        }
        else
        {
            Debug.LogWarning("确定还有弹窗吗？");
        }
    }
    /// <summary>
    /// 关闭弹窗
    /// </summary>
    public void ClosePopupPanel<T>(bool _IsUpdate = true) where T : QUIPanel
    {
        QUIPanel ui = null;
        if (_stackAllPopup.Count > 0)
        {
            // Only an exact runtime type match closes the top popup. A subclass of T, or a T lower
            // in the stack, is left alone with no warning.
            if (_stackAllPopup.Peek().GetType().Equals(typeof(T)))
            {
                ui = _stackAllPopup.Pop();
                ui.Exit();
                if (_IsUpdate)
                {
                    if (_stackAllPopup.Count > 0)
                    {
                        _stackAllPopup.Peek().Enter();


                    }
                    else
                    {
                        _nowWindow.Enter();
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("确定还有弹窗吗？");
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        _dicAllPanel = new Dictionary<Type, QUIPanel>();
        _dicAllPanelPrefab = new Dictionary<Type, GameObject>();
        _stackAllPopup = new Stack<QUIPanel>();
        // Takes the first active Canvas found. TryGetUI parents every new panel to it.
        _canvas = FindObjectOfType<Canvas>();

        if (_canvas == null)
        {
            Debug.LogWarning("请设置根画布");
        }
        // Prefabs arrive over several frames, so a panel requested early can still be missing from
        // the prefab dictionary and is then loaded by name in TryGetUI.
        StartCoroutine(LoadAllPrefab());
        EquipmentImagePath.InitequipmentRewardsEquipmentPath();
        EquipmentImagePath.InitcardGroupRewardsEquipmentPath();
        EquipmentImagePath.InitequipmentRewardsEquipmentName();
        EquipmentImagePath.InitcardGroupRewardsEquipmentName();
    }

    /// <summary>
    /// 打开弹窗
    /// </summary>
    /// <typeparam name="T">面板的类型</typeparam>
    private T ShowPopupPanel<T>() where T : QUIPanel
    {
        //判断该界面是否已打开
        bool isOpen = false;
        // Compares exact runtime types, so each popup type can appear in the stack at most once.
        foreach (var item in _stackAllPopup)
        {
            var type1 = typeof(T);
            var type2 = item.GetType();
            if (type1.Equals(type2))
            {
                isOpen = true;
                Debug.Log("type1: " + type1 + " type2: " + type2);
                break;
            }
        }

        T ui = null;
        if (isOpen)
        {
            //1.创建一个临时栈
            Stack<QUIPanel> _stackTemp = new Stack<QUIPanel>();
            QUIPanel temp = _stackAllPopup.Pop();

            while (temp.GetType().Equals(typeof(T)) != true)
            {
                _stackTemp.Push(temp);
                temp = _stackAllPopup.Pop();
            }
            //转换为当前的类型
            ui = temp as T;

            while (_stackTemp.Count > 0)
            {
                _stackAllPopup.Push(_stackTemp.Pop());
            }
        }
        else
        {
            ui = TryGetUI<T>();
        }
        // The last sibling under the canvas is drawn above the other panels.
        ui.transform.SetAsLastSibling();
        // Popups still below in the stack are not exited, so they stay shown underneath.
        ui.Enter();
        _stackAllPopup.Push(ui);
        return ui;
    }
    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <typeparam name="T">窗口的类型</typeparam>
    private T ShowWindowPanel<T>() where T : QUIPanel
    {
        // Reopening the current window type returns the same instance, which gets Exit and then
        // Enter again.
        T ui = TryGetUI<T>();
        int len = _stackAllPopup.Count;
        QUIPanel tempUI = null;
        if (len > 0)
        {
            //关闭所有打开的弹窗
            while (_stackAllPopup.Count > 0)
            {
                tempUI = _stackAllPopup.Pop();
                tempUI.Exit();
            }
        }
        if (_nowWindow != null)
        {
            _nowWindow.Exit();
        }
        ui.transform.SetAsLastSibling();

        ui.Enter();
        _nowWindow = ui;
        return ui;
    }

    /// <summary>
    /// 加载所有的预设体
    /// </summary>
    private IEnumerator LoadAllPrefab()
    {
        //1.获取有多少个Name
        int lenth = QUIName.AllPath.Count;

        string strPath = string.Empty;

        QUIPanel uiBase = null;

        for (int i = 0; i < lenth; i++)
        {
            strPath = QUIName.AllPath[i];
            // Each path must hold a prefab with a QUIPanel component. The dictionary key is that
            // component's runtime type, not the path.
            uiBase = Resources.Load<GameObject>(strPath).GetComponent<QUIPanel>();
            _dicAllPanelPrefab.Add(uiBase.GetType(), uiBase.gameObject);
            // Yielding once per prefab spreads the loading over frames.
            yield return 1;
        }
    }

    private T TryGetUI<T>() where T : QUIPanel
    {
        T ui = null;

        if (this._dicAllPanel.ContainsKey(typeof(T)))
        {
            ui = _dicAllPanel[typeof(T)] as T;
        }
        else if (_dicAllPanelPrefab.ContainsKey(typeof(T)))
        {
            // Passing false to SetParent keeps the prefab's local layout under the canvas. The
            // instance is cached before Init, so Init runs once per type.
            ui = Instantiate(_dicAllPanelPrefab[typeof(T)]).GetComponent<T>();
            ui.transform.SetParent(_canvas.transform, false);
            _dicAllPanel.Add(typeof(T), ui);
            //第1次创建时，调用
            ui.Init();
        }
        else
        {
            // Fallback path built from the type's name, e.g. a type LoginPanel with no namespace
            // loads "Prefabs/UI/LoginPanel". The prefab is cached as well.
            var uiBase = Resources.Load<GameObject>("Prefabs/UI/" + typeof(T)).GetComponent<QUIPanel>();
            _dicAllPanelPrefab.Add(uiBase.GetType(), uiBase.gameObject);
            ui = Instantiate(_dicAllPanelPrefab[typeof(T)]).GetComponent<T>();
            ui.transform.SetParent(_canvas.transform, false);
            _dicAllPanel.Add(typeof(T), ui);
            //第1次创建时，调用
            ui.Init();
        }
        return ui;
    }
}
