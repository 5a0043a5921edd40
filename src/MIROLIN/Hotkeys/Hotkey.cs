/*
 * Defines a bindable hotkey entry built from a HotkeyModel, and the service it triggers. Hotkeys
 * copies the model's key, modifiers, default flag and index, and looks up its Service in
 * HotkeyManager.AllServices by name. Change applies a user's new binding and clears the default
 * flag, and ToString renders the binding as text. Service raises notifications for both its name
 * and its derived Description.
 */
namespace MIROLIN.Hotkeys
{
    using System;
    using System.Linq;
    using Windows.System;
    using App.Services;

    public class Hotkeys : NotifyPropertyChanged
    {
        private Service _service;
        private VirtualKey _key;
        private VirtualKeyModifiers _modifiers;
        private bool _isDefault;

        private int _index;

        public Service Service
        {
            get => _service;
            set => Set(ref _service, value);
        }

        public VirtualKey Key
        {
            get => _key;
            // Unlike Set, this always notifies, even when the key is the same.
            set
            {
                _key = value;
                RaisePropertyChanged(nameof(Key));
            }
        }

        public VirtualKeyModifiers Modifiers
        {
            get => _modifiers;
            set
            {
                _modifiers = value;
                RaisePropertyChanged(nameof(Modifiers));
            }
        }

        public bool IsDefault
        {
            get => _isDefault;
            private set => Set(ref _isDefault, value);
        }

        public int Index
        {
            get => _index;
            private set => Set(ref _index, value);
        }

        public Hotkeys(HotkeyModel Model)
        {
            // Null when no service in AllServices has the model's name.
            Service = HotkeyManager.AllServices.FirstOrDefault(M => M.ServiceName == Model.ServiceName);
            Key = Model.Key;
            Modifiers = Model.Modifiers;
            IsDefault = Model.IsDefault;
            Index = Model.Index;
        }

        public void Change(VirtualKey NewKey, VirtualKeyModifiers NewModifiers)
        {
            Key = NewKey;
            Modifiers = NewModifiers;
            // Any user change counts as non-default, even one that restores the default keys.
            IsDefault = false;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            var Text = "";

            // Only Control is shown, and any other modifier flag is left out of the text.
            if (Modifiers.HasFlag(VirtualKeyModifiers.Control))
            {
                Text += "Ctrl + ";
            }

            if (Key >= VirtualKey.Number0 && Key <= VirtualKey.Number9)
            {
                // Digit keys print as their digit: Number7 minus Number0 gives 7, so Ctrl with
                // Number7 reads "Ctrl + 7", and keypad digits work the same way.
                Text += Key - VirtualKey.Number0;
            }
            else if (Key >= VirtualKey.NumberPad0 && Key <= VirtualKey.NumberPad9)
            {
                Text += Key - VirtualKey.NumberPad0;
            }
            else
            {
                // Any other key uses its enum name, such as "F5".
                Text += Key.ToString();
            }

            return Text;
        }
    }

    public class Service : NotifyPropertyChanged
    {
        private ServiceName _serviceName;

        public Service(ServiceName ServiceName)
        {
            this.ServiceName = ServiceName;
        }

        public ServiceName ServiceName
        {
            get => _serviceName;
            set
            {
                _serviceName = value;
                // The empty default name tells listeners that all properties may have changed, and
                // Description is then raised by name as well.
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(Description));
            }
        }

        public string Description => GetDescription();

        private string GetDescription()
        {
            // Every label except None ends with a colon.
            return ServiceName switch
            {
                ServiceName.None => "None",
                ServiceName.Drums => "Drums:",
                ServiceName.Vocals => "Vocals:",
                ServiceName.Piano => "Piano:",
                ServiceName.Bass => "Bass:",
                ServiceName.Instruments => "Instruments:",
                _ => "Drums",
            };
        }
    }
}
