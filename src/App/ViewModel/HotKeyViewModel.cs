/*
 * Shows one service's hotkey and rebinds or resets it through the shared HotkeyManager. Each
 * change swaps in a new model so that the Shortcut and IsDefault bindings refresh.
 */
using App.Hotkeys;
using CommunityToolkit.Mvvm.Input;
using MIROLIN.Hotkeys;
using System.Linq;
using System.Windows.Input;

namespace App.ViewModel;

public class HotKeyViewModel : Common.ViewModelBase
{
    HotkeyManager _hotkeyManager;
    HotkeyModel _model;
    ICommand? _changeCommand;
    ICommand? _resetCommand;

    public string Name => Model.ServiceName switch
    {
        ServiceName.None => "None",
        ServiceName.Drums => "Drums:",
        ServiceName.Vocals => "Vocals:",
        ServiceName.Piano => "Piano:",
        ServiceName.Bass => "Bass:",
        ServiceName.Instruments => "Instruments:",
        _ => "Drums"
    };
    public KeyboardShortcut Shortcut => Model.ShortcutKey;
    public bool IsDefault => Model.IsDefault;

    private HotkeyModel Model
    {
        get => _model;
        // The model is private, so the callback raises change notifications for the two public
        // properties that read from it.
        set => SetProperty(ref _model, value, v =>
        {
            OnPropertyChanged(nameof(Shortcut));
            OnPropertyChanged(nameof(IsDefault));
        });
    }


    public HotKeyViewModel(HotkeyModel Model, HotkeyManager keyMgr)
    {
        _hotkeyManager = keyMgr;
        _model = Model;
    }

    public ICommand ChangeCommand => _changeCommand ??= new RelayCommand<KeyboardShortcut>(Change, CanChange);
    public void Change(KeyboardShortcut key)
    {
        // A rebound key keeps the service and Index but is always marked not default.
        Model = new HotkeyModel(_model.ServiceName, key.Key, key.Modifiers, _model.Index, false);
        _hotkeyManager.Change(Model);
    }
    public bool CanChange(KeyboardShortcut key)
    {
        // Only Key is compared, not the modifiers. If another hotkey uses Ctrl+D, Alt+D is
        // refused. Entries equal to this model are skipped.
        return !_hotkeyManager.Hotkeys.Any(k => k != _model && k.ShortcutKey.Key == key.Key);
    }

    public ICommand ResetCommand => _resetCommand ??= new RelayCommand(Reset);
    private void Reset()
    {
        _hotkeyManager.ResetHotkey(_model.ServiceName);
        // Reads back the model the manager now holds for this service. First throws if the manager
        // has none.
        Model = _hotkeyManager.Hotkeys.First(k => k.ServiceName == _model.ServiceName);
        OnPropertyChanged(nameof(Model));
    }
}
