/*
 * License for an owned product: exports and imports report int.MaxValue, playback has no time
 * limit and there is no expiry date. Product details are read from the purchased-product settings.
 */
using App.BusinessModel.Store.Base;

namespace App.BusinessModel.Store.Models;

public class PurchaseLicense : ILicense
{
    private readonly Common.Settings.Settings _settings;

    public PurchaseLicense(Common.Settings.Settings settings)
    {
        _settings = settings;
    }

    /// <summary>
    /// Read from settings on each access, so later changes to the stored values show up here.
    /// </summary>
    public string ProductTitle => _settings.PurchasedProductSettings.ProductTitle;
    public DateTimeOffset StartDate => _settings.PurchasedProductSettings.StartDate;
    public DateTimeOffset EndDate => _settings.PurchasedProductSettings.EndDate;
    public string StoreId => _settings.PurchasedProductSettings.StoreId;
    public int RemainingImports => int.MaxValue;
    public TimeSpan PlaybackTimeLimit => TimeSpan.MaxValue;
    public int RemainingExports => int.MaxValue;
    public bool IsPurchased => true;
    public DateTimeOffset? ExpiryDate => null;

    /// <summary>
    /// Left empty because exports are not counted for a purchased license.
    /// </summary>
    public void ConsumeExport()
    {
        
    }
}
