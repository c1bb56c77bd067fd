/*
 * Event registry keyed by name, with a separate dictionary for each handler signature: no
 * parameter, EventHandler, float, int and string. Init must run before any other call, since the
 * dictionaries are only created there. AddEvent combines handlers into one multicast delegate per
 * name, RemoveEvent subtracts one, and RunEvent invokes the stored delegate synchronously in the
 * order the handlers were added. A name unknown to the table for that signature logs an error
 * instead of throwing. A name whose handlers were all removed stays registered with a null
 * delegate and runs silently.
 */
using System.Collections.Generic;
using System;
/// <summary>
/// 事件触发
/// </summary>
public class QEventSingleton : Singleton<QEventSingleton>
{
    /// <summary>
    /// Only this no-parameter table supports RemoveTheEventAllAction and GetEvent.
    /// </summary>
    private Dictionary<string , Action> _dicNoParEvent;
    private Dictionary<string , EventHandler> _dicHandlerEvent;
    private Dictionary<string , Action<float>> _dicFloatEvent;
    private Dictionary<string , Action<int>> _dicIntEvent;
    private Dictionary<string , Action<string>> _dicStrEvent;

    private QEventSingleton()
    {
    }

    public void Init()
    {
        _dicNoParEvent = new Dictionary<string , Action>();
        _dicHandlerEvent = new Dictionary<string , EventHandler>();
        _dicFloatEvent = new Dictionary<string , Action<float>>();
        _dicIntEvent = new Dictionary<string , Action<int>>();
        _dicStrEvent = new Dictionary<string , Action<string>>();
    }
    /// <summary>
    /// Clears every table but keeps the dictionaries, so AddEvent works again afterwards without
    /// another Init.
    /// </summary>
    public void End()
    {
        _dicNoParEvent.Clear();
        _dicHandlerEvent.Clear();
        _dicFloatEvent.Clear();
        _dicIntEvent.Clear();
        _dicStrEvent.Clear();
    }

    public void AddEvent(string _EventName , Action _Action)
    {
        if (_dicNoParEvent.ContainsKey( _EventName ))
        {
            // Adding the same handler twice makes it run twice on each RunEvent.
            _dicNoParEvent[_EventName] += _Action;
        }
        else
        {
            // The first add for a name creates its entry; names are compared case-sensitively by
            // the default string comparer.
            _dicNoParEvent.Add( _EventName , _Action );
        }
    }
    public void RemoveEvent(string _EventName , Action _Action)
    {
        if (_dicNoParEvent.ContainsKey( _EventName ))
        {
            // Delegate subtraction removes the last matching occurrence. Removing the only handler
            // leaves a null value under the key, and removing one that was never added changes
            // nothing.
            _dicNoParEvent[_EventName] -= _Action;
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能移除" );
        }
    }
    public void RemoveTheEventAllAction(string _EventName)
    {
        if (_dicNoParEvent.ContainsKey( _EventName ))
        {
            // The key stays with a null value, so later RunEvent calls do nothing and a later
            // AddEvent reuses it.
            _dicNoParEvent[_EventName] = null;
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能移除" );
        }
    }

    public void RunEvent(string _EventName)
    {
        if (_dicNoParEvent.ContainsKey( _EventName ))
        {
            // Needed because a key can remain after all its handlers are removed. If a handler
            // throws, the handlers after it are skipped and the exception reaches the caller.
            if (_dicNoParEvent[_EventName] != null)
            {
                _dicNoParEvent[_EventName]();
            }
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能运行" );
        }
    }
    public Action GetEvent(string _EventName)
    {
        // Returns null and logs an error both for an unknown name and for a name whose handlers
        // were all removed.
        if (_dicNoParEvent.ContainsKey( _EventName ) && _dicNoParEvent[_EventName] != null)
        {
            return _dicNoParEvent[_EventName];
        }
        UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能运行" );
        return null;
    }

