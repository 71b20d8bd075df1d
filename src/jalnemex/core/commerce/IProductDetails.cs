namespace jalnemex.core.commerce
{
    /// <summary>
    /// A store product's details as the billing controller reports them.
    /// </summary>
    public interface IProductDetails
    {
        string ProductId { get; }
        string Title { get; }
        string Description { get; }
        string Currency { get; }
        double PriceValue { get; }
        string PriceText { get; }
    }
}
