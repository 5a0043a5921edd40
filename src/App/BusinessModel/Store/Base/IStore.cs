using System.Collections.ObjectModel;

namespace App.BusinessModel.Store.Base;

public enum PurchaseState
{
    Error,
    Purchased,
    AlreadyPurchased,
    NotPurchased
}

public interface IStore
{
    /// <summary>
    /// The products on sale; filled once the store has answered.
    /// </summary>
    ObservableCollection<AppProduct> AppProducts { get; }

    Task<PurchaseState> GetPurchaseStateAsync();
    Task<PurchaseState> Purchase(AppProduct appProduct);
}
