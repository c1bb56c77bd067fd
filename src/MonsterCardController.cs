/*
 * Shows one monster card in battle and animates it with DOTween, while handing the combat calls on
 * to its NewMonsterCard model. Init links the card to its model and to a slot RectTransform, and
 * every later animation returns to that slot's position and scale. Most combat methods report how
 * long their animation runs, in seconds, either directly or in the payload they return, so a
 * caller can wait for it. InAttack is set by AttackForward and cleared only when AttackBack's
 * animation completes. While it is set, CancelArrowSelected does nothing and ShowBeAttackAnimation
 * keeps the current scale. Both DestroySelf and DestorySelfDirectly end in RecycleSelf, which
 * returns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MonsterCardController : MonoBehaviour
{
	/// <summary>
	/// Slot picked in Init; its local position, rotation and scale are the resting pose that the
	/// show, hit, attack and skip animations return to.
	/// </summary>
	private RectTransform distTransform;
	//底部显示怪物的动态UI参数效果
	[SerializeField]
	private MonsterCardShowUI monsterCardShowUI;

	[SerializeField]
	private MonsterFeatureShow monsterFeatureShow;

	//底部显示特性介绍
	[SerializeField]
	private Transform MonsterTrait;

	[SerializeField]
	private Transform Trait;

	private NewMonsterCard monsterCard;

	/// <summary>
	/// Set when the card is enlarged for arrow selection, so repeated ShowInArrowSelected calls
	/// neither restack nor rescale the card until the flag is cleared.
	/// </summary>
	private bool IsShowInArrowSeleted = false;

	private bool InAttack = false;

	/// <summary>
	/// Reads through the model, so it is only usable after Init has set monsterCard.
	/// </summary>
	public int InstanceId
	{
		get
		{
			return monsterCard.InstanceId;
		}
	}

	public void Init(NewMonsterCard monsterCard, List<RectTransform> monsterCardPositons)
	{
		this.monsterCard = monsterCard;
		// Positions are 1-based, so position 1 uses index 0 of the list.
		distTransform = monsterCardPositons[(int)this.monsterCard.position - 1];

		monsterCardShowUI.InitThisMonsterUI(monsterCard);

		// Registering UpdateUI before Reset lets the model refresh this card's display whenever it
		// changes.
		this.monsterCard.SetUpdateUIAction(UpdateUI);
		this.monsterCard.Reset();

		IsHaveMessage(monsterCard.Properties.monsterFeatureMessageDialogSize); //是否添加有特征信息的文本框
		monsterFeatureShow.Init(monsterCard);  //改变怪物后的文本参数

	}

	public int GetDistance()
	{
		return monsterCard.Properties.distance;
	}

	public void MoveToStartPosition()
	{
		gameObject.SetActive(true);
		transform.localPosition = distTransform.localPosition;
		transform.localRotation = distTransform.localRotation;
		// Starting at zero scale hides the card until ShowCard grows it.
		transform.localScale = Vector3.zero;
	}

	public void ShowCard(float duration, float delay)
	{
		gameObject.SetActive(true);
        //控件的大小改大，点击效果//
        transform.DOScale(distTransform.localScale, duration).SetEase(Ease.OutQuart).SetDelay(delay).OnStart(() =>
		{
			// When the tween starts, after the delay, the card jumps to 20% of the slot scale and
			// plays the click sound.
			transform.localScale = distTransform.localScale * 0.2f;

			MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickGetCardButton, 1f);
		});
	}

	private void ShowInFocus()
	{
		//在面板上点击某个怪物后，会提到最上面
		transform.SetAsLastSibling();
	}

	private void CancelFocus()
	{		
		// Index position-1 puts the card back in its slot order after SetAsLastSibling drew it
		// above the other cards.
		transform.SetSiblingIndex((int)monsterCard.position - 1);
	}

	public void ShowInArrowSelected()
	{
		if (!IsShowInArrowSeleted)
		{
			IsShowInArrowSeleted = true;
            ShowInFocus();
			//点击怪物，放大1.1f，以0.1s的时间
			transform.DOScale(1.1f, 0.1f);
		}
	}

	public void CancelArrowSelected()
	{
		if (InAttack)
		{
			return;
		}

		if (IsShowInArrowSeleted)
		{
            CancelFocus();
			//取消选择时，恢复原位
			transform.SetSiblingIndex((int)monsterCard.position - 1);
            // The flag clears only when the 0.1s shrink finishes, so a ShowInArrowSelected call
            // during that time is ignored.
            transform.DOScale(1f, 0.1f).OnComplete(() =>
			{
				IsShowInArrowSeleted = false;
			});
		}
	}

	private float ShowBeAttackAnimation(bool playEffect)
	{
		float duration = 0.01f;
		float animDuration = 0.05f;
		float animDuration2 = 0.05f;
		float animDuration3 = 0.03f;

		// Outside an attack the hit ends at the slot's scale. During an attack it ends at the
		// current scale, for example 1.1 after AttackForward, so the card stays enlarged.
		Vector3 localScale = transform.localScale; //gird的位置和角度不变，大小是变化的

		if (!InAttack)
		{
			localScale = distTransform.localScale;
		}

		// Stops any selection, shake or attack tween still running on this transform, so they
		// don't fight the hit sequence.
		DOTween.Kill(transform);
		Sequence sequence = DOTween.Sequence(); 

		Tweener tweenerDoScale = transform.DOScale(distTransform.localScale * 0.7f, animDuration).SetEase(Ease.OutBack).SetDelay(duration).OnStart(delegate
		{
			if (playEffect)
			{
			}
		});

		Tweener tweenerScaleUp = transform.DOScale(distTransform.localScale * 1.08f, animDuration2).SetEase(Ease.OutBack).OnComplete(delegate
		{
			UpdateUI();
		});

		Tweener tweenerScaleBack = transform.DOScale(localScale, animDuration3).SetEase(Ease.OutBack);
		sequence.Append(tweenerDoScale)
			.Append(tweenerScaleUp)
			.Append(tweenerScaleBack).OnComplete(delegate()
			{
				IsShowInArrowSeleted = false;
        });

		// 0.01 + 0.05 + 0.05 + 0.03 = 0.14 seconds.
		return duration + animDuration + animDuration2 + animDuration3;
	}

	//判断攻击怪物的卡牌类型
	public MonsterBeAttackPayload TakeAttacked(PlayerCardUsePayload playerAttackPayload)
	{
		if (playerAttackPayload.isAttackCard)
		{
			monsterCard.BeforeTakerBeAttacked();
		}
		//玩家攻击后的信息
		bool isAvoid = monsterCard.ApplyPlayerAttackPaylod(playerAttackPayload);
		// A dodged attack adds no id to effectedMonsterCardIds and returns a payload with no
		// thorns or animation duration set.
		if (isAvoid)
		{
			//被闪避，更新怪物的UI
			Debug.Log("玩家的攻击被闪避了");
			UpdateUI();
			return new MonsterBeAttackPayload();
		}

		// Mutates the caller's payload so it records which monsters were affected.
		playerAttackPayload.effectedMonsterCardIds.Add(monsterCard.InstanceId);
		MonsterBeAttackPayload monsterBeAttackPayload = new MonsterBeAttackPayload();
		if (playerAttackPayload.isAttackCard)
		{
			//尖刺盔甲的特质，玩家是否带有在这里判断
			if (monsterCard.Properties.thorns > 0 && playerAttackPayload.hitRangeType == PlayerCardHitRangeType.Short)
			{
				monsterBeAttackPayload.thorns = monsterCard.Properties.thorns;
			}
		}

		//动画
		monsterBeAttackPayload.animDuratin = ShowBeAttackAnimation(AnimationUtil.IsPlayerCardCauseHurtEffect(playerAttackPayload, monsterCard));

		return monsterBeAttackPayload;
	}

	public float TakeDefenceAttack(PlayerCardUsePayload playerDefencePayload)
	{
		//对怪物使用防御牌击掉护盾或者直接降低血量
		monsterCard.ApplyPlayerDefenceAttackPayload(playerDefencePayload);
		// The id is recorded even when no hurt animation plays and 0 is returned.
		playerDefencePayload.effectedMonsterCardIds.Add(monsterCard.InstanceId);
		bool isHurted = AnimationUtil.IsDefenceCardCauseHurtAnimation(playerDefencePayload, monsterCard);
		if (!isHurted)
		{
			return 0f;
		}
		return ShowBeAttackAnimation(AnimationUtil.IsPlayerCardCauseHurtEffect(playerDefencePayload, monsterCard));
	}

	//队列直接伤害怪物
	public float TakeDamageDirectly(int damageValue)
	{
		float duration = 0.05f;
		float animDuration2 = 0.05f;
		transform.DOScale(0.9f, duration).SetEase(Ease.OutBack).OnComplete(delegate
		{
			transform.DOScale(1f, animDuration2).SetEase(Ease.OutBack);
			// Life is reduced only after the 0.05s shrink ends, so a caller reading life right
			// away still sees the old value. The total returned is 0.1s.
			monsterCard.ReduceLifeDirectly(damageValue);
			UpdateUI();
		});
		return duration + animDuration2;
	}

	public bool CheckIsAlived()
	{
		// Zero or negative life counts as dead.
		return monsterCard.Properties.life > 0;
	}

	//判断怪物死亡，执行死亡函数
	public void DestroySelf(float duration)
	{
		monsterCard.OnMonsterDead();
		Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterDead.ToString(), InstanceId);
		StartCoroutine(DestroyMonsterSelf(duration));
	}

	private IEnumerator DestroyMonsterSelf(float duration)
	{
		// A fixed 0.7s wait comes before the shrink, so removal takes 0.7 + duration seconds.
		yield return new WaitForSeconds(0.7f);
		transform.DOScale(0.2f, duration).OnComplete(delegate
		{
			RecycleSelf();
		});
	}

	/// <summary>
	/// Unlike DestroySelf, this neither notifies the model nor raises MonsterDead, and it starts
	/// shrinking at once.
	/// </summary>
	public void DestorySelfDirectly(float duration)
	{
		transform.DOScale(0.2f, duration).OnComplete(delegate
		{
			RecycleSelf();
		});
	}

	public float AttackForward(bool isDoubleHit)
	{
		if (isDoubleHit)
		{
			monsterCard.ConsumeSelfDoubleHits();
		}
		float duration = 0.2f;
		// Stays true until AttackBack's animation completes.
		InAttack = true;
		//然后该怪物变大，执行怪物前进到准备屏
		transform.DOScale(1.1f, duration).OnComplete(delegate
		{
			ShowInFocus();
		});
		return duration;
	}

	//怪物在攻击时静止
	public float AttackStandBy()
	{
		// Shakes with strength 2, vibrato 5 and randomness 90, looping without end. It returns 0
		// so the caller doesn't wait, and DOTween.Kill in AttackBack or ShowBeAttackAnimation
		// stops it.
		transform.DOShakePosition(2000f, 2f, 5, 90f, false, false).SetLoops(int.MaxValue, LoopType.Yoyo);
		return 0f;
	}

	public MonsterAttackPayload AttackBack(MonsterSpecialAttackPayload specialAttackPayload, bool skipAttack)
	{
		//执行怪物的主动攻击模式，加载一个怪物主动执行的攻击行为，然后执行怪物本身的的攻击行为
		monsterCard.BeforeTakerAttack(PlayerCardType.None);
		// Kills the forward scale and standby shake before the return movement starts.
		DOTween.Kill(transform);

		//skipAttack为true时跳过攻击，直接回到原位
		if (skipAttack)
		{
			float animDuration = 0.2f;
			// The skip path just eases back to the slot in 0.2s and returns a payload that carries
			// only the duration. AfterTakerAttack is not called on this path.
			transform.DOLocalMove(distTransform.localPosition, animDuration);
			transform.DOScale(distTransform.localScale, animDuration).OnComplete(delegate
			{
				InAttack = false;
				CancelFocus();
			});
			return new MonsterAttackPayload
			{
				animDuration = animDuration
			};
		}

		
		float duration = 0.1f; //位置移动动画时间
		float duration2 = 0.08f;
		float duration3 = 0.08f;
		float duration4 = 0.08f;
		float duration5 = 0.1f;
		float duration6 = 0.08f;
		Sequence sequence = DOTween.Sequence();
		// The card rises 70 units above its slot, dips 40 below, rises 40 above, then settles at
		// the slot's y.
		Tweener t1 = transform.DOLocalMove(new Vector3(distTransform.localPosition.x, distTransform.localPosition.y + 70f, distTransform.localPosition.z), duration).SetEase(Ease.OutBack);
		Tweener t2 = transform.DOLocalMoveY(distTransform.localPosition.y - 40f, duration2).SetEase(Ease.OutBack);
		Tweener t3 = transform.DOLocalMoveY(distTransform.localPosition.y + 40f, duration3).SetEase(Ease.OutBack);
		Tweener t4 = transform.DOLocalMoveY(distTransform.localPosition.y, duration4).SetEase(Ease.OutBack);
		// The scale step waits 0.1 seconds, which animDuration below counts, so the reported 0.52
		// seconds end with the sequence.
		Tweener t5 = transform.DOScale(distTransform.localScale, duration6).SetEase(Ease.OutBack).SetDelay(duration5);

		//然后指定动画结束
		//先控制一个攻击完了将图层设置为准备层以下，然后攻击加一个特性函数，怪物的状态重置为平静
		sequence.Append(t1).Append(t2).Append(t3).Append(t4).Append(t5).OnComplete(delegate
		{
			//所有操作完成后将图层先设为准备层
			Debug.Log("攻击动画结束");
			InAttack = false;
			CancelFocus();
		});

		//怪物攻击的参数初始化，从怪物的身上获取参数更新，主要是攻击值
		MonsterAttackPayload monsterAttackPayload = new MonsterAttackPayload();
		monsterAttackPayload.animDuration = duration + duration2 + duration3 + duration4 + duration5 + duration6;
		monsterAttackPayload.attack = monsterCard.GetAttackValue();
		monsterAttackPayload.cripplingBlows = monsterCard.GetCripplingBlowsValue();
		//怪物攻击属性，例如燃烧
		if (monsterCard.Properties.attackBuff.type != BuffType.None)
		{
			monsterAttackPayload.attackBuff = BuffFactory.Create(monsterCard.Properties.attackBuff, null);
			monsterAttackPayload.attackBuff.SetSource(BuffSourceType.MonsterCard, monsterCard.InstanceId);
		}

		//当主动攻击不为null时
		if (specialAttackPayload != null)
		{
			// Replacing the attack also drops crippling blows to 0.
			if (specialAttackPayload.replaceMonsterAttack)
			{
				monsterAttackPayload.attack = specialAttackPayload.attack;
				monsterAttackPayload.cripplingBlows = 0;
			}
			monsterAttackPayload.willDiscardHandcard = specialAttackPayload.willDiscardHandcard;
			monsterAttackPayload.willMakeSelfDead = specialAttackPayload.willMakeSelfDead;
			// Whenever a special payload is given, its buff replaces the monster's own attack
			// buff, even if replaceMonsterAttack is false.
			monsterAttackPayload.attackBuff = specialAttackPayload.attackBuff;
		}
		monsterCard.AfterTakerAttack();
		return monsterAttackPayload;
	}

	//添加怪物的状态
	public void AddBuffs(List<Buff> buffs)
	{
		monsterCard.AddBuffs(buffs);
	}

	public void OnEnterBattleground()
	{
		if (monsterCard.Properties.slowRounds > 0)
		{
			// The slow lasts slowRounds rounds and is tagged with this monster as its source.
			SlowingBuff slowingBuff = new SlowingBuff(monsterCard.Properties.slowRounds);
			slowingBuff.SetSource(BuffSourceType.MonsterCard, monsterCard.InstanceId);
			List<Buff> list = new List<Buff>();
			list.Add(slowingBuff);
			AddBuffs(list);
		}
		List<MonsterFeature> features = MonsterFeatureFactory.CreateAll(monsterCard.Properties.monsterFeatureDefine);
		// Features are added only when the factory returns at least one.
		if (features.Count > 0)
		{
			monsterCard.featureManager.AddFeatures(features);
		}
	}

	public float FeatureEffect()
	{
        //特性类型是在怪物进入准备屏生成的，这里可以控制动画播放
        //当前怪物攻击时的特性，特性效果可以加多个

        //该特性的方法
        return monsterCard.featureManager.FeatureEffect();
	}

	public void AfterBeAttacked(PlayerCardUsePayload playerAttackPayload)
	{
		monsterCard.AfterTakerBeAttacked(playerAttackPayload);
	}

	public void AfterRoundSettle()
	{
		// Buffs settle first, then the model resets its state, then features settle, and the
		// display is refreshed last.
		monsterCard.buffManager.OnRoundSettling();
		monsterCard.ResetState();
		monsterCard.featureManager.OnRoundSettling();
		UpdateUI();
	}

	private void RecycleSelf()
	{
		gameObject.SetActive(false);
		monsterCardShowUI.OnRecycle();
		// Returns the object to the pool under the key "MonsterCard". It is deactivated first and
		// its display is cleared.
		MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo("MonsterCard", gameObject);
	}

	private void UpdateUI()
	{
		monsterCardShowUI.UpdateThisMonsterMessage(monsterCard);
	}

	private void Awake()
	{

    }

	private void IsHaveMessage(MonsterFeatureMessageDialogSize monsterFeatureMessageDialogSize)
	{
		// Small and Large both show the two trait objects. Any other value leaves them as they
		// were.
		switch (monsterFeatureMessageDialogSize)
		{
			case MonsterFeatureMessageDialogSize.None:
				MonsterTrait.gameObject.SetActive(false);
				Trait.gameObject.SetActive(false);
				break;
			case MonsterFeatureMessageDialogSize.Small:
				MonsterTrait.gameObject.SetActive(true);
				Trait.gameObject.SetActive(true);
				break;
			case MonsterFeatureMessageDialogSize.Large:
				MonsterTrait.gameObject.SetActive(true);
				Trait.gameObject.SetActive(true);
				break;
		}
	}
}
