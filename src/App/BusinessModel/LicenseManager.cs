/*
 * Keeps the current ILicense in step with the persisted IsPurchased flag and the store's purchase
 * state. UpdateLicense first picks a license from the saved flag and raises LicenseUpdated at
 * once. Once the store answers, it may swap the license, rewrite the flag and raise the event
 * again. Purchase runs a store purchase, saves its outcome to the flag and then calls
 * UpdateLicense.
 */
using Windows.Storage;
using App.BusinessModel.Store;
using App.BusinessModel.Store.Base;
using App.BusinessModel.Store.Models;

namespace App.BusinessModel;

public class LicenseManager
{
    private readonly Common.Settings.Settings _settings;

    public IStore Store { get; }
    /// <summary>
    /// Starts as a FreeLicense in the constructor, so it holds a license before UpdateLicense has
    /// run.
    /// </summary>
    public ILicense License { get; private set; }
        
    public event EventHandler<ILicense> LicenseUpdated = delegate { };

    public LicenseManager(IStore store, Common.Settings.Settings settings)
    {
        Store = store;
        _settings = settings;
        License = new FreeLicense();

        UpdateLicense();
    }
        
    public void UpdateLicense()
    {
        if (_settings.IsPurchased)
        {
            License = new PurchaseLicense(_settings);
        }
        else if (License is not FreeLicense)
        {
            License = new FreeLicense();
        }

        // The continuation is scheduled on the synchronization context captured here, so
        // UpdateLicense (and the constructor) must run on a thread that has one, such as the UI
        // thread; FromCurrentSynchronizationContext throws otherwise. An Error result keeps the
        // license chosen from the saved flag and raises no second event.
        Store.GetPurchaseStateAsync().ContinueWith(task =>
        {
            if (task.Result == PurchaseState.Error)
            {
                return;
            }

            if (task.Result == PurchaseState.Purchased)
            {
                License = new PurchaseLicense(_settings);
                _settings.IsPurchased = true;
            }
            else if (License is not FreeLicense)
            {
                _settings.IsPurchased = false;
                License = new FreeLicense();
            }

            LicenseUpdated?.Invoke(this, License);

        }, TaskScheduler.FromCurrentSynchronizationContext());

        // Raised with the license chosen from the saved flag, before the store answers.
        LicenseUpdated?.Invoke(this, License);
    }

    public async Task<PurchaseState> Purchase(AppProduct appProduct)
    {
        var purchaseState = await Store.Purchase(appProduct);
        // AlreadyPurchased counts as owned, so the flag is set to true for it as well.
        _settings.IsPurchased = purchaseState is PurchaseState.Purchased or PurchaseState.AlreadyPurchased;
        
        UpdateLicense();

        return purchaseState;
    }
}
