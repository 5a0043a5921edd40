/*
 * Holds a product's display prices as ready-formatted strings, plus a sale flag.
 */
namespace App.BusinessModel.Store;

public class AppProductPrice
{
    public string FormattedPrice { get; init; } = null!;
    public string FormattedBasePrice { get; init; } = null!;
    public bool IsOnSale { get; init; }
}
