/*
 * Drives one hand card's on-screen motion with DOTween and turns its plays into battle events.
 * Init binds a PlayerCard to the sibling view and movement components. MoveToStartPosition then
 * places the card hidden at a deal spot, and ShowCard or MoveCardTo tweens it to its hand slot.
 * That slot is kept in distTransform and is the home that every later return tween aims for.
 * PlayerCardMovement calls the feature, drag and return methods as the pointer is pressed, dragged
 * and released. The use, discard and attack calls raise events, and use or discard sends the
 * object back to the pool.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerCardController : MonoBehaviour
{
    /// <summary>
    /// Marker shown while the card sits over the discard area; ShowAsWillDiscard and
    /// CancleCardWillDiscard toggle it.
    /// </summary>
    public Transform ready2destoryTrans;

    private PlayerCard playerCard;
    private PlayerCardShowUI playerCardShowUI;
    private PlayerCardMovement playerCardMovement;

    private RectTransform featureTransform;
    private RectTransform startTransform;
    /// <summary>
    /// Hand slot the card was last sent to. The return, feature and drag methods read it, so
    /// ShowCard, MoveCardTo or AnimDropCard with a target must run after Init clears it and before
    /// those methods.
    /// </summary>
    private RectTransform distTransform;
    private Transform dragTriggerImg;

    /// <summary>
    /// Guards ShowCardInFeature and CancleCardInFeature so a press enlarges the card once and a
    /// release only returns a card that was enlarged. It is cleared when the return scale tween or
    /// the drag scale tween completes.
    /// </summary>
    private bool isInFeatureShowing;

    /// <summary>
    /// Sibling index of the card in the hand. It is -1 after Init until MoveToStartPosition or
    /// MoveCardTo sets it, and the use and discard events carry it.
    /// </summary>
    public int SortInHand { get; private set; }

    public int InstanceId
    {
        get
        {
            return playerCard.InstanceId;
        }
    }

    public void Init(PlayerCard playerCard)
    {
        this.playerCard = playerCard;
        // Resetting here means a pooled card reused for a new PlayerCard never carries state from
        // its previous use; it comes before the views read the card.
        playerCard.Reset();
        playerCardShowUI = GetComponent<PlayerCardShowUI>();
        playerCardMovement = GetComponent<PlayerCardMovement>();
        playerCardShowUI.Init(playerCard);
        playerCardMovement.Init(playerCard);
        distTransform = null;
        SortInHand = -1;
        isInFeatureShowing = false;
    }

    public void UpdateShow(PlayerCard playerCard)
    {
        playerCardShowUI.Show(playerCard);
    }

    public void MoveToStartPosition(RectTransform startTransform, RectTransform featureTransform, int sortInHand)
    {
        gameObject.SetActive(true);
        this.startTransform = startTransform;
        SortInHand = sortInHand;
        this.featureTransform = featureTransform;
        // Running tweens are killed first so an earlier move cannot pull the card away from the
        // start spot once it is placed there.
        DOTween.Kill(transform);
        transform.localPosition = startTransform.localPosition;
        transform.localRotation = startTransform.localRotation;
        // Zero scale keeps the card invisible at the start spot; ShowCard restores
        // startTransform's scale only when its move actually begins.
        transform.localScale = Vector3.zero;
    }

    public void ShowCard(RectTransform distTransform, float duration, float delay)
    {
        // Relies on SortInHand having been set by MoveToStartPosition.
        transform.SetSiblingIndex(SortInHand);
        this.distTransform = distTransform;
        // All three tweens share duration, delay and ease, so they finish together. OnStart fires
        // after the delay, so the card stays hidden and silent until it starts to move.
        transform.DOLocalMove(distTransform.localPosition, duration).SetDelay(delay).SetEase(Ease.OutQuart).OnStart(() =>
        {
            transform.localScale = startTransform.localScale;
            MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickGetCardButton);
        });
        transform.DOLocalRotateQuaternion(distTransform.localRotation, duration).SetDelay(delay).SetEase(Ease.OutQuart);
        transform.DOScale(distTransform.localScale, duration).SetDelay(delay).SetEase(Ease.OutQuart);
    }

    public void MoveCardTo(RectTransform distTransform, float duration, int sortInHand)
    {
        SortInHand = sortInHand;
        transform.SetSiblingIndex(sortInHand);
        this.distTransform = distTransform;
        // Activating the object on start lets a card that was hidden earlier reappear as it slides
        // into its new slot.
        transform.DOLocalMove(distTransform.localPosition, duration).SetEase(Ease.OutQuart).OnStart(() =>
        {
            gameObject.SetActive(true);
        });
        // RotateMode.Fast turns the card the shortest way to the slot's angles.
        transform.DOLocalRotate(distTransform.localEulerAngles, duration, RotateMode.Fast).SetEase(Ease.OutQuart);
        transform.DOScale(distTransform.localScale, duration).SetEase(Ease.OutQuart);
    }

    /// <summary>
    /// Lifts the card 100 units and scales it to 1.2 over 0.4s. With a target, it then flies the
    /// card there over 1s, spinning and shrinking to zero, and returns 1.4 so callers can wait.
    /// With a null target only the lift plays, the card stays visible and 0 is returned.
    /// </summary>
    public float AnimDropCard(RectTransform distTransform)
    {
        float riseDuration = 0.4f;
        float flyDuration = 1f;
        transform.SetAsLastSibling();
        transform.localRotation = Quaternion.identity;
        // Killing before the new tweens leaves this drop sequence as the only thing moving the
        // card.
        DOTween.Kill(transform);
        Vector3 risePosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 100f, transform.localPosition.z);
        transform.DOLocalMove(risePosition, riseDuration).SetEase(Ease.OutBack);
        transform.DOScale(Vector3.one * 1.2f, riseDuration).SetEase(Ease.OutBack);
        this.distTransform = distTransform;
        if (distTransform == null)
        {
            return 0f;
        }
        transform.DOLocalMove(distTransform.localPosition, flyDuration).SetDelay(riseDuration).SetEase(Ease.InQuart).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Singleton<QEventSingleton>.Instance.RunEvent(EventName.DropCardAnimFinished);
        });
        // LocalAxisAdd adds 360 degrees to the current angle, so the card spins one full turn
        // instead of ending at its start angle with no motion.
        transform.DOLocalRotate(new Vector3(0f, 0f, 360f), flyDuration, RotateMode.LocalAxisAdd).SetDelay(riseDuration).SetEase(Ease.InQuart);
        transform.DOScale(Vector3.zero, flyDuration).SetDelay(riseDuration).SetEase(Ease.InQuart);
        return flyDuration + riseDuration;
    }

    /// <summary>
    /// Unlike AnimDropCard, this rises to a point 100 units above the target rather than above the
    /// card. It then drops onto the target over 0.5s while shrinking and returns 0.9. The target
    /// must not be null, and distTransform is left unchanged.
    /// </summary>
    public float DoAnimDropCard(RectTransform distTransform)
    {
        float riseDuration = 0.4f;
        float flyDuration = 0.5f;
        transform.SetAsLastSibling();
        DOTween.Kill(transform);
        transform.localRotation = Quaternion.identity;
        Vector3 risePosition = new Vector3(distTransform.localPosition.x, distTransform.localPosition.y + 100f, distTransform.localPosition.z);
        transform.DOLocalMove(risePosition, riseDuration).SetEase(Ease.InBack);
        transform.DOLocalMove(distTransform.localPosition, flyDuration).SetDelay(riseDuration).SetEase(Ease.InQuart).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Singleton<QEventSingleton>.Instance.RunEvent(EventName.DropCardAnimFinished);
        });
        transform.DOScale(Vector3.zero, flyDuration).SetDelay(riseDuration).SetEase(Ease.InQuart);
        return flyDuration + riseDuration;
    }

    public void ShowCardInFeature()
    {
        if (isInFeatureShowing)
        {
            return;
        }
        isInFeatureShowing = true;
        transform.SetAsLastSibling();
        float duration = 0.2f;
        // Zeroing only z shows the preview upright while the slot's x and y tilt stays.
        Vector3 eulerAngles = new Vector3(distTransform.localEulerAngles.x, distTransform.localEulerAngles.y, 0f);
        transform.localEulerAngles = eulerAngles;
        // Example: slot x 200 and feature x 0 give 100 + 50 = 150; slot x -200 gives -150. The
        // preview sits between the slot and the feature point, pushed toward the card's own side.
        float x = (distTransform.localPosition.x + featureTransform.localPosition.x) / 2f + distTransform.localPosition.x / 4f;
        Vector3 featurePosition = new Vector3(x, featureTransform.localPosition.y, distTransform.localPosition.z);
        transform.DOLocalMove(featurePosition, duration);
        transform.DOScale(distTransform.localScale * 1.5f, duration);
    }

    /// <summary>
    /// The sibling index and the flag come back only when the scale tween completes, so the card
    /// stays in front while it moves home.
    /// </summary>
    public void CancleCardInFeature()
    {
        if (!isInFeatureShowing)
        {
            return;
        }
        float duration = 0.2f;
        transform.localEulerAngles = distTransform.localEulerAngles;
        transform.DOLocalMove(distTransform.localPosition, duration);
        transform.DOScale(distTransform.localScale, duration).OnComplete(() =>
        {
            transform.SetSiblingIndex(SortInHand);
            isInFeatureShowing = false;
        });
    }

    /// <summary>
    /// dragPosition is a world point, so DOMove is used rather than DOLocalMove, and the card's own
    /// z is kept. Clearing the flag on completion stops a later release from running the feature
    /// return.
    /// </summary>
    public void ShowCardOnDrag(Vector3 dragPosition)
    {
        transform.SetAsLastSibling();
        float duration = 0.08f;
        DOTween.Kill(transform);
        Vector3 eulerAngles = new Vector3(distTransform.localEulerAngles.x, distTransform.localEulerAngles.y, 0f);
        transform.localEulerAngles = eulerAngles;
        Vector3 targetPosition = new Vector3(dragPosition.x, dragPosition.y, transform.position.z);
        transform.DOMove(targetPosition, duration);
        transform.DOScale(distTransform.localScale, duration).OnComplete(() =>
        {
            isInFeatureShowing = false;
        });
    }

    /// <summary>
    /// Passing true keeps the card on top; PlayerCardMovement does this when an aiming card reaches
    /// the attack area mid-drag.
    /// </summary>
    public void MoveToNormalPosition(bool keepSiblingIndex = false)
    {
        float duration = 0.2f;
        DOTween.Kill(transform);
        if (!keepSiblingIndex)
        {
            transform.SetSiblingIndex(SortInHand);
        }
        transform.DOLocalMove(distTransform.localPosition, duration);
        transform.DOScale(distTransform.localScale, duration);
        Vector3 eulerAngles = new Vector3(distTransform.localEulerAngles.x, distTransform.localEulerAngles.y, distTransform.localEulerAngles.z);
        transform.DOLocalRotate(eulerAngles, duration, RotateMode.Fast);
    }

    public void ShowCardInNormal()
    {
        playerCardShowUI.NormalCard();
    }

    public void ShowCardInNotAvaiable()
    {
        playerCardShowUI.CanNotUseCard();
    }

    public void ShowInActive()
    {
        playerCardShowUI.UsingCard();
    }

    /// <summary>
    /// Kills nothing and leaves the sibling index alone. actionOnUpdate runs each frame of the 0.5s
    /// move, which lets the arrow base follow the card.
    /// </summary>
    public void BackToNormalPosition(TweenCallback actionOnUpdate)
    {
        transform.DOLocalMove(distTransform.localPosition, 0.5f).OnUpdate(actionOnUpdate);
    }

    public void ShowAsWillDiscard()
    {
        ready2destoryTrans.gameObject.SetActive(true);
    }

    public void CancleCardWillDiscard()
    {
        ready2destoryTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the destroy sound, raises CardBeDiscard with SortInHand, records a count event keyed
    /// by the card id, then recycles; CardBeDicardDirectly skips all but the recycle.
    /// </summary>
    public void CardBeDicard()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.CardDestroy);
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.CardBeDiscard.ToString(), SortInHand);
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.CardDestroy, playerCard.Properties.id.ToString());
        RecycleSelf();
    }

    public void CardBeDicardDirectly()
    {
        RecycleSelf();
    }

    public void CardBeUsed()
    {
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.CardBeUsed.ToString(), SortInHand);
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.CardUsed, playerCard.Properties.id.ToString());
        RecycleSelf();
    }

    /// <summary>
    /// The target id is 0 when the card was released over the attack area with no arrow target.
    /// </summary>
    public void Attack(int monsterCardInstanceId)
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.NormalAttack);
        PlayerAttackEventArgs args = new PlayerAttackEventArgs(playerCard, monsterCardInstanceId);
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.PlayerAttackMonster.ToString(), null, args);
    }

    public void Defence(int monsterCardInstanceId)
    {
        PlayerDefenceEventArgs args = new PlayerDefenceEventArgs(playerCard, monsterCardInstanceId);
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.PlayerDefence.ToString(), null, args);
    }

    /// <summary>
    /// Deactivating also runs PlayerCardMovement.OnDisable on this object, which drops its
    /// round-change listener before the object is returned to the "PlayerCard" pool.
    /// </summary>
    private void RecycleSelf()
    {
        gameObject.SetActive(false);
        playerCardShowUI.OnRecycle();
        MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo("PlayerCard", gameObject);
    }
}
