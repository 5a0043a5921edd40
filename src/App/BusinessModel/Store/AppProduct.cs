/*
 * Describes a store product by its title, store id, price, ownership flag and description, all set
 * only at initialization.
 */
namespace App.BusinessModel.Store;

public class AppProduct
{
    public string Title { get; init; } = null!;
    public string StoreId { get; init; } = null!;
    public bool IsInUserCollection { get; init; }
    public AppProductPrice Price { get; init; } = null!;
    public string Description { get; init; } = null!;
}
