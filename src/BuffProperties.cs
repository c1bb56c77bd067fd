/// <summary>
/// Pairs a buff type with the number of rounds it lasts.
/// </summary>
public struct BuffProperties
{
    public BuffType type;
    public int lastRounds;

    public BuffProperties(BuffType type, int lastRounds){
        this.type = type;
        this.lastRounds = lastRounds;
    }
}