    public void AddEvent(string _EventName , EventHandler _Action)
    {
        if (_dicHandlerEvent.ContainsKey( _EventName ))
        {
            _dicHandlerEvent[_EventName] += _Action;
        }
        else
        {
            _dicHandlerEvent.Add( _EventName , _Action );
        }
    }

    public void RemoveEvent(string _EventName , EventHandler _Action)
    {
        if (_dicHandlerEvent.ContainsKey( _EventName ))
        {
            _dicHandlerEvent[_EventName] -= _Action;
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能移除" );
        }
    }
    public void RunEvent(string _EventName , object _Go , EventArgs _Value)
    {
        // Only this overload logs every run, and it does so before checking registration.
        UnityEngine.Debug.Log(" +++++   EventName   ：" + _EventName);
        if (_dicHandlerEvent.ContainsKey( _EventName ))
        {
            if (_dicHandlerEvent[_EventName] != null)
            {
                _dicHandlerEvent[_EventName]( _Go , _Value );
            }
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能运行" );
        }
    }

    public void AddEvent(string _EventName , Action<float> _Action)
    {
        if (_dicFloatEvent.ContainsKey( _EventName ))
        {
            _dicFloatEvent[_EventName] += _Action;
        }
        else
        {
            _dicFloatEvent.Add( _EventName , _Action );
        }
    }

    public void RemoveEvent(string _EventName , Action<float> _Action)
    {
        if (_dicFloatEvent.ContainsKey( _EventName ))
        {
            _dicFloatEvent[_EventName] -= _Action;
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能移除" );
        }
    }
    /// <summary>
    /// The overload picks the table, so the value type matters. RunEvent("X", 1) goes to the int
    /// table and RunEvent("X", 1f) to the float table. A handler added as Action&lt;float&gt; is
    /// not called by the first call, which logs an error if X has no int entry.
    /// </summary>
    public void RunEvent(string _EventName , float _Value)
    {
        if (_dicFloatEvent.ContainsKey( _EventName ))
        {
            if (_dicFloatEvent[_EventName] != null)
            {
                _dicFloatEvent[_EventName]( _Value );
            }
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能运行" );
        }
    }

    public void AddEvent(string _EventName , Action<int> _Action)
    {
        if (_dicIntEvent.ContainsKey( _EventName ))
        {
            _dicIntEvent[_EventName] += _Action;
        }
        else
        {
            _dicIntEvent.Add( _EventName , _Action );
        }
    }

    public void RemoveEvent(string _EventName , Action<int> _Action)
    {
        if (_dicIntEvent.ContainsKey( _EventName ))
        {
            _dicIntEvent[_EventName] -= _Action;
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能移除" );
        }
    }
    public void RunEvent(string _EventName , int _Value)
    {
        if (_dicIntEvent.ContainsKey( _EventName ))
        {
            if (_dicIntEvent[_EventName] != null)
            {
                _dicIntEvent[_EventName]( _Value );
            }
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能运行" );
        }
    }

    public void AddEvent(string _EventName , Action<string> _Action)
    {
        if (_dicStrEvent.ContainsKey( _EventName ))
        {
            _dicStrEvent[_EventName] += _Action;
        }
        else
        {
            _dicStrEvent.Add( _EventName , _Action );
        }
    }

    public void RemoveEvent(string _EventName , Action<string> _Action)
    {
        if (_dicStrEvent.ContainsKey( _EventName ))
        {
            _dicStrEvent[_EventName] -= _Action;
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能移除" );
        }
    }
    /// <summary>
    /// A null value also resolves to this overload and is passed on to the handlers.
    /// </summary>
    public void RunEvent(string _EventName , string _Value)
    {
        if (_dicStrEvent.ContainsKey( _EventName ))
        {
            if (_dicStrEvent[_EventName] != null)
            {
                _dicStrEvent[_EventName]( _Value );
            }
        }
        else
        {
            UnityEngine.Debug.LogError( "没有注册过事件：" + _EventName + ",不能运行" );
        }
    }
}
