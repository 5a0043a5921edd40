using System.Reflection;
using System.Runtime.CompilerServices;
using App.Common.Settings;
using MIROLIN.Hotkeys;
using Windows.System;
using Xunit;

namespace App.Tests;

/// <summary>Keeps values by property name, as SettingsPropertyStore does in the app's local settings.</summary>
sealed class MemoryPropertyStore : IPropertyStore
{
    public Dictionary<string, object?> Values { get; } = new();

    public T Get<T>(T defaultValue, [CallerMemberName] string propertyName = "") =>
        Values.TryGetValue(propertyName, out var value) && value is T t ? t : defaultValue;

    public void Set<T>(T value, [CallerMemberName] string propertyName = "") => Values[propertyName] = value;
}

public class SettingsTests
{
    [Fact]
    public void FirstLaunchIsAFirstRunWithoutPurchaseOrExportFolder()
    {
        var settings = new Settings(new MemoryPropertyStore());

        Assert.Equal((true, false, ""), (settings.IsFirstRun, settings.IsPurchased, settings.ExportStemsFolderPath));
    }

    [Fact]
    public void ValuesAreKeptUnderTheirPropertyNamesForTheNextLaunch()
    {
        var store = new MemoryPropertyStore();
        var start = new DateTimeOffset(2024, 3, 2, 10, 0, 0, TimeSpan.Zero);
        var settings = new Settings(store) { IsFirstRun = false, IsPurchased = true, ExportStemsFolderPath = @"C:\Stems" };
        var product = settings.PurchasedProductSettings;
        (product.ProductTitle, product.StoreId, product.StartDate, product.EndDate) = ("Pro", "9NADDON", start, start.AddYears(1));

        Assert.Equal(new Dictionary<string, object?>
        {
            ["IsFirstRun"] = false, ["IsPurchased"] = true, ["ExportStemsFolderPath"] = @"C:\Stems",
            ["ProductTitle"] = "Pro", ["StoreId"] = "9NADDON", ["StartDate"] = start, ["EndDate"] = start.AddYears(1),
        }, store.Values);
        var next = new Settings(store);
        Assert.Equal((false, true, @"C:\Stems", "Pro", "9NADDON", start, start.AddYears(1)),
            (next.IsFirstRun, next.IsPurchased, next.ExportStemsFolderPath, next.PurchasedProductSettings.ProductTitle,
             next.PurchasedProductSettings.StoreId, next.PurchasedProductSettings.StartDate, next.PurchasedProductSettings.EndDate));
    }
}

/// <summary>
/// Off Windows, the first Windows Runtime activation (ApplicationData.Current in HotkeyManager) makes a
/// WinRT.WinRTModule whose constructor cannot load COM and whose finalizer then fails the same way on the
/// finalizer thread, which kills the test host. A module made without its constructor, and with no
/// finalizer to run, leaves activation failing only in its caller, where HotkeyManager catches it.
/// </summary>
static class WindowsRuntimeOffWindows
{
    [ModuleInitializer]
    internal static void Install()
    {
        if (OperatingSystem.IsWindows()) return;
        var type = typeof(WinRT.IObjectReference).Assembly.GetType("WinRT.WinRTModule", throwOnError: true)!;
        var module = RuntimeHelpers.GetUninitializedObject(type);
        GC.SuppressFinalize(module);
        type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, module);
    }
}

public class HotkeyTests
{
    static readonly (ServiceName, VirtualKey, VirtualKeyModifiers, bool)[] Defaults =
    {
        (ServiceName.Drums, VirtualKey.D, VirtualKeyModifiers.Control, true),
        (ServiceName.Vocals, VirtualKey.V, VirtualKeyModifiers.Control, true),
        (ServiceName.Piano, VirtualKey.P, VirtualKeyModifiers.Control, true),
        (ServiceName.Bass, VirtualKey.B, VirtualKeyModifiers.Control, true),
        (ServiceName.Instruments, VirtualKey.I, VirtualKeyModifiers.Control, true),
    };

    // What the main page does at start; the saved file cannot be read here, so the defaults load.
    static HotkeyManager Registered()
    {
        var manager = new HotkeyManager();
        manager.RegisterAll();
        return manager;
    }

    static IEnumerable<(ServiceName, VirtualKey, VirtualKeyModifiers, bool)> Shown(HotkeyManager manager) =>
        manager.Hotkeys.Select(h => (h.ServiceName, h.ShortcutKey.Key, h.ShortcutKey.Modifiers, h.IsDefault));

    // As HotKeyViewModel.Change makes it.
    static HotkeyModel PianoOnK() => new(ServiceName.Piano, VirtualKey.K, VirtualKeyModifiers.Control, 2, false);

    [Fact]
    public void DefaultsAreCtrlDVPBIForDrumsVocalsPianoBassInstruments()
    {
        Assert.Equal(Defaults, Shown(Registered()));
    }

    [Fact]
    public void ChangeReplacesThePartsHotkeyAtItsIndex()
    {
        var manager = Registered();
        var changed = 0;
        manager.HotkeyChanged += (_, _) => changed++;

        manager.Change(PianoOnK());

        var expected = Defaults.ToArray();
        expected[2] = (ServiceName.Piano, VirtualKey.K, VirtualKeyModifiers.Control, false);
        Assert.Equal(expected, Shown(manager));
        Assert.Equal(1, changed);
    }

    [Fact]
    public void ResetRestoresThePartsDefault()
    {
        var manager = Registered();
        manager.Change(PianoOnK());
        var changed = 0;
        manager.HotkeyChanged += (_, _) => changed++;

        manager.ResetHotkey(ServiceName.Piano);

        Assert.Equal(Defaults, Shown(manager));
        Assert.Equal(1, changed);
    }
}
