using System.Collections.Generic;

/// <summary>
/// The implicit values are primaryHandGroup = 1, secondaryHandGroup = 2 and none = 3. There is no
/// member for baseGroup.
/// </summary>
public enum CardGroupDeck
{
    giftGroup = 0,
    primaryHandGroup,
    secondaryHandGroup,
	none,
}


/// <summary>
/// Defines the manifest of the unity serialized card deck.
/// Game Designers can customize the deck in the unity editor.
/// </summary>
public struct CardDeckProperties 
{
	/// <summary>
	/// Every list is null in a default-constructed struct. Copying the struct shares the same list
	/// instances.
	/// </summary>
	public List<CardGroup> baseGroup;
	public List<CardGroup> giftGroup;
	public List<CardGroup> primaryHandGroup;
	public List<CardGroup> secondaryHandGroup;

	public List<int> decoration;
	public List<int> armor;
	public List<int> goods;
}

public struct AllBattleRewards
{
	public List<AttributeRewardProperties> attributeRewards;
}

public struct AllBuffs
{
	public List<BuffProperties> buffs;
}

public struct AllCareers
{
	public List<CareerProperties> careers;
}

public struct AllEquipments
{
	public List<EquipmentProperties> equipments;
}

public struct AllMonsterCards
{
	public List<MonsterCardProperties> cards;
}

public struct AllNotifyMessages
{
	public List<NotifyMessageProperties> notifyMessages;
}

public struct AllPlayerCards
{
	/// <summary>
	/// Each entry is an array of cards, not a single card.
	/// </summary>
	public List<PlayerCardProperties[]> cards;
}
