/*
 * A named group of card ids with a kind id. A career's card deck lists these groups, and
 * GameAssets finds them by id to get their cards.
 */
using System.Collections.Generic;

public struct CardGroup{
    public int id;
    public string name;
    public int kindID;
    public List<int> cards;

    public CardGroup(int id, string name, int kindID, List<int> cards){
        this.id = id;
        this.name = name;
        this.kindID = kindID;
        this.cards = cards;
    }

    /// <summary>
    /// The card ids print with a space between each.
    /// </summary>
    public override string ToString() {
        return "id: " + id + " name: " + name + " cards: " + InspectUtil.InspectList(cards);
    }
}
