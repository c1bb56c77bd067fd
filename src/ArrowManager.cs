/*
 * A singleton component whose own GameObject carries the arrow head as a 10 by 10 trigger box. A
 * caller runs OnBeginDrag, then OnDrag for each pointer move, and reads GetTargetMonsterCard
 * before OnEndDrag clears it. The trigger callbacks change the target only while the box is
 * enabled, between begin and end.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 瞄准箭头：从卡牌出发，箭头跟随手指。箭头头部带触发碰撞体，进入怪物卡时选中它，离开时取消选中，
/// 离开任何碰撞体都以 "ArrowManager" 交给拖拽中的卡牌处理。
/// </summary>
public class ArrowManager : MonoSingleton<ArrowManager>
{
    private BoxCollider2D arrowHead;
    private Action<string, Collider2D> collisionExitTriggerHandler;
    private MonsterCardController targetMonsterCard;

    private void Awake()
    {
        arrowHead = gameObject.AddComponent<BoxCollider2D>();
        arrowHead.size = new Vector2(10, 10);
        arrowHead.enabled = false;
    }

    public void SetOnCollisionExitTrigger(Action<string, Collider2D> handler)
    {
        collisionExitTriggerHandler = handler;
    }

    /// <summary>
    /// 卡牌类型和射程只决定箭头的画法，这里不绘制箭头。
    /// </summary>
    public void SetPlayerCardInfo(PlayerCardType playerCardType, PlayerCardHitRangeType playerCardHitRangeType)
    {
    }

    /// <summary>
    /// 显示箭头，起点和头部都在卡牌上。
    /// </summary>
    public void OnBeginDrag(Vector3 startPosition)
    {
        // Cleared so a target from an earlier drag is never returned.
        targetMonsterCard = null;
        transform.position = startPosition;
        arrowHead.enabled = true;
    }

    /// <summary>
    /// 起点只决定箭头身体的画法，这里不绘制箭头。
    /// </summary>
    public void UpdateDragStartPosition(Vector3 startPosition)
    {
    }

    /// <summary>
    /// 箭头头部跟随手指。
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public MonsterCardController GetTargetMonsterCard()
    {
        return targetMonsterCard;
    }

    /// <summary>
    /// 隐藏箭头并清除目标。
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        arrowHead.enabled = false;
        // The target is dropped without CancelArrowSelected, so a card still marked selected stays
        // marked unless the caller unmarks it.
        targetMonsterCard = null;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MonsterCardController monsterCard = collision.GetComponent<MonsterCardController>();
        if (arrowHead.enabled && monsterCard != null)
        {
            // A second card entered replaces the target without cancelling the first one's
            // selection.
            targetMonsterCard = monsterCard;
            monsterCard.ShowInArrowSelected();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!arrowHead.enabled)
        {
            return;
        }
        MonsterCardController monsterCard = collision.GetComponent<MonsterCardController>();
        if (monsterCard != null && monsterCard == targetMonsterCard)
        {
            targetMonsterCard = null;
            monsterCard.CancelArrowSelected();
        }
        // Called for every exit while the box is enabled, whether or not the collider is a monster
        // card.
        if (collisionExitTriggerHandler != null)
        {
            collisionExitTriggerHandler("ArrowManager", collision);
        }
    }
}
