/// <summary>
/// Holds the outcome of checking whether a card can be used: a ResultType plus an optional message,
/// with shared instances for OK and the three lack results. Equality, ==, != and GetHashCode
/// compare only result and ignore message, so new(ResultType.LackOfAction, "x") == LackOfAction is
/// true.
/// </summary>
public readonly struct CardUseCheckResult
{
    public static CardUseCheckResult OK = new(ResultType.OK);
    public static CardUseCheckResult LackOfAction = new(ResultType.LackOfAction);
    public static CardUseCheckResult LackOfHidden = new(ResultType.LackOfHidden);
    public static CardUseCheckResult LackOfAtrocity = new(ResultType.LackOfAtrocity);

    public CardUseCheckResult(ResultType result, string message = null)
    {
        this.result = result;
        this.message = message;
    }

    public readonly ResultType result;
    public readonly string message;

    #region  Equals和哈希值

    public static bool operator ==(CardUseCheckResult lhs, CardUseCheckResult rhs)
    {
        return lhs.result == rhs.result;
    }

    public static bool operator !=(CardUseCheckResult lhs, CardUseCheckResult rhs)
    {
        return lhs.result != rhs.result;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        return ((CardUseCheckResult) obj).result == this.result;
    }

    public override int GetHashCode()
    {
        return this.result.GetHashCode();
    }

    #endregion

    public enum ResultType
    {
        OK,
        LackOfAction,
        LackOfHidden,
        LackOfAtrocity,
    }
}
