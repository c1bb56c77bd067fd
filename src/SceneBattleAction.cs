/*
 * Drives the battle scene's card visuals. When it is constructed it collects anchor RectTransforms
 * from the scene: monster slots, the hand-card start, feature and drop points, and one slot layout
 * for each hand size from 1 to 5. Spawned card controllers are stored by the model card's
 * InstanceId in two dictionaries. Battle logic passes model cards or ids, and each method looks up
 * the controller and forwards the animation call. Most methods return a duration in seconds for
 * the caller to wait. A controller must be registered by one of the Show*New* methods before any
 * other method names its id, because lookups use the dictionary indexer and throw on an unknown
 * key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SceneBattleAction:MonoBehaviour {

	

	private CardSpawnManager cardSpawnManager;
	/// <summary>
	/// Monster slot anchors, taken from the children of the tagged object in hierarchy order; every
	/// monster controller receives this whole list in Init.
	/// </summary>
	private List<RectTransform> monsterCardPositons;
	private RectTransform handCardStartPosition;
	private RectTransform handCardFeaturePosition;
	private RectTransform handCardDropPosition;
	/// <summary>
	/// Maps a hand size (1 to 5) to the slot anchors under "points_N", so a slot is read by card
	/// count first and then by position in the hand.
	/// </summary>
	private Dictionary<int,List<RectTransform>> handCardsPositions;
	private PlayerController playerController;
	private Dictionary<int,MonsterCardController> monsterCardControllersDict;
	/// <summary>
	/// Created anew by ShowNewHandCardsInStartPos, which drops every earlier hand controller from
	/// lookup; ShowNewHandCard adds to or overwrites entries.
	/// </summary>
	private Dictionary<int,PlayerCardController> playerCardControllersDict;

	public SceneBattleAction() {
		cardSpawnManager = new CardSpawnManager();
		monsterCardControllersDict = new Dictionary<int,MonsterCardController>();
		//add monster position
		monsterCardPositons = new List<RectTransform>();
		// The tagged objects must already exist in the scene when this instance is created,
		// otherwise reading .transform on the null result throws.
		var monserCardPosTransforms = GameObject.FindGameObjectWithTag(Tags.MONSTER_CARDS_POS).transform;
		foreach(Transform t in monserCardPosTransforms) {
			monsterCardPositons.Add(t.GetComponent<RectTransform>());
		}
		//add hand card position
		handCardsPositions = new Dictionary<int,List<RectTransform>>();
		var handCardPosRoot = GameObject.FindGameObjectWithTag(Tags.HAND_CARDS_POS).transform; 
		// The first two children are the start and feature points; the drop point is found by name
		// instead, so it can sit anywhere among the children.
		handCardStartPosition = handCardPosRoot.GetChild(0).GetComponent<RectTransform>();
		handCardFeaturePosition = handCardPosRoot.GetChild(1).GetComponent<RectTransform>();
		handCardDropPosition = handCardPosRoot.Find("Point_drop").GetComponent<RectTransform>();
		// Requires children named points_1 to points_5; if one is missing, Find returns null and
		// the foreach over it throws.
		for(var i = 1; i <= 5; i ++) {
			List<RectTransform> positions = new List<RectTransform>();
			var cardsGropRoot = handCardPosRoot.Find("points_" + i);
			foreach(Transform t in cardsGropRoot) {
				positions.Add(t.GetComponent<RectTransform>());
			}
			handCardsPositions.Add(i, positions);
		}
	}
	
	/// <summary>
	/// Returns 0 for an empty list and 0.1 s otherwise; a duplicate InstanceId makes Dictionary.Add
	/// throw.
	/// </summary>
	public float ShowNewMonsterCardsInStartPos(List<NewMonsterCard> cards) {
		if(cards.Count == 0) {
			return 0;
		}
		foreach(NewMonsterCard card in cards) {
			MonsterCardController controller = cardSpawnManager.SpawnAndGetComponent<MonsterCardController>("MonsterCard");
			monsterCardControllersDict.Add(card.InstanceId, controller);
			controller.Init(card, monsterCardPositons);
		}
		//得重身遍历一遍，因为Init方法会替x和y，还会替换奖励
		foreach(NewMonsterCard card in cards) {
			var controller = monsterCardControllersDict[card.InstanceId];
			controller.MoveToStartPosition();
		}

		return 0.1f;
	}

	/// <summary>
	/// Staggers the cards by 0.2 s. With three cards the delays are 0, 0.2 and 0.4, and each
	/// animation lasts 0.8 s. The returned wait comes from AnimationUtil for the card count, not
	/// from this loop.
	/// </summary>
	public float ShowMonsterEnterBattleground(List<NewMonsterCard> cards) {
		var duration = 0.8f;
		float interval = 0.2f;
		float delay = 0;
		foreach(NewMonsterCard card in cards) {
			var controller = monsterCardControllersDict[card.InstanceId];
			controller.ShowCard(duration, delay);
			delay += interval;
		}
		return AnimationUtil.GetMonsterCardEnterBattlegroudDuration(cards.Count);
	}
	
	public PlayerController InitPlayer(Player player) {
		//创建一个GameObject并添加PlayerController
		GameObject gameObject = GameObject.Find("PlayerController");
		if(gameObject == null) {
			gameObject = new GameObject("PlayerController");
			gameObject.AddComponent<PlayerController>();
		}
		playerController = gameObject.GetComponent<PlayerController>();
		playerController.Init(player);
		return playerController;
	}

	public float ShowNewHandCardsInStartPos(List<PlayerCard> cards) {

		playerCardControllersDict = new Dictionary<int, PlayerCardController>();
		//create playerCards
		foreach(PlayerCard card in cards) {
			PlayerCardController controller = cardSpawnManager.SpawnAndGetComponent<PlayerCardController>("PlayerCard");
			playerCardControllersDict.Add(card.InstanceId, controller);
			controller.Init(card);
		}
		// Sort indexes follow list order, 0 to n-1; they are stored on each controller and later
		// read back as SortInHand.
		int sortInHandIndex = 0;
		foreach(PlayerCard card in cards) {
			var controller = playerCardControllersDict[card.InstanceId];
			controller.MoveToStartPosition(handCardStartPosition, handCardFeaturePosition, sortInHandIndex);
			sortInHandIndex++;
		}
		return 0.2f;
	}

	/// <summary>
	/// Refreshes each controller from its current model card and returns 0.
	/// </summary>
	public float UpdateShowAllHandCards(List<PlayerCard> cards) {
		foreach(PlayerCard card in cards) {
			var controller = playerCardControllersDict[card.InstanceId];
			controller.UpdateShow(card);
		}
		return 0;
	}

	/// <summary>
	/// The slot comes from the card's stored SortInHand, not its list position. With 3 cards, delay
	/// ends at 0.6 and the result is 0.5 + 0.6 - 0.2 = 0.9, which is the last card's start (0.4)
	/// plus its duration (0.5).
	/// </summary>
	public float MoveHandCardsToRightPos(List<PlayerCard> cards) {
		var duration = 0.5f;
		var interval = 0.2f;
		var delay = 0.0f;
		foreach(PlayerCard card in cards) {
			var controller = playerCardControllersDict[card.InstanceId];
			RectTransform distTransform = GetDistTransformOfHandCards(cards.Count, controller.SortInHand);
			controller.ShowCard(distTransform, duration, delay);
			delay+= interval;
		}
		return duration + delay - interval;
	}

	/// <summary>
	/// Re-slots cards by their current list position, so after a card leaves, the remaining ones
	/// close the gap. All cards move together, so the total wait is a single 0.5 s duration.
	/// </summary>
	public float AdjustHandCardsPosition(List<PlayerCard> cards) {
		var duration = 0.5f;
		int index = 0;
		foreach(PlayerCard card in cards) {
			var controller = playerCardControllersDict[card.InstanceId];
			RectTransform distTransform = GetDistTransformOfHandCards(cards.Count, index);
			controller.MoveCardTo(distTransform, duration, index);
			index++;
		}
		return duration;
	}

	/// <summary>
	/// Both drop methods send the card toward the drop point and return the controller's own
	/// duration.
	/// </summary>
	public float AnimDropHandCard(PlayerCard card) {
		var controller = playerCardControllersDict[card.InstanceId];
		return controller.AnimDropCard(handCardDropPosition);
	}

	public float DoAnimDropHandCard(PlayerCard card) {
		var controller = playerCardControllersDict[card.InstanceId];
		return controller.DoAnimDropCard(handCardDropPosition);
	}

	//初始化的时候创建的卡牌是第一种，在exchange或者auto的情况下需要通过到牌库抽一张卡牌放到相应的页面上
	public float ShowNewHandCard(PlayerCard card, int sorInHand) {
		PlayerCardController controller = cardSpawnManager.SpawnAndGetComponent<PlayerCardController>("PlayerCard");
		controller.Init(card);
		// Indexer assignment replaces any controller already stored for this id instead of
		// throwing as Add would.
		playerCardControllersDict[card.InstanceId] = controller;
		controller.MoveToStartPosition(handCardStartPosition, handCardFeaturePosition, sorInHand);
		return 0.05f;
	}

	public void DiscardHandCardsForRedraw(List<PlayerCard> cards) {
		// Every controller is resolved before any is discarded, so an unknown id throws before any
		// card has changed.
		List<PlayerCardController> controllers = new List<PlayerCardController>();
		foreach (PlayerCard card in cards) {
			var controller = playerCardControllersDict[card.InstanceId];
			controllers.Add(controller);
		}
		foreach(var controller in controllers) {
			controller.CardBeDicardDirectly();
		}
	}

	//支持一次性的对多个怪物进行攻击处理
	//返回受攻击怪物中最大消失时间
	//返回受攻击怪物的反击缩优值
	public MonsterBeAttackPayload MonsterBeAttated(PlayerCardUsePayload attackPayload, List<NewMonsterCard> monstercards) {
		var monsterBeAttackPayload = new MonsterBeAttackPayload();
		foreach(NewMonsterCard card in monstercards) {
			MonsterCardController monsterController = monsterCardControllersDict[card.InstanceId];
			MonsterBeAttackPayload attackReturn = monsterController.TakeAttacked(attackPayload);
			// Monsters react at the same time, so the wait is the longest animation while thorns
			// add up. For example, durations 0.5 and 0.8 with thorns 2 and 3 give 0.8 and 5.
			monsterBeAttackPayload.animDuratin = Mathf.Max(monsterBeAttackPayload.animDuratin, attackReturn.animDuratin);
			monsterBeAttackPayload.thorns += attackReturn.thorns;

		}
		return monsterBeAttackPayload;
	}

	/// <summary>
	/// Resolves every id before applying damage, so an unknown id throws before any monster is hit.
	/// Returns the longest reaction time, or 0 for an empty list.
	/// </summary>
	public float MonsterTakeDamageDirectly(int damageValue, List<int> monsterCardIds) {
		float timer = 0;
		var monsterControllers = new List<MonsterCardController>();
		foreach(int instanceId in monsterCardIds) {
			monsterControllers.Add(monsterCardControllersDict[instanceId]);
		}
		foreach(MonsterCardController monsterController in monsterControllers) {
			float attackDuration = monsterController.TakeDamageDirectly(damageValue);
			timer = Mathf.Max(timer, attackDuration);
		}
		return timer;
	}

	/// <summary>
	/// Converts the cards to their ids and delegates to the id-based overload.
	/// </summary>
	public float MonsterBeDefenceAttacked(PlayerCardUsePayload attackPayload, List<NewMonsterCard> monsterCards) {
		var monsterCardIds = new List<int>();
		foreach(NewMonsterCard card in monsterCards) {
			monsterCardIds.Add(card.InstanceId);
		}
		return MonsterBeDefenceAttacked(attackPayload, monsterCardIds);
	}

	public float MonsterBeDefenceAttacked(PlayerCardUsePayload attackPayload, List<int> monsterCardIds) {
		float timer = 0;
		var monsterControllers = new List<MonsterCardController>();
		foreach(int instanceId in monsterCardIds) {
			monsterControllers.Add(monsterCardControllersDict[instanceId]);
		}
		foreach(MonsterCardController monsterController in monsterControllers) {
			float attackDuration = monsterController.TakeDefenceAttack(attackPayload);
			timer = Mathf.Max(timer, attackDuration);
		}
		return timer;
	}

	//检查怪物剩余health，需要消失的就消失
	public float CheckMonsterAlive(List<NewMonsterCard> monsterCards) {
		var monsterDestroyed = false;
		var timer = 0.3f;
		var monsterControllers = new List<MonsterCardController>();
		foreach(NewMonsterCard card in monsterCards) {
			var controller = monsterCardControllersDict[card.InstanceId];
			monsterControllers.Add(controller);
		}
		foreach(MonsterCardController monsterController in monsterControllers) {
			// Each dead monster gets the same 0.3 s destroy timer, so one shared wait covers them
			// all.
			if(!monsterController.CheckIsAlived()) {
				monsterDestroyed = true;
				monsterController.DestroySelf(timer);
			}
		}
		return monsterDestroyed ? timer : 0; //如果没有卡牌怪死就没有timer
	}

	//目前只有短刀中毒会触发，播放了反击动画，直接采用这个方法把怪物秒杀
	public float DestoryMonsterDirectly(NewMonsterCard monsterCard) {
		// Always returns the fixed 0.3 s destroy time.
		var timer = 0.3f;
		var monsterController = monsterCardControllersDict[monsterCard.InstanceId];
		monsterController.DestorySelfDirectly(timer);
		return timer;
	}

	/// <summary>
	/// Waits one second and then destroys the monster; it only takes effect when run as a
	/// coroutine, for example through StartCoroutine.
	/// </summary>
	private IEnumerator DestroyMonster(MonsterCardController monsterCardController, float timer) {
		yield return new WaitForSeconds(1);

		monsterCardController.DestorySelfDirectly(timer);
	}

	public void PlayerCardBeUsed(PlayerCard playerCard) {
		var controller = playerCardControllersDict[playerCard.InstanceId];
		controller.CardBeUsed();
	}

	public void PlayerCardBeDiscard(PlayerCard playerCard) {
		var controller = playerCardControllersDict[playerCard.InstanceId];
		controller.CardBeDicardDirectly();
	}

	public void MonsterCardOnInBattleground(List<NewMonsterCard> monsterCards) {
		foreach(NewMonsterCard monsterCard in monsterCards) {
			var controller = monsterCardControllersDict[monsterCard.InstanceId];
			controller.OnEnterBattleground();
		}
	}

	public float MonsterCardFeatureEffect(NewMonsterCard monsterCard) {
		var controller = monsterCardControllersDict[monsterCard.InstanceId];
		return controller.FeatureEffect();
	}

	/// <summary>
	/// Passes the double-hit flag to the controller and returns its attack duration.
	/// </summary>
	public float MonsterCardAttack(NewMonsterCard monsterCard, bool isDoubleHit) {
		var controller = monsterCardControllersDict[monsterCard.InstanceId];
		return controller.AttackForward(isDoubleHit);
	}

	public float MonsterCardAttackStandBy(NewMonsterCard monsterCard) {
		var controller = monsterCardControllersDict[monsterCard.InstanceId];
		return controller.AttackStandBy();
	}

	/// <summary>
	/// Returns the controller's payload unchanged; skipAttack and the special-attack payload are
	/// interpreted by the controller.
	/// </summary>
	public MonsterAttackPayload MonsterCardAttackBack(NewMonsterCard monsterCard, MonsterSpecialAttackPayload specialAttackPayload, bool skipAttack) {
		var controller = monsterCardControllersDict[monsterCard.InstanceId];
		return controller.AttackBack(specialAttackPayload, skipAttack);
	}

	public void MonsterCardsRoundSettle(List<NewMonsterCard> monsterCards) {
		foreach(NewMonsterCard monsterCard in monsterCards) {
			var controller = monsterCardControllersDict[monsterCard.InstanceId];
			controller.AfterRoundSettle();
		}
	}

	public void AddBuffsToMonster(List<Buff> buffs, List<int> monsterCardIds) {
		// A null or empty id list does nothing; otherwise the same buff list is handed to each
		// listed monster.
		if(monsterCardIds != null && monsterCardIds.Count > 0) {
			foreach(int monsterCardId in monsterCardIds) {
				MonsterCardController monsterCardController = monsterCardControllersDict[monsterCardId];
				monsterCardController.AddBuffs(buffs);
			}

		} 
	}

	public void AfterMonsterBeAttacked(PlayerCardUsePayload playerAttackPayload, List<int> monsterCardIds) {
		// A null or empty id list does nothing; each listed monster receives the same attack
		// payload.
		if(monsterCardIds != null && monsterCardIds.Count > 0) {
			foreach(int monsterCardId in monsterCardIds) {
				var monsterCardController = monsterCardControllersDict[monsterCardId];
				monsterCardController.AfterBeAttacked(playerAttackPayload);
			}
		}

	}
	

	/// <summary>
	/// Example: total 3 and sortInHand 2 give the third anchor under points_3. A total above 5 logs
	/// an error and returns null; a total below 1 or an index past the layout throws.
	/// </summary>
	private RectTransform GetDistTransformOfHandCards(int total, int sortInHand) {
		if(total > 5) {
			Debug.LogError("Total can't be greater than 5");
			return null;
		}
		return handCardsPositions[total][sortInHand];
	}
	
}
