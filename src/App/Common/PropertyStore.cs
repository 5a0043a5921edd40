/*
        *** State store model. (Property Store model) ***

This class provides storing object as dictionary, The extended class can unblock a property for saving as an object and raising a property change event automatically.

The backstage of this class is a dictionary.

Common.PropertyStore implements PropertyChange.

*/

using App.Services;

using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace App.Common
{
    /// <summary>
    /// Property values live in a dictionary keyed by the calling member name, and each Set raises a
    /// change notification.
    /// </summary>
    public class PropertyStore : NotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _dictionary = new Dictionary<string, object>();

        protected T Get<T>(T defaultValue = default, [CallerMemberName] string propertyName = "")
        {
            lock (_dictionary)
            {
                // A stored value of another type, or a missing key, returns defaultValue instead
                // of throwing.
                if (_dictionary.TryGetValue(propertyName, out var value) && value is T)
                {
                    return (T)value;
                }
            }

            // Returned outside the lock; defaultValue is the caller's own value.
            return defaultValue;
        }

        protected void Set<T>(T value, [CallerMemberName] string propertyName = "")
        {
            lock (_dictionary)
            {
                if (_dictionary.ContainsKey(propertyName))
                    _dictionary[propertyName] = value!;
                else
                    _dictionary.Add(propertyName, value!);
            }

            // Raised after the lock is released so handlers can call Get without waiting, and
            // raised even when the value is unchanged.
            RaisePropertyChanged(propertyName);
        }
    }
}
