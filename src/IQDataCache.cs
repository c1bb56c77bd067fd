/// <summary>
/// Contract for a data cache with a save call and a loading call.
/// </summary>
public interface IQDataCache
{
    void Save();

    void Loading();
}
