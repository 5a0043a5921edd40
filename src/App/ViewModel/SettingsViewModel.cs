/*
 * Builds one HotKeyViewModel per hotkey of the shared HotkeyManager for the settings page. The
 * collection is filled once, in the constructor.
 */
using App.Common;
using App.Common.Settings;
using App.Hotkeys;
using App.Services;
using MIROLIN.Hotkeys;
using System.Collections.ObjectModel;

namespace App.ViewModel
{
    public class SettingsViewModel
    {
        public ObservableCollection<HotKeyViewModel> Hotkeys { get; } = new ObservableCollection<HotKeyViewModel>();

        public SettingsViewModel(HotkeyManager hotkeyManager)
        {
            foreach (var hotkey in hotkeyManager.Hotkeys)
            {
                Hotkeys.Add(new HotKeyViewModel(hotkey, hotkeyManager));
            }
        }
    }
}
