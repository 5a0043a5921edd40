/*
 * Exposes the hotkey manager's hotkey list for binding, plus a command that asks the manager to
 * reset one hotkey.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using App.Services;
using CommunityToolkit.Mvvm.Input;
using MIROLIN.Hotkeys;

namespace App.ViewModel
{
    public class HotkeysViewModel
    {
        public static HotkeysViewModel Instance;
        public ReadOnlyObservableCollection<Hotkeys> Hotkeys { get; }
        private HotkeyManager HotkeyManager { get; }

        public ICommand ResetCommand { get; }

        public HotkeysViewModel(HotkeyManager hotkeyManager)
        {
            // Static and overwritten by each construction, so it points at the most recently built
            // instance.
            Instance = this;
            HotkeyManager = hotkeyManager;
            Hotkeys = hotkeyManager.Hotkeys;
            ResetCommand = new RelayCommand<Hotkeys>(Reset);
        }

        private void Reset(Hotkeys obj)
        {
            // The command parameter may arrive null, and then nothing is reset.
            if (obj != null)
            {
                HotkeyManager.ResetHotkey(obj);
            }
        }
    }
}
