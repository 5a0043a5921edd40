using System.Collections.ObjectModel;
using App.BusinessModel.Store.Base;
using App.Common;
using Windows.Services.Store;

namespace App.BusinessModel.Store.Microsoft;

/// <summary>
/// The app's add-ons in the Microsoft Store. A store that cannot be reached lists nothing and
/// answers Error.
/// </summary>
public class MicrosoftStore : IStore
{
    // Only durable add-ons (subscriptions among them) show in the app's licence.
    private static readonly string[] ProductKinds = { "Durable" };

    private readonly StoreContext _context = StoreContext.GetDefault();
    private readonly Common.Settings.Settings _settings;
    private readonly Task _appProductsLoad;
    private bool _hasOwner;

    public ObservableCollection<AppProduct> AppProducts { get; } = new();

    public MicrosoftStore(Common.Settings.Settings settings)
    {
        _settings = settings;
        _appProductsLoad = LoadAppProductsAsync();
    }

    private async Task LoadAppProductsAsync()
    {
        try
        {
            var result = await _context.GetAssociatedStoreProductsAsync(ProductKinds);
            foreach (var product in result.Products.Values)
            {
                AppProducts.Add(new AppProduct
                {
                    Title = product.Title,
                    StoreId = product.StoreId,
                    IsInUserCollection = product.IsInUserCollection,
                    Description = product.Description,
                    Price = new AppProductPrice
                    {
                        FormattedPrice = product.Price.FormattedPrice,
                        FormattedBasePrice = product.Price.FormattedBasePrice,
                        IsOnSale = product.Price.IsOnSale
                    }
                });
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Purchased while the app's licence holds an active add-on; that add-on is kept in the
    /// settings for the purchased view.
    /// </summary>
    public async Task<PurchaseState> GetPurchaseStateAsync()
    {
        try
        {
            var license = await _context.GetAppLicenseAsync();
            var addOn = license.AddOnLicenses.Values.FirstOrDefault(l => l.IsActive);
            if (addOn == null)
            {
                return PurchaseState.NotPurchased;
            }

            // A SKU's Store ID is its product's Store ID, a slash and the SKU.
            var storeId = addOn.SkuStoreId.Split('/')[0];
            var purchased = _settings.PurchasedProductSettings;
            if (purchased.StoreId != storeId)
            {
                // The title comes from the product list, which may still be loading at start.
                await _appProductsLoad;
                purchased.StoreId = storeId;
                purchased.ProductTitle = AppProducts.FirstOrDefault(p => p.StoreId == storeId)?.Title ?? "";
                purchased.StartDate = DateTimeOffset.Now;
            }
            purchased.EndDate = addOn.ExpirationDate;

            return PurchaseState.Purchased;
        }
        catch (Exception)
        {
            return PurchaseState.Error;
        }
    }

    public async Task<PurchaseState> Purchase(AppProduct appProduct)
    {
        try
        {
            // The purchase dialog needs the main window as its owner, which exists only once the
            // app has started.
            if (!_hasOwner)
            {
                _context.SetOwner(App.Window);
                _hasOwner = true;
            }

            var result = await _context.RequestPurchaseAsync(appProduct.StoreId);
            return result.Status switch
            {
                StorePurchaseStatus.Succeeded => PurchaseState.Purchased,
                StorePurchaseStatus.AlreadyPurchased => PurchaseState.AlreadyPurchased,
                StorePurchaseStatus.NotPurchased => PurchaseState.NotPurchased,
                _ => PurchaseState.Error
            };
        }
        catch (Exception)
        {
            return PurchaseState.Error;
        }
    }
}
