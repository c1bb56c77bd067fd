/// <summary>
/// Costs of using a player card, split into action, hidden and atrocity amounts.
/// </summary>
public struct PlayerCardConsume{
    public int action;
    public int hidden;
    public int atrocity;

    public PlayerCardConsume(int action, int hidden, int atrocity){
        this.action = action;
        this.hidden = hidden;
        this.atrocity = atrocity;
    }
}
