/*
 * Holds the player's battle state and changes it in response to cards, monster attacks and buffs.
 * InitWithCareer builds the starting state from career assets and game properties, stores it as
 * DefaultState and makes it the current State, then creates the card modifier that later cost and
 * attack queries go through. Mutators read State into a local, edit it and assign it back through
 * the State setter, which passes the old and new values to the single registered listener. Card
 * use goes CheckIfCardCanUse then ApplyConsume, both costing the card through the same modifier,
 * and damage ends in ReduceLifeDirectly, which raises the player-dead event when life reaches
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Buff callbacks from PlayerBuffTaker are carried out as field adjustments on State, and
/// RefreshBuffs only reruns the UI callback.
/// </summary>
public class Player : PlayerBuffTaker {

	// 玩家状态变化监听器
	private Action<PlayerState, PlayerState> onPlayerStateChangeListener;

	// 玩家初始状态，战斗刷新用
	private PlayerState _defaultState;
	public PlayerState DefaultState {
		get {
			return _defaultState;
		}
		private set {
			_defaultState = value;
		}
	}

	// 玩家状态
	private PlayerState _state;
	public PlayerState State {
		get {
			return _state;
		}
		private set {
			// The listener receives the previous and the new state. Assignments that bypass this
			// setter, such as the isDead write in ReduceLifeDirectly, do not notify it.
			var oldValue = _state;
			_state = value;
			// 玩家状态变化监听器
			if(onPlayerStateChangeListener != null) {
				onPlayerStateChangeListener(oldValue, _state);
			}
		}
	}

	// 卡牌修正器
	public PlayerCardPropertiesModify playerCardPropertiesModify { get; private set; }

	/// <summary>
	/// 初始化玩家 
	/// </summary>
	public void InitWithCareer(
		int careerId, 
		CareerState careerState,
		List<Equipment> equipments,
		List<AttributeRewardProperties> attributeRewards,
		Boolean hasCardConsumeHidden,
		Boolean hasCardConsumeAtrocity,
		GameState.GameAssetsAccessor gameAssetsAccessor,
		GameState.GamePropertiesAccessor gamePropertiesAccessor
	) {
		// 获取职业卡牌
		var careerProperties = gameAssetsAccessor.Value.GetCareerProperties(careerId);

		// 玩家职业初始化
		DefaultState = new PlayerState();
		_defaultState.careerId = careerId;
		_defaultState.lifeTotal = gamePropertiesAccessor.Value.GetCareerLifeTotal(careerId, gameAssetsAccessor);
		_defaultState.life = careerState.life;
		_defaultState.reviveHasUsed = careerState.reviveHasUsed;
		_defaultState.defence = careerProperties.defence;
		_defaultState.actionTotal = gamePropertiesAccessor.Value.GetCareerActionTotal(careerId, gameAssetsAccessor);
		// Hidden and atrocity capacities stay zero unless the run uses those costs, which also
		// makes RecoveHidden and RecoveAtrocity hold them at zero through their clamps.
		_defaultState.hiddenTotal = hasCardConsumeHidden ? careerProperties.hiddenTotal : 0;
		_defaultState.atrocityTotal = hasCardConsumeAtrocity ? careerProperties.atrocityTotal : 0;

		// Action starts full. Hidden and atrocity start at the career's init values, not at their
		// totals, and at zero when the run does not use those costs.
		_defaultState.action = DefaultState.actionTotal;
		_defaultState.hidden = hasCardConsumeHidden ? careerProperties.hiddenInit : 0;
		_defaultState.atrocity = hasCardConsumeAtrocity ? careerProperties.atrocityInit : 0;

		// 仅初始化时使用
		_defaultState.actionRecover = 5;

		// 属性奖励
		_defaultState.attributeRewards = attributeRewards;

		// 是否已经复活过了
		if(DefaultState.reviveHasUsed) {
			// When a revive is already spent, the equipment with this EquipID is left out of the
			// list, the same removal Revive performs when it is used.
			List<Equipment> newList = new List<Equipment>();
			foreach(var equipment in equipments) {
				if(equipment.Properties.EquipID != "FuHuaZY") {
					newList.Add(equipment);
				}
			}
			_defaultState.equipments = newList;
		} else {
			_defaultState.equipments = equipments;
		}

		// 初始化状态
		State = DefaultState;

		// 卡牌修正器
		playerCardPropertiesModify = new PlayerCardPropertiesModify(this);
	}

	/// <summary>
	/// 监听玩家状态变化
	/// </summary>
	/// <param name="onPlayerStateChangeListener">On player state change listener.</param>
	public void SetOnPlayerStateChangeListener(Action<PlayerState, PlayerState> onPlayerStateChangeListener) {
		// 玩家状态变化监听器
		this.onPlayerStateChangeListener = onPlayerStateChangeListener;
	}

	/// <summary>
	/// 判断消耗值是否够使用卡牌
	/// </summary>
	/// <returns>The if card can use.</returns>
	public CardUseCheckResult CheckIfCardCanUse(PlayerCard playerCard) {
		// The cost comes through the modifier, so the chain properties and the consume-decrease
		// buffs are already applied. Checks run in the order action, hidden, atrocity and report
		// only the first shortage, e.g. lacking both action and hidden returns LackOfAction.
		var consume = playerCardPropertiesModify.GetPlayerCardConsume(playerCard);
		if(consume.action > State.action) {
			return CardUseCheckResult.LackOfAction;
		}
		if(consume.hidden > State.hidden) {
			return CardUseCheckResult.LackOfHidden;
		}
		if(consume.atrocity > State.atrocity) {
			return CardUseCheckResult.LackOfAtrocity;
		}
		return CardUseCheckResult.OK;
	}

	/// <summary>
	/// 应用消耗
	/// </summary>
	public void ApplyConsume(int actionConsume) {
		// Subtracts the raw value with no clamp, unlike RecoveAction.
		var tempState = State;
		tempState.action -= actionConsume;
		// 触发状态变化
		State = tempState;
	}
    public void ApplyConsume(PlayerCard playerCard) {
        // Uses the same modified cost as CheckIfCardCanUse, so a card that passed the check leaves
        // each resource at zero or above if the state did not change in between.
        var consume = playerCardPropertiesModify.GetPlayerCardConsume(playerCard);
        var tempState = State;
        tempState.action -= consume.action;
        tempState.hidden -= consume.hidden;
        tempState.atrocity -= consume.atrocity;
        // 触发状态变化
        State = tempState;
    }

	/// <summary>
	/// 被攻击
	/// </summary>
	/// <param name="attackPayload">攻击信息</param>
	/// <param name="defencePayload">防御卡信息</param>
	public int TakeDamage(MonsterAttackPayload attackPayload, PlayerCardUsePayload defencePayload) {
		// 计算伤害，破甲后防御和攻击力不会小于 0 
		int realDamage = CalcateRealDamage(attackPayload.attack, attackPayload.cripplingBlows, defencePayload);

		// 受到的伤害
		ReduceLifeDirectly(realDamage);
		// 返回烧蚀耗损之后的 damage 用于 buff 应用
		return realDamage;
	}

    /// <summary>
    /// Adds GetActionRecoverValue and caps the result at actionTotal, e.g. action 8, recovery 5 and
    /// total 10 give 13, capped to 10. There is no floor here, but the recovery value is never
    /// negative.
    /// </summary>
    public void RecoverAction() {
        var tempState = _state;
        var newAction = tempState.action + GetActionRecoverValue();
        if(newAction >= tempState.actionTotal) {
            newAction = tempState.actionTotal;
        }
        tempState.action = newAction;
        State = tempState;
    }
    /// <summary>
    /// Sets action to actionTotal whatever its current value.
    /// </summary>
    public void RecoverActionToFull() {
        var tempState = _state;
        tempState.action = tempState.actionTotal;
        State = tempState;
    }

    /// <summary>
    /// Base recovery plus the increase buffs minus the decrease buffs, floored at zero: 5 + 2 - 10
    /// = -3 becomes 0, so recovery never lowers action.
    /// </summary>
    public int GetActionRecoverValue() {
        int actionRecoverValue = State.actionRecover;
        actionRecoverValue += State.actionRecoverIncrease;
        actionRecoverValue -= State.actionRecoverDecrease;
        if(actionRecoverValue < 0) {
            actionRecoverValue = 0;
        }
        return actionRecoverValue;
    }
		
	/// <summary>
	/// 获取使用卡牌消耗增减
	/// </summary>
	/// <returns>The card use consume change.</returns>
	public PlayerCardConsume GetCardUseConsumeChange() {
		// Only the action field is changed, and the decrease is negated, so a decrease of 2 shows
		// as -2. The attack- and defence-specific decreases are applied only in
		// GetPlayerCardConsume.
		var playerCardConsumeChange = new PlayerCardConsume();
		// 处理 buff
		playerCardConsumeChange.action -= State.cardUseActionConsumeDecrease;
		return playerCardConsumeChange;
	}
		
	/// <summary>
	/// 计算真实伤害
	/// </summary>
	int CalcateRealDamage(int attack, int cripplingBlows, PlayerCardUsePayload defencePayload) {
		// 实际伤害 = 攻击力 - (防御卡防御力-破甲)
		int realDamage = attack;
		// A null payload means no defence card was played. Armour break lowers defence, floored at
		// zero, and then the remaining defence is taken from attack, also floored. Attack 10,
		// defence 6 and break 2 give 10 - 4 = 6. With break 8, defence becomes 0 and damage is 10.
		// Defence 15 against attack 10 gives 0.
		int playerDefence = defencePayload == null ? 0 : defencePayload.defence;
		playerDefence -= cripplingBlows;
		playerDefence = Mathf.Max(0, playerDefence);
		realDamage -= playerDefence;
		realDamage = Mathf.Max(0, realDamage);

		return realDamage;
	}

    public void StartAttackChain() {
        // Returns early when already in a chain, so the listener only fires on a real change.
        // BreakAttackChain does the same in reverse.
        if(State.inAttackChain) {
            return;
        }
		Debug.Log("连锁开始");
        var tempState = _state;
        tempState.inAttackChain = true;
        State = tempState;
    }

    public void BreakAttackChain() {
        if(!State.inAttackChain) {
            return;
        }
		Debug.Log("连锁结束");
        var tempState = State;
        tempState.inAttackChain = false;
        State = tempState;
    }

	/// <summary>
	/// 获取暴虐增伤值
	/// </summary>
	/// <returns>The attack damageenhance.</returns>
	/// <param name="cardProperties">Card properties.</param>
	public int GetAttackDamageenhance(PlayerCardProperties cardProperties) {
		// Only cards with a positive per-atrocity value scale, e.g. atrocity 3 at 2 per point adds
		// 6.
		if(cardProperties.damageEnhancePerAtrocity > 0) {
			return State.atrocity * cardProperties.damageEnhancePerAtrocity;
		}
		return 0;
	}

    // 恢复行动值
    public void RecoveAction(int value) {
        var tempState = State;
        tempState.action += value;
        // Clamped to 0..actionTotal, so a negative value lowers action without going below zero.
        // RecoveHidden and RecoveAtrocity follow the same pattern against their own totals.
        tempState.action = Mathf.Min(tempState.actionTotal, tempState.action);
        tempState.action = Mathf.Max(0, tempState.action);
        State = tempState;
    }
    // 恢复隐匿值
    public void RecoveHidden(int value) {
        var tempState = State;
        tempState.hidden += value;
        tempState.hidden = Mathf.Min(tempState.hiddenTotal, tempState.hidden);
        tempState.hidden = Mathf.Max(0, tempState.hidden);
        State = tempState;
    }
    // 恢复暴虐值
    public void RecoveAtrocity(int value) {
        var tempState = State;
        tempState.atrocity += value;
        tempState.atrocity = Mathf.Min(tempState.atrocityTotal, tempState.atrocity);
        tempState.atrocity = Mathf.Max(0, tempState.atrocity);
        State = tempState;
    }
    // 受到怪物反伤
    public void TakeMonserThorns(int value) {
        // Thorns skip the defence calculation and go straight to life, unlike TakeDamage.
        ReduceLifeDirectly(value);
    }


    /// <summary>
    /// Invoked by RefreshBuffs and by Revive. Revive calls it directly, so it has to be set before
    /// a revive.
    /// </summary>
    private Action udpateUIAction;
    public void SetUpdateUIAction(Action updateUIAction) {
        udpateUIAction = updateUIAction;
    }

    /// <summary>
    /// Needed by AddBuffToAllMonsters to reach the monsters currently on the battleground.
    /// </summary>
    private SceneBattle.MonsterCardAccessor monsterCardAccessor;
    public void SetMonsterCardAccessor(SceneBattle.MonsterCardAccessor monsterCardAccessor) {
        this.monsterCardAccessor = monsterCardAccessor;
    }

    public override void RefreshBuffs() {
        if(udpateUIAction != null) {
            udpateUIAction();
        }
    }
    public override void ReduceLifeDirectly(int value) {
        var tempState = State;
        // Life is clamped at zero, so a lethal hit of any size ends at exactly 0 and both checks
        // below run: OnLifeBecomeZero first, then isDead and the PlayerDead event.
        tempState.life -= value;
        if(tempState.life < 0) {
            tempState.life = 0;
        }
        State = tempState;
        if(State.life == 0) {
            OnLifeBecomeZero();
        }
        if(State.life <= 0) {
            _state.isDead = true;
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.PlayerDead.ToString());
        }
    }
    public override void RecoveLife(int value) {
        var tempState = State;
        // Clamped to 0..lifeTotal, e.g. life 7, value 5 and total 10 give 10.
        tempState.life += value;
        if(tempState.life >= tempState.lifeTotal) {
            tempState.life = tempState.lifeTotal;
        }
        if(tempState.life < 0) {
            tempState.life = 0;
        }
        Debug.Log("玩家恢复生命 current=" + tempState.life + " total=" + tempState.lifeTotal);
        State = tempState;
    }
    // 攻击增幅
    public override void EnhanceAttackDamage(int enhanceValue, bool reverse=false) {
        var tempState = State;
        if(!reverse) {
            tempState.damageEnhanceValue += enhanceValue;
        } else {
            tempState.damageEnhanceValue -= enhanceValue;
        }
        State = tempState;
    }
    // 破甲增幅
    public override void EnhanceCripplingBlows(int enhanceValue, bool reverse=false) {
        var tempState = State;
        if(!reverse) {
            tempState.cripplingBlowsEnhanceValue += enhanceValue;
        } else {
            tempState.cripplingBlowsEnhanceValue -= enhanceValue;
        }
        State = tempState;
    }
    // 降低行动值恢复
    public override void SetStateToActionRecoverDown(int actionRecoverDecrease, bool reverse=false) {
        var tempState = State;
        if(!reverse) {
            tempState.actionRecoverDecrease += actionRecoverDecrease;
        } else {
            tempState.actionRecoverDecrease -= actionRecoverDecrease;
        }
        State = tempState;
    }
    // 提高行动值恢复
    public override void SetStateToActionRecoverUp(int actionRecoverIncrease, bool reverse=false) {
        var tempState = State;
        if(!reverse) {
            tempState.actionRecoverIncrease += actionRecoverIncrease;
        } else {
            tempState.actionRecoverIncrease -= actionRecoverIncrease;
        }
        State = tempState;
    }
    // 使用攻击卡消耗减少
    public override void DecreaseCardUseActionConsume(int decreaseValue, bool reverse=false) {
        var tempState = State;
        if(!reverse) {
            tempState.cardUseActionConsumeDecrease += decreaseValue;
        } else {
            tempState.cardUseActionConsumeDecrease -= decreaseValue;
        }
        State = tempState;
    }
    /// <summary>
    /// Used in GetPlayerCardConsume for Attack-type cards only.
    /// </summary>
    public override void DecreaseAttackCardUseActionConsume(int decreaseValue, bool reverse = false) {
        var tempState = State;
        if(!reverse) {
            tempState.attackCardUseActionConsumeDecrease += decreaseValue;
        } else {
            tempState.attackCardUseActionConsumeDecrease -= decreaseValue;
        }
        State = tempState;
    }
    /// <summary>
    /// Used in GetPlayerCardConsume for Defence, Dodge and DamageTransfer cards.
    /// </summary>
    public override void DecreaseDefenceCardUseActionConsume(int decreaseValue, bool reverse = false) {
        var tempState = State;
        if(!reverse) {
            tempState.defenceCardUseActionConsumeDecrease += decreaseValue;
        } else {
            tempState.defenceCardUseActionConsumeDecrease -= decreaseValue;
        }
        State = tempState;
    }
    // 疑心状态下怪物受伤害增加
    public override void EnhanceAttackDamageOnTargetInDoubt(int enhanceValue, bool reverse=false) {
        var tempState = State;
        if(!reverse) {
            tempState.damageEnhanceOnTargetInDoubt += enhanceValue;
        } else {
            tempState.damageEnhanceOnTargetInDoubt -= enhanceValue;
        }
        State = tempState;
    }
    // 攻击卡疑心回合增加
    public override void IncreaseAttackCardDoubtRounds(int increaseValue, bool reverse=false) {
        var tempState = State;
        if(!reverse) {
            tempState.attackCardDoubtRounds += increaseValue;
        } else {
            tempState.attackCardDoubtRounds -= increaseValue;
        }
        State = tempState;
    }
    public override void Revive() {
        // Works once, because nothing changes when reviveHasUsed is already true. Otherwise life
        // and action refill and the equipment with that EquipID is removed, matching the filtering
        // InitWithCareer does when a revive was already spent.
        if(!State.reviveHasUsed) {
            // 复活
            var tempState = State;
            tempState.reviveHasUsed = true;
            tempState.life = tempState.lifeTotal;
            tempState.action = tempState.actionTotal;

            List<Equipment> newList = new List<Equipment>();
            // 处理道具
            foreach(var equipment in tempState.equipments) {
                if(equipment.Properties.EquipID != "FuHuaZY") {
                    // 消耗复活药水
                    newList.Add(equipment);
                }

            }
            tempState.equipments = newList;
            State = tempState;
            // 刷新UI
            udpateUIAction();
        }
    }

    public override void AddBuffToAllMonsters(Buff buff) {
        // Each monster gets its own one-element list, but the same Buff object is passed to all of
        // them.
        var monserCards = monsterCardAccessor.GetAllMonserCardsInBattleground();
        foreach(var monserCard in monserCards) {
            List<Buff> buffs = new List<Buff>();
            buffs.Add(buff);
            monserCard.AddBuffs(buffs);
        }
    }
}
