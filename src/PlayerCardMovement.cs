/*
 * Turns pointer and drag input on a hand card into a play, a discard or a drag that is called off.
 * Round-change events record the battle stage and whether this card's play stage fits it. Trigger
 * callbacks from the card's child collider and from ArrowManager mark entry into the attack or
 * discard area. During a drag the card either follows the pointer or, for cards that aim at
 * enemies and are inside the attack area, goes home while ArrowManager draws an aiming arrow.
 * OnEndDrag reads these flags to discard, warn, attack, defend or send the card back.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using static SceneBattle;
using DG.Tweening;

public class PlayerCardMovement : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Collider names the trigger handlers compare to tell the attack area from the discard area.
    /// </summary>
    private const string COLLISION_NAME_MONSTER_ATTACK = "AttackTrigger";
    private const string COLLISION_NAME_DISCARD = "Discard";
    private PlayerCardController playerCardController;

    private RectTransform rt;
    private PlayerCardPlayStage playerCardPlayStage;
    private PlayerCardTargetType playerCardTargetType;
    private PlayerCardHitRangeType playerCardHitRangeType;
    private PlayerCardType playerCardType;


    /// <summary>
    /// Child where the aiming arrow begins; it is looked up once in Awake.
    /// </summary>
    private Transform transofrmPosArrowStart;

    /// <summary>
    /// Set on the first drag frame that starts the arrow; later frames only forward to
    /// ArrowManager.
    /// </summary>
    private bool isDrawLineStarted;
    /// <summary>
    /// Set at drag start for cards that aim at an enemy.
    /// </summary>
    private bool willDrawLine;
    private bool hasEnteredAttackTrigger;
    private bool cardEnterDiscardCardTrigger;
    /// <summary>
    /// False until a round change says this card's play stage matches the current stage.
    /// </summary>
    private bool cardCanUseInThisStage;

    /// <summary>
    /// True while no drag runs; CancelDrag uses it so its work happens only once per drag.
    /// </summary>
    private bool isDragEnd = true;

    /// <summary>
    /// Starts true, so input is ignored until a round change enters a player stage.
    /// </summary>
    private bool playerInBlocking = true;

    private bool inDefenceStage;

    /// <summary>
    /// Trigger callbacks are wired once per object lifetime, while Init resets the flags on each
    /// reuse.
    /// </summary>
    private void Awake()
    {
        playerCardController = GetComponent<PlayerCardController>();
        rt = GetComponent<RectTransform>();
        transofrmPosArrowStart = transform.Find("PosArrowStart");

        PlayerCardTrigger playerCardTrigger = GetComponentInChildren<PlayerCardTrigger>();
        playerCardTrigger.SetOnCollisionEnterTrigger(HandleTriggerEnter);
        playerCardTrigger.SetOnCollisionExitTrigger(HandleTriggerExit);
    }

    /// <summary>
    /// The listener exists only while the object is active, so pooled inactive cards ignore stage
    /// changes and keep Init's values until the next change after activation.
    /// </summary>
    private void OnEnable()
    {
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.BattleRoundChange.ToString(), HandleBattleRoundChange);
    }

    private void OnDisable()
    {
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.BattleRoundChange.ToString(), HandleBattleRoundChange);
    }

    public void Init(PlayerCard playerCard)
    {
        playerCardPlayStage = playerCard.Properties.playStage;
        playerCardTargetType = playerCard.Properties.targetType;
        playerCardHitRangeType = playerCard.Properties.hitRangeType;
        playerCardType = playerCard.Properties.type;


        isDrawLineStarted = false;
        willDrawLine = false;
        hasEnteredAttackTrigger = false;
        isDragEnd = true;
        cardEnterDiscardCardTrigger = false;
        cardCanUseInThisStage = false;
        playerInBlocking = true;
        inDefenceStage = false;
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (playerInBlocking)
        {
            return;
        }
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.CardSelect);
        playerCardController.ShowCardInFeature();
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (playerInBlocking)
        {
            return;
        }
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.CardReject);
        // Only a press without a drag is undone here; a release after a drag is handled by
        // OnEndDrag.
        if (isDragEnd)
        {
            playerCardController.CancleCardInFeature();
        }
    }

    private void HandleBattleRoundChange(object sender, System.EventArgs e)
    {
        BattleRoundChangeEventArgs data = e as BattleRoundChangeEventArgs;
        // Handlers run only when the stage itself changes; a round change within the same stage
        // leaves the flags as they are.
        if (data.currentValue.battleStage != data.preValue.battleStage)
        {
            switch (data.currentValue.battleStage)
            {
                case BattleStage.PlayerInAction:
                {
                    HandlePlayerInAction();
                    break;
                }
                case BattleStage.EnemyAttacking:
                {
                    HandleEnemyInAttacking();
                    break;
                }
                case BattleStage.PlayerDefencing:
                {
                    HandlePlayerInDefence();
                    break;
                }
                // Any stage not listed above blocks input and calls off a running drag.
                default:
                {
                    HandlePlayerInBlocking();
                    break;
                }
            }
        }
    }

    private void HandlePlayerInAction()
    {
        playerInBlocking = false;
        inDefenceStage = false;
        // Cards meant for the defence stage cannot be played in the action stage; every other card
        // can.
        if (playerCardPlayStage == PlayerCardPlayStage.PlayerDefencing)
        {
            cardCanUseInThisStage = false;
        }
        else
        {
            cardCanUseInThisStage = true;
        }
    }

    private void HandleEnemyInAttacking()
    {
        playerInBlocking = true;
        inDefenceStage = false;
        cardCanUseInThisStage = false;
    }

    private void HandlePlayerInDefence()
    {
        playerInBlocking = false;
        inDefenceStage = true;
        // Mirror of the action stage: action-only cards are unplayable here, all others are
        // playable.
        if (playerCardPlayStage == PlayerCardPlayStage.PlayerInAction)
        {
            cardCanUseInThisStage = false;
        }
        else
        {
            cardCanUseInThisStage = true;
        }
    }

    private void HandlePlayerInBlocking()
    {
        playerInBlocking = true;
        CancelDrag();
    }

    private void HandleTriggerEnter(string from, Collider2D collision)
    {
        // An attack-area enter counts only during a drag. An aiming card is sent home but stays in
        // front, and OnDrag then hands control to the arrow.
        if (from == "PlayerCardTrigger" && collision.name == COLLISION_NAME_MONSTER_ATTACK)
        {
            if (!isDragEnd)
            {
                hasEnteredAttackTrigger = true;
                if (cardCanUseInThisStage)
                {
                    if (willDrawLine)
                    {
                        playerCardController.ShowInActive();
                        playerCardController.MoveToNormalPosition(true);
                    }
                    else
                    {
                        playerCardController.ShowInActive();
                    }
                }
            }
        }
        if (from == "PlayerCardTrigger" && collision.name == COLLISION_NAME_DISCARD)
        {
            // A discard-area enter is marked even when no drag is running.
            cardEnterDiscardCardTrigger = true;
            playerCardController.ShowAsWillDiscard();
        }
    }

    private void HandleTriggerExit(string from, Collider2D collision)
    {
        // ArrowManager reports its own exit through the callback set in OnBeginDrag; the arrow
        // leaving the attack area calls off the whole drag.
        if (from == "ArrowManager" && collision.name == COLLISION_NAME_MONSTER_ATTACK)
        {
            CancelDrag();
        }
        if (from == "PlayerCardTrigger" && collision.name == COLLISION_NAME_MONSTER_ATTACK)
        {
            // For aiming cards the card's own exit is ignored. The card has been sent home while
            // the arrow aims, so its leaving must not clear hasEnteredAttackTrigger.
            if (!willDrawLine)
            {
                hasEnteredAttackTrigger = false;
                if (cardCanUseInThisStage)
                {
                    playerCardController.ShowCardInNormal();
                }
            }
        }
        if (from == "PlayerCardTrigger" && collision.name == COLLISION_NAME_DISCARD)
        {
            cardEnterDiscardCardTrigger = false;
            playerCardController.CancleCardWillDiscard();
        }
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (playerInBlocking)
        {
            return;
        }
        isDragEnd = false;
        MonoSingleton<ArrowManager>.Instance.SetOnCollisionExitTrigger(HandleTriggerExit);
        Vector3 worldPoint;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out worldPoint))
        {
            playerCardController.ShowCardOnDrag(worldPoint);
        }
        // Enemies cards always aim. EnemiesOnlyInAttack cards aim outside the defence stage and
        // otherwise follow the pointer like untargeted cards.
        if (playerCardTargetType == PlayerCardTargetType.Enemies)
        {
            willDrawLine = true;
        }
        if (playerCardTargetType == PlayerCardTargetType.EnemiesOnlyInAttack && !inDefenceStage)
        {
            willDrawLine = true;
        }
    }

    /// <summary>
    /// The card follows the pointer until it is playable, aiming and inside the attack area; the
    /// first frame meeting all three starts the arrow at PosArrowStart.
    /// </summary>
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (playerInBlocking)
        {
            return;
        }
        if (isDragEnd)
        {
            return;
        }
        if (!cardCanUseInThisStage)
        {
            FollowDragPosition(eventData);
            return;
        }
        if (!willDrawLine)
        {
            FollowDragPosition(eventData);
            return;
        }
        if (!hasEnteredAttackTrigger)
        {
            FollowDragPosition(eventData);
            return;
        }
        if (isDrawLineStarted)
        {
            MonoSingleton<ArrowManager>.Instance.OnDrag(eventData);
        }
        else
        {
            if (!isDrawLineStarted)
            {
                isDrawLineStarted = true;
                MonoSingleton<ArrowManager>.Instance.SetPlayerCardInfo(playerCardType, playerCardHitRangeType);
                MonoSingleton<ArrowManager>.Instance.OnBeginDrag(transofrmPosArrowStart.position);
                MonoSingleton<ArrowManager>.Instance.UpdateDragStartPosition(transofrmPosArrowStart.position);
                // The arrow base is updated every frame of the 0.5s return so it stays on the card
                // as it slides home.
                playerCardController.BackToNormalPosition(() => {
                    MonoSingleton<ArrowManager>.Instance.UpdateDragStartPosition(transofrmPosArrowStart.position);
                });
            }
        }
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        // Discard is checked first and wins over every other outcome.
        if (cardEnterDiscardCardTrigger)
        {
            CancelDrag();
            playerCardController.CardBeDicard();
            return;
        }
        // An unplayable card dropped in the attack area gets a warning matching the stage, then
        // goes home.
        if (!cardCanUseInThisStage)
        {
            if (hasEnteredAttackTrigger)
            {
                if (inDefenceStage)
                {
                    NotificationUtil.ShowNotification(NotifyType.UseItInPlayerState);
                    Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs((int)TutorialCharacterState.CardInDefenceCantUse));
                }
                else
                {
                    NotificationUtil.ShowNotification(NotifyType.UseItInDefenceStage);
                    Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs((int)TutorialCharacterState.CardInAttackCantUse));
                }
            }
            CancelDrag();
            return;
        }
        MonsterCardController targetMonsterCard = MonoSingleton<ArrowManager>.Instance.GetTargetMonsterCard();
        // An aiming card released with no monster targeted just goes home.
        if (willDrawLine && targetMonsterCard == null)
        {
            CancelDrag();
            return;
        }
        if (targetMonsterCard != null)
        {
            CancelDrag();
            targetMonsterCard.CancelArrowSelected();
            // A distance above 0 means the target is out of reach for short-range cards of these types.
            if (targetMonsterCard.GetDistance() > 0 && playerCardHitRangeType == PlayerCardHitRangeType.Short)
            {
                if (playerCardType == PlayerCardType.Attack || playerCardType == PlayerCardType.Defence || playerCardType == PlayerCardType.Special)
                {
                    NotificationUtil.ShowNotification(NotifyType.OutOfRange);
                    Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs((int)TutorialCharacterState.CardNotReachTarget));
                    CancelDrag();
                    return;
                }
            }
            // The defence stage turns the play into Defence, any other stage into Attack, both
            // with the chosen monster's id.
            if (inDefenceStage)
            {
                playerCardController.Defence(targetMonsterCard.InstanceId);
            }
            else
            {
                playerCardController.Attack(targetMonsterCard.InstanceId);
            }
        }
        else
        {
            // An untargeted card released inside the attack area is played with id 0.
            if (hasEnteredAttackTrigger)
            {
                CancelDrag();
                if (inDefenceStage)
                {
                    playerCardController.Defence(0);
                }
                else
                {
                    playerCardController.Attack(0);
                }
            }
            else
            {
                CancelDrag();
            }
        }
    }


    /// <summary>
    /// Ends the arrow, clears the per-drag flags and sends the card home. The normal look comes
    /// back only for playable cards, so an unavailable look stays. A second call in the same
    /// release, as on the out-of-range path, returns at once.
    /// </summary>
    private void CancelDrag()
    {
        if (isDragEnd)
        {
            return;
        }
        MonoSingleton<ArrowManager>.Instance.OnEndDrag(null);
        willDrawLine = false;
        isDrawLineStarted = false;
        hasEnteredAttackTrigger = false;
        isDragEnd = true;
        playerCardController.MoveToNormalPosition();
        if (cardCanUseInThisStage)
        {
            playerCardController.ShowCardInNormal();
        }
    }

    /// <summary>
    /// Velocities start at zero on each call and the smooth time is 0.01s. A normal frame time
    /// therefore moves the card almost all the way to the pointer.
    /// </summary>
    private void FollowDragPosition(PointerEventData eventData)
    {
        Vector3 worldPoint;
        float smoothTime = 0.01f;
        float xVelocity = 0.0f;
        float yVelocity = 0.0f;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out worldPoint))
        {
            float x = Mathf.SmoothDamp(rt.position.x, worldPoint.x, ref xVelocity, smoothTime);
            float y = Mathf.SmoothDamp(rt.position.y, worldPoint.y, ref yVelocity, smoothTime);
            rt.position = new Vector3(x, y, rt.position.z);
        }
    }

}
