/*
 * Keeps the app's list of hotkey bindings, loading it from a JSON file named hotkeys.audimix in
 * the app's local data folder and writing it back on Dispose. RegisterAll reads the file, or uses
 * five built-in Control-key defaults when reading or parsing fails or yields null. Change and
 * ResetHotkey replace the entry for one ServiceName, reinsert it at its Index and raise
 * HotkeyChanged.
 */
using System.IO;
using Windows.Storage;
using Newtonsoft.Json;

namespace MIROLIN.Hotkeys;

public class HotkeyManager : IDisposable
{
    static string SettingsDir => ApplicationData.Current.LocalFolder.Path;

    private static string GetFilePath() => Path.Combine(SettingsDir, "hotkeys.audimix");

    readonly List<HotkeyModel> _hotkeys = new();
    public IReadOnlyList<HotkeyModel> Hotkeys => _hotkeys;
    /// <summary>
    /// Starting with an empty delegate means raising the event never meets null when nobody has
    /// subscribed.
    /// </summary>
    public event EventHandler HotkeyChanged = delegate { };

    public HotkeyManager()
    {
    }

    public void RegisterAll()
    {
        IEnumerable<HotkeyModel> models = null;
        try
        {
              models = JsonConvert.DeserializeObject<IEnumerable<HotkeyModel>>(File.ReadAllText(GetFilePath())) ?? Defaults();
        }
        catch
        {
            models = Defaults();
        }

        // Appends to the current list, so calling RegisterAll twice leaves each hotkey in it
        // twice.
        Populate(models);

    }

    public void ResetHotkey(ServiceName key)
    {
        Remove(key);
        var defaultHotkey = Defaults().First(h => h.ServiceName == key);
        // Insert needs Index to be no greater than the current count. For example, with five
        // defaults, resetting Vocals removes it and leaves four, then inserts at 1, restoring its
        // slot. First throws if the key has no default entry.
        _hotkeys.Insert(defaultHotkey.Index, defaultHotkey);
        this.HotkeyChanged(this, EventArgs.Empty);
    }

    private void Remove(ServiceName key)
    {
        _hotkeys.RemoveAll(hotkey => hotkey.ServiceName == key);
    }

    public void Change(HotkeyModel newHotKey)
    {
        Remove(newHotKey.ServiceName);
        _hotkeys.Insert(newHotKey.Index, newHotKey);
        this.HotkeyChanged(this, EventArgs.Empty);
    }

    private void Populate(IEnumerable<HotkeyModel> Models)
    {
        if (Models == null) return;

        foreach (var model in Models)
        {
            _hotkeys.Add(model);
        }
    }

    private static IEnumerable<HotkeyModel> Defaults()
    {
        return new HotkeyModel[]
        {
            new (ServiceName.Drums, Windows.System.VirtualKey.D, Windows.System.VirtualKeyModifiers.Control,0),
            new (ServiceName.Vocals, Windows.System.VirtualKey.V, Windows.System.VirtualKeyModifiers.Control,1),
            new (ServiceName.Piano, Windows.System.VirtualKey.P, Windows.System.VirtualKeyModifiers.Control,2),
            new (ServiceName.Bass, Windows.System.VirtualKey.B, Windows.System.VirtualKeyModifiers.Control,3),
            new (ServiceName.Instruments, Windows.System.VirtualKey.I, Windows.System.VirtualKeyModifiers.Control,4),
        };
    }

    public void Dispose()
    {
        try
        {
            var json = JsonConvert.SerializeObject(this._hotkeys);
            // Errors while saving are swallowed, so Dispose never throws, and an unsaved change is
            // simply lost.
            File.WriteAllText(HotkeyManager.GetFilePath(), json);
        }
        catch
        {
        }
    }
}
