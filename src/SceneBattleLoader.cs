/*
 * Builds a battle's starting state from saved game properties and the static asset tables. It
 * loads the player deck from the selected career's card groups, builds the player with equipment
 * and attribute rewards, picks monster waves from randomly chosen sub-battles, and sets the reward
 * and the first round. The deck is loaded before the player because LoadPlayer scans it.
 * CreateMonsterCard depends on LoadCurrentBattle having run, because that call sets the id counter
 * to 100. As a result, monsters created later get ids from 101 upward, while the initial waves are
 * numbered from 1.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameState;

public class SceneBattleLoader {
	private GameAssetsAccessor gameAssetsAccessor;
	private GamePropertiesAccessor gamePropertiesAccessor;


	/// <summary>
	/// Counter for monsters created after loading; it is set to 100 in LoadCurrentBattle and
	/// incremented before each use.
	/// </summary>
	private int newMonsterCardInstanceId;

	public SceneBattleLoader(GameAssetsAccessor gameAssetsAccessor, GamePropertiesAccessor gamePropertiesAccessor) {
		this.gameAssetsAccessor = gameAssetsAccessor;
		this.gamePropertiesAccessor = gamePropertiesAccessor;
	}

	public BattleStartState LoadCurrentBattle() {

		BattleStartState startState = new BattleStartState();
		startState.playerCards = LoadPlayerCards();
		startState.player = LoadPlayer(startState.playerCards.deck);
		startState.monsterCards = LoadMonsterCardsWithSubIndex();
		startState.battleReward = GetCurrentBattleReward();
		startState.round = LoadBattleRond();
		newMonsterCardInstanceId = 100;
		//给手牌中的卡牌runtime赋值，方便求值
		foreach(PlayerCard card in startState.playerCards.deck) {
			// Each deck card gets a modifier built from the finished player and that card, so this
			// loop must follow LoadPlayer.
			card.SetPlayerCardPropertiesModify(new PlayerCardPropertiesModify(startState.player, card));
		}

		return startState;

	}

	public NewMonsterCard CreateMonsterCard(MonsterBattleProperties config) {
		// Pre-increment, so the first call after LoadCurrentBattle produces id 101.
		newMonsterCardInstanceId ++;
		NewMonsterCard monsterCard = new NewMonsterCard(newMonsterCardInstanceId);
		monsterCard.InitWithId(config, gameAssetsAccessor);
		return monsterCard;
	}

	public List<NewMonsterCard> CreateMonsterCards(List<MonsterBattleProperties> configs) {
		var cards = new List<NewMonsterCard>();

		foreach(MonsterBattleProperties config in configs) {
			cards.Add(CreateMonsterCard(config));
		}
		return cards;
	}
		
	private Player LoadPlayer(List<PlayerCard> cardsInDeck) {
		Player player = new Player();

		var selectedCareerId = gamePropertiesAccessor.Value.GetSelectedCareerId();
		var careerDeck = gamePropertiesAccessor.Value.GetCareerDeck(selectedCareerId);
		var careerState = gamePropertiesAccessor.Value.GetCareerState(selectedCareerId);
		var containHidden = false;
		// Sets a flag as soon as one deck card has a positive hidden cost; the loop stops at the
		// first match.
		foreach(PlayerCard card in cardsInDeck) {
			var cardProperties = card.Properties;
			if(cardProperties.consume.hidden > 0) {
				containHidden = true;
				break;
			}
		}

		//是否已经含有 残忍 效果的卡牌
		var containAtrocity = false;
		foreach(PlayerCard card in cardsInDeck) {
			var cardProperties = card.Properties;
			if(cardProperties.consume.atrocity > 0) {
				containAtrocity = true;
				break;
			}
		}


		var equipmentIds = new List<int>();
		// A slot value of 0 or less means the slot is empty. Filled slots are added in the order
		// decoration, armor, goods.
		if(careerDeck.decoration > 0) {
			equipmentIds.Add(careerDeck.decoration);
		}
		if(careerDeck.armor > 0) {
			equipmentIds.Add(careerDeck.armor);
		}
		if(careerDeck.goods > 0) {
			equipmentIds.Add(careerDeck.goods);
		}
		var equipments = Equipment.InitGroup(equipmentIds, gameAssetsAccessor);
		var careerGameProgress = gamePropertiesAccessor.Value.GetCareerGameProgress(selectedCareerId);
		var attributeIds = careerGameProgress.ownedAttributeRewards;
		var attributes = new List<AttributeRewardProperties>();
		// Each owned attribute-reward id is looked up in the asset table, keeping the saved order.
		foreach(int attributeId in attributeIds) {
			attributes.Add(gameAssetsAccessor.Value.GetAttributeRewardProperties(attributeId));
		}
		player.InitWithCareer(selectedCareerId, careerState, equipments, attributes, containHidden, containAtrocity, gameAssetsAccessor, gamePropertiesAccessor);
		return player;
	}

	private BattleRewardProperties GetCurrentBattleReward() {
		var selector = gamePropertiesAccessor.Value.GetSelectedBattle();
		var battleRewardProperties =  gameAssetsAccessor.Value.GetBattleReward(selector.battleId, selector.subBattleIndex);
		return battleRewardProperties;
	}
	
	private PlayerCardsHolder LoadPlayerCards() {
		PlayerCardsHolder playerCards;
		playerCards = new PlayerCardsHolder();

		var selectedCareerId = gamePropertiesAccessor.Value.GetSelectedCareerId();
		var careerDeck = gamePropertiesAccessor.Value.GetCareerDeck(selectedCareerId);
		var cardIds = new List<int>();
		var cardGroupIds = new List<int>();
		// Group id 0 means no group. Cards are appended in the order base, gift, primary-hand,
		// secondary-hand, and the hand starts empty.
		if(careerDeck.baseGroup != 0) {
			cardGroupIds.Add(careerDeck.baseGroup);
		}
		if(careerDeck.giftGroup != 0) {
			cardGroupIds.Add(careerDeck.giftGroup);
		}
		if(careerDeck.primaryHandGroup != 0) {
			cardGroupIds.Add(careerDeck.primaryHandGroup);
		}
		if(careerDeck.secondaryHandGroup != 0) {
			cardGroupIds.Add(careerDeck.secondaryHandGroup);
		}
		foreach (var cardGroupId in cardGroupIds) {
			cardIds.AddRange(gameAssetsAccessor.Value.GetPlayerCardsByGroupId(selectedCareerId, cardGroupId));
		}
		//根据cardIds创建所有的卡牌
		playerCards.deck = PlayerCard.InitGroup(cardIds, gameAssetsAccessor);

		playerCards.hand = new List<PlayerCard>();
		return playerCards;
	}

	private MonsterCardsHolder LoadMonsterCardsWithSubIndex() {
		MonsterCardsHolder monsterCards;
		monsterCards = new MonsterCardsHolder();
		var selector = gamePropertiesAccessor.Value.GetSelectedBattle();
		//获取某个subbattleid下的所有的subBattle
		var subBattlePros = gameAssetsAccessor.Value.GetSubBattleProperties(selector.battleId, selector.subBattleIndex);
		// The wave count comes from the first entry's battleSort, so an empty result throws at
		// subBattlePros[0].
		var selectedSubBattlePros = RandomUtil.RandomRange(subBattlePros, GetSubBattleCount(subBattlePros[0].battleSort));

		var monsterConfigs = new List<List<MonsterBattleProperties>>(); //按照批次进行排列
		monsterCards.allEnemies = new List<List<NewMonsterCard>>(); //按照批次进行排列
		foreach(var subBattleProperties in selectedSubBattlePros) {
			monsterConfigs.Add(subBattleProperties.monsterConfig);
		}

		// Each wave's starting id moves forward by the previous wave's size; for example, waves of
		// 3 and 2 monsters start at 1 and 4.
		var initInstanceId = 1;
		foreach(var configs in monsterConfigs) {
			monsterCards.allEnemies.Add(NewMonsterCard.InitGroup(configs, gameAssetsAccessor, initInstanceId));
			initInstanceId += configs.Count;
		}

		//将第一批等待出场的怪物赋值给battleground
		monsterCards.battleground = monsterCards.allEnemies[0];

		return monsterCards;
	}


	/// <summary>
	/// Random.value lies between 0 and 1. A normal group gives 2 waves when the roll exceeds 0.4
	/// (about 60%), and guard and camp give 3 when it exceeds 0.5. Boss is fixed at 2; tutorial,
	/// story and unknown sorts give 1.
	/// </summary>
	private int GetSubBattleCount(int subBattleSort) {
		switch(subBattleSort) {
		case (int)GameRules.BATTLE_GROUP_TUTRIAL: return 1;
		case (int)GameRules.BATTLE_GROUP_NORMAL: 
			var chance = UnityEngine.Random.value;
			return chance > 0.4f ? 2 : 1; 
		case (int)GameRules.BATTLE_GROUP_GUARD: 
			var chance1 = UnityEngine.Random.value;
			return chance1 > 0.5f ? 3 : 2; 
		case (int)GameRules.BATTLE_GROUP_CAMP: 
			var chance2 = UnityEngine.Random.value;
			return chance2 > 0.5f ? 3 : 2; 
		case (int)GameRules.BATTLE_GROUP_BOSS: return 2;
		case (int)GameRules.BATTLE_GROUP_STORY: return 1;
		default: return 1;
		}
	}

	/// <summary>
	/// Starts at sub-battle 1, round 1, with a hand size of 5 and no monster acting; every other
	/// field keeps its default value.
	/// </summary>
	private BattleRound LoadBattleRond() {
		return new BattleRound(){
			currentSubBattleIndex = 1,
			round = 1,
			handCardsCount = 5,
			monserPositionInAction = MonsterPosition.None,
		};
	}
}

/// <summary>
/// Bundle returned by LoadCurrentBattle, holding every piece needed to start a battle.
/// </summary>
public class BattleStartState {
	public Player player;
	public PlayerCardsHolder playerCards;
	public MonsterCardsHolder monsterCards;
	public BattleRewardProperties battleReward;
	public BattleRound round;

}

/// <summary>
/// A value type, so assigning or passing it makes a copy; changes must be stored back where the
/// round is kept.
/// </summary>
public struct BattleRound {

	public int currentSubBattleIndex;
	public int round;
	public SceneBattle.BattleStage battleStage;
	public int cardUsedInRround;	//回合所用卡牌数根回合行动相关，在卡牌被drop时，重置
	public int cardUsedTotal;	//重新开始battle时，重置
	public int redrawHandCardsCount; //player可以有几次redraw手牌机会，一次全部，一次部分
	public int handCardsCount;
	public MonsterPosition monserPositionInAction;
	public bool monsterInFeatureEffect;
	public bool monsterInDoubleHitAttack;
	public bool monsterInSpecialAttack;

	/// <summary>
	/// Copies every field and only increments round; the caller must keep the returned value.
	/// </summary>
	public BattleRound NextRound() {
		BattleRound nextRound = this;
		nextRound.round = this.round + 1;
		return nextRound;
	}

	/// <summary>
	/// True only in round 1 before any card has been used in the battle.
	/// </summary>
	public bool IsDrawCardWillReDrawAll() {
		return cardUsedTotal == 0 && round == 1;
	}
}
