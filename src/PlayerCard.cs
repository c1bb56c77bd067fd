/*
 * Represents one card in the player's deck, built from asset data. Each card keeps a default and a
 * double-hit property set and exposes the set in use. InitGroup numbers cards from 1 in list
 * order, so repeated card ids still get distinct instance ids, and the modifier decides whether
 * the default or the double-hit set applies.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerCard {

	public readonly int InstanceId;
    public PlayerCard(int instanceId) {
        this.InstanceId = instanceId;
    }

	// 默认数据
    public PlayerCardProperties DefaultProperties { get; private set; }
    // 双击时数据
    public PlayerCardProperties DoubeHitProperties { get; private set; }
    // 修改后卡牌数据
    public PlayerCardProperties Properties { get; private set; }
    public PlayerCardPropertiesModify playerCardPropertiesModify { get; private set; }
    public void Reset() {
        Properties = DefaultProperties;
    }
		
    // 以 id 初始化玩家卡牌
    public void InitWithId(int id, GameState.GameAssetsAccessor gameAssetsAccessor) {
        // The asset lookup has to return at least two entries: index 0 is the default set and
        // index 1 the set used during an attack chain. A null result throws.
        var propertiesList = gameAssetsAccessor.Value.GetPlayerCardProperties(id);
        if(propertiesList == null) {
            throw new Exception("Coundn't find properties of card with id " + id);
        }
        // 默认属性
        DefaultProperties = propertiesList[0];
        // 双击属性
        DoubeHitProperties = propertiesList[1];

        // 使用的属性
        Properties = DefaultProperties;
    }
	static public List<PlayerCard> InitGroup(List<int> cardIds, GameState.GameAssetsAccessor gameAssetsAccessor) {
		List<PlayerCard> cards = new List<PlayerCard>();
        int instanceId = 1;
		foreach(var cardId in cardIds) {
            var card = new PlayerCard(instanceId);
			card.InitWithId(cardId, gameAssetsAccessor);
			cards.Add(card);
            instanceId++;
		}
		return cards;
	}

	public void SetPlayerCardPropertiesModify(PlayerCardPropertiesModify playerCardPropertiesModify) {
		this.playerCardPropertiesModify = playerCardPropertiesModify;
	}

	public PlayerCardProperties GetPlayerPropertiesInChain() {
		return this.DoubeHitProperties;
	}

}
