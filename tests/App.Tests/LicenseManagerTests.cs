using System.Collections.ObjectModel;
using App.BusinessModel;
using App.BusinessModel.Store;
using App.BusinessModel.Store.Base;
using App.BusinessModel.Store.Models;
using App.Common.Settings;
using Xunit;

namespace App.Tests;

/// <summary>
/// A store whose purchase answers purchaseAnswer; afterwards it reports the add-on as owned if the
/// purchase went through, as the Microsoft Store does.
/// </summary>
sealed class TestStore(PurchaseState purchaseAnswer, PurchaseState state) : IStore
{
    public ObservableCollection<AppProduct> AppProducts { get; } = new();

    public Task<PurchaseState> GetPurchaseStateAsync() => Task.FromResult(state);

    public Task<PurchaseState> Purchase(AppProduct appProduct)
    {
        if (purchaseAnswer is PurchaseState.Purchased or PurchaseState.AlreadyPurchased)
        {
            state = PurchaseState.Purchased;
        }
        return Task.FromResult(purchaseAnswer);
    }
}

/// <summary>Stands for the UI thread: keeps what is posted to it until RunPending.</summary>
sealed class UiThread : SynchronizationContext
{
    readonly Queue<(SendOrPostCallback Callback, object? State)> _posted = new();

    public static UiThread Install()
    {
        var ui = new UiThread();
        SetSynchronizationContext(ui);
        return ui;
    }

    public override void Post(SendOrPostCallback d, object? state) => _posted.Enqueue((d, state));

    public void RunPending()
    {
        while (_posted.TryDequeue(out var work)) work.Callback(work.State);
    }
}

[Collection("Trial file")]
public class LicenseManagerTests : TrialFileTests
{
    static void AssertLicense(bool purchased, LicenseManager manager, Settings settings)
    {
        Assert.IsType(purchased ? typeof(PurchaseLicense) : typeof(FreeLicense), manager.License);
        Assert.Equal(purchased, settings.IsPurchased);
    }

    [Theory]
    [InlineData(PurchaseState.Purchased, PurchaseState.NotPurchased, true)]
    [InlineData(PurchaseState.AlreadyPurchased, PurchaseState.NotPurchased, true)]
    [InlineData(PurchaseState.NotPurchased, PurchaseState.NotPurchased, false)]
    [InlineData(PurchaseState.Error, PurchaseState.Error, false)]
    public async Task PurchaseGivesAPurchaseLicenseOnlyWhenTheStoreSoldIt(PurchaseState answer, PurchaseState stateBefore, bool purchased)
    {
        var ui = UiThread.Install();
        var settings = new Settings(new MemoryPropertyStore());
        var manager = new LicenseManager(new TestStore(answer, stateBefore), settings);
        ui.RunPending();

        await manager.Purchase(new AppProduct { StoreId = "9NADDON" });
        AssertLicense(purchased, manager, settings); // as soon as the store's dialog closes
        ui.RunPending();
        AssertLicense(purchased, manager, settings); // and once the store has answered the check
    }

    [Theory]
    [InlineData(false, PurchaseState.Purchased, true)]    // bought earlier: restored
    [InlineData(true, PurchaseState.NotPurchased, false)] // no longer owned: back to the trial
    [InlineData(true, PurchaseState.Error, true)]         // store unreachable: kept as it was
    [InlineData(false, PurchaseState.Error, false)]
    public void RestoreFollowsTheStore(bool purchasedBefore, PurchaseState state, bool purchased)
    {
        var ui = UiThread.Install();
        var settings = new Settings(new MemoryPropertyStore()) { IsPurchased = purchasedBefore };
        var manager = new LicenseManager(new TestStore(PurchaseState.Error, state), settings);
        ILicense? shown = null;
        var countsRead = true;
        manager.LicenseUpdated += (_, license) =>
        {
            shown = license;
            // The main page reads the counts on the UI thread, which must not have to run the trial's load.
            countsRead &= Task.Run(() => (license.RemainingExports, license.IsExpired)).Wait(TimeSpan.FromSeconds(5));
        };

        manager.UpdateLicense(); // what the store page's Restore runs
        ui.RunPending();

        AssertLicense(purchased, manager, settings);
        Assert.Same(manager.License, shown);
        Assert.True(countsRead);
    }
}
