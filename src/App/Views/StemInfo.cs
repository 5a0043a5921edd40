/*
 * Holds one stem's display and playback state and mirrors the key and modifiers of the hotkey
 * whose service matches its track. It finds that hotkey at construction and again whenever the
 * manager's hotkey collection changes. It then listens to the found hotkey and republishes its Key
 * and Modifiers as its own change notifications.
 */
namespace App.Views;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Microsoft.UI.Xaml.Media;
using Windows.Storage;
using Windows.System;
using MIROLIN.Hotkeys;

public class StemInfo : INotifyPropertyChanged
{
    private VirtualKey _key;
    private VirtualKeyModifiers _modifiers;
    private Hotkeys? _hotKey;

    public event PropertyChangedEventHandler? PropertyChanged;

    public string Title { get; set; }
    public UnmixEngine.TrackId TrackId { get; }
    public ImageSource? OnImage { get; set; }
    public ImageSource? OffImage { get; set; }
    /// <summary>
    /// Resolved from ServiceProvider on each access and not stored.
    /// </summary>
    private HotkeyManager KeyMgr => global::App.Services.ServiceProvider.Get<HotkeyManager>();

    public VirtualKey Key => _key;
    public VirtualKeyModifiers Modifiers => _modifiers;

    /// <summary>
    /// Stems start switched on, with volume 100.
    /// </summary>
    private bool _isStemOn = true;
    private double _stemVolumeValue = 100.0;

    public StemInfo(UnmixEngine.TrackId trackId)
    {
        TrackId = trackId;
        // This is the first lookup; the handler registered next repeats it after any change to the
        // hotkey collection.
        AssignHotKeys();
        ((INotifyCollectionChanged)KeyMgr.Hotkeys).CollectionChanged += (e, h) =>
        {
            AssignHotKeys();
        };
    }

    private void AssignHotKeys()
    {
        // Maps each hotkey's service to a track, with Instruments going to Other. A None service
        // throws as soon as the search reaches it, so such an entry must come after the match or
        // not exist at all.
        var hotKey = KeyMgr.Hotkeys.FirstOrDefault(x => TrackId == x.Service.ServiceName switch
        {
            ServiceName.Piano => UnmixEngine.TrackId.Piano,
            ServiceName.Drums => UnmixEngine.TrackId.Drums,
            ServiceName.Bass => UnmixEngine.TrackId.Bass,
            ServiceName.Vocals => UnmixEngine.TrackId.Vocals,
            ServiceName.Instruments => UnmixEngine.TrackId.Other,
            ServiceName.None => throw new NotImplementedException()
        });
        // Only the hotkey found last is followed: the previous one's handler is detached first.
        if (_hotKey != null)
            _hotKey.PropertyChanged -= HotKey_PropertyChanged;
        // Stored even when null, so a track that has no hotkey keeps its last key values but stops
        // listening.
        _hotKey = hotKey;
        if (hotKey != null)
        {
            SetHotKey(hotKey);
            hotKey.PropertyChanged += HotKey_PropertyChanged;
        }
    }

    /// <summary>
    /// Ignores which property changed and copies both values again from the tracked hotkey.
    /// </summary>
    private void HotKey_PropertyChanged(object? sender, PropertyChangedEventArgs e) => SetHotKey(_hotKey!);

    private void SetHotKey(Hotkeys hotKey)
    {
        _modifiers = hotKey.Modifiers;
        _key = hotKey.Key;
        // Both notifications fire on every call, even when the values have not changed.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Key)));
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Modifiers)));
    }


    public bool IsStemOn
    {
        get { return _isStemOn; }
        set
        {
            // If the value has changed
            if (!_isStemOn.Equals(value))
            {
                _isStemOn = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsStemOn)));
            }
        }
    }

    public double StemVolumeValue
    {
        get { return _stemVolumeValue; }
        set
        {
            // If the value has changed
            if (!_stemVolumeValue.Equals(value))
            {
                _stemVolumeValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StemVolumeValue)));
            }
        }
    }
}
