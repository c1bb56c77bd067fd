/*
 * Forwards this object's 2D trigger enter and exit events to one callback each. Each is tagged
 * with the source "PlayerCardTrigger", so the receiver can tell them from ArrowManager's reports.
 */
using System;
using UnityEngine;

public class PlayerCardTrigger : MonoBehaviour
{

    private Action<string, Collider2D> collisionEnterTriigerHandler;
    private Action<string, Collider2D> collisionExitTriigerHandler;

    /// <summary>
    /// Each setter replaces the earlier handler; with none set, the event is dropped.
    /// </summary>
    public void SetOnCollisionEnterTrigger(Action<string, Collider2D> handler)
    {
        collisionEnterTriigerHandler = handler;
    }

    public void SetOnCollisionExitTrigger(Action<string, Collider2D> handler)
    {
        collisionExitTriigerHandler = handler;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collisionEnterTriigerHandler != null)
        {
            collisionEnterTriigerHandler("PlayerCardTrigger", collision);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collisionExitTriigerHandler != null)
        {
            collisionExitTriigerHandler("PlayerCardTrigger", collision);
        }
    }

}
