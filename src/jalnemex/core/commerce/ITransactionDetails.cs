namespace jalnemex.core.commerce
{
    /// <summary>
    /// A store purchase as the billing controller reports it.
    /// </summary>
    public interface ITransactionDetails
    {
        bool IsTrasactionValid { get; }
    }
}
