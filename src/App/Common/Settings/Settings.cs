/*
 * Typed app settings over an IPropertyStore, each stored under its own property name.
 * PurchasedProductSettings shares the same store.
 */
using App.Common.Settings.Models;
using PurchasedProductSettings = App.Common.Settings.Models.PurchasedProductSettings;

namespace App.Common.Settings;

public class Settings
{
    private readonly IPropertyStore _store;
    public PurchasedProductSettings PurchasedProductSettings { get; }

    public Settings(IPropertyStore store)
    {
        _store = store;

        PurchasedProductSettings = new PurchasedProductSettings(this._store);
    }

    public bool IsFirstRun
    {
        // Reads true until something stores false.
        get => _store.Get(true);
        set => _store.Set(value);
    }

    /// <summary>
    /// Persisted purchase flag that LicenseManager reads and writes; it is false until a purchase
    /// or the store's answer sets it.
    /// </summary>
    public bool IsPurchased
    {
        get => _store.Get(false);
        set => _store.Set(value);
    }

    public string ExportStemsFolderPath
    {
        get => _store.Get("");
        set => _store.Set(value);
    }
}
