/*
 * Typed view of the purchased product's details over an IPropertyStore. Each property is stored
 * under its own name through the store's caller-name parameter.
 */
using App.Common.Settings;

namespace App.Common.Settings.Models;

public class PurchasedProductSettings
{
    public readonly IPropertyStore _store;

    public PurchasedProductSettings(IPropertyStore store)
    {
        _store = store;
    }

    public string ProductTitle
    {
        get => _store.Get("");
        set => _store.Set(value);
    }

    public string StoreId
    {
        get => _store.Get("");
        set => _store.Set(value);
    }

    public DateTimeOffset StartDate
    {
        // With nothing stored, the default is the current local time, so every read returns a
        // fresh value until a date is set.
        get => _store.Get(DateTimeOffset.Now);
        set => _store.Set(value);
    }
        
    public DateTimeOffset EndDate
    {
        get => _store.Get(DateTimeOffset.Now);
        set => _store.Set(value);
    }
}
