/*
 * Computes a card's effective cost, attack and armour break from the player's current state. Each
 * query picks the card's properties, switching to the double-hit set while the player is in an
 * attack chain, and then adds the player's buff values. The card can be passed with each call or
 * fixed in the constructor. The player-only constructor leaves it null, so calls on that instance
 * have to pass a card.
 */
using UnityEngine;

public class PlayerCardPropertiesModify {

	private Player player;
	private PlayerCard playerCard;

	public PlayerCardPropertiesModify(Player player) : this(player, null) {
		this.player = player;
	}

	public PlayerCardPropertiesModify(Player player, PlayerCard playerCard) {
		this.player = player;
		this.playerCard = playerCard;
	}

	public Player GetPlayer {
		get {
			return this.player;
		}
	}

	#region EXPOSE
	// 获取要使用的卡牌配置
	public PlayerCardProperties GetPlayerCardPropertiesToUse(PlayerCard playerCard = null) {
		if(playerCard == null) {
			playerCard = this.playerCard;
		}
		if(!player.State.inAttackChain) {
			return playerCard.Properties;
		}
		return playerCard.GetPlayerPropertiesInChain();
	}

	public bool IsPlayerInAttackChain() {
		return this.player.State.inAttackChain;
	}

	// 获取玩家卡牌消耗
	public PlayerCardConsume GetPlayerCardConsume(PlayerCard playerCard = null) {
		if(playerCard == null) {
			playerCard = this.playerCard;
		}
		var properties = GetPlayerCardPropertiesToUse(playerCard);
		var playerCardConsume = properties.consume;
		// Decreases apply only when positive and can stack. Cost 3 with a general decrease of 1
		// and an attack decrease of 1 on an Attack card gives 1, and the result is floored at 0.
		// Hidden and atrocity costs are not adjusted.
		if(player.State.cardUseActionConsumeDecrease > 0) {
			playerCardConsume.action -= player.State.cardUseActionConsumeDecrease;
		}
		if(player.State.attackCardUseActionConsumeDecrease > 0
			&& properties.type == PlayerCardType.Attack) {
			playerCardConsume.action -= player.State.attackCardUseActionConsumeDecrease;
		}
		if(player.State.defenceCardUseActionConsumeDecrease > 0) {
			if(properties.type == PlayerCardType.Defence || properties.type == PlayerCardType.Dodge || properties.type == PlayerCardType.DamageTransfer) {
				playerCardConsume.action -= player.State.defenceCardUseActionConsumeDecrease;
			}
		}
		playerCardConsume.action = Mathf.Max(0, playerCardConsume.action);
		return playerCardConsume;
	}

	public int GetAttack(PlayerCard playerCard=null) {
		if(playerCard == null) {
			playerCard = this.playerCard;
		}
		var properties = GetPlayerCardPropertiesToUse(playerCard);
		var attack = properties.attack;
		// Only Attack cards get enhancements, e.g. base 5, enhance 2 and atrocity 3 at 1 per point
		// give 10.
		if(properties.type == PlayerCardType.Attack) {
			attack = properties.attack + player.State.damageEnhanceValue + player.GetAttackDamageenhance(properties);
		}
		return attack;
	}

	public int GetCripplingBlows(PlayerCard playerCard=null) {
		if(playerCard == null) {
			playerCard = this.playerCard;
		}
		var properties = GetPlayerCardPropertiesToUse(playerCard);
		var cripplingBlows = properties.cripplingBlows;
		if(properties.type == PlayerCardType.Attack) {
			cripplingBlows = properties.cripplingBlows + player.State.cripplingBlowsEnhanceValue;
		}
		return cripplingBlows;
	}
	#endregion

}
