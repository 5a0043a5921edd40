/*
 * IPropertyStore backed by the app's local settings container, using the calling property's name
 * as the key.
 */
using System.Runtime.CompilerServices;
using Windows.Storage;

namespace App.Common.Settings;

public sealed class SettingsPropertyStore : IPropertyStore
{
    // The local settings for the app
    private readonly ApplicationDataContainer _localSettings = ApplicationData.Current.LocalSettings;
    
    public T Get<T>(T defaultValue, [CallerMemberName] string propertyName = "")
    {
        // A stored value of another type is treated as absent and the default is returned instead
        // of throwing.
        if (_localSettings.Values.TryGetValue(propertyName, out object? graphValue) && graphValue is T val)
        {
            return val;
        }

        return defaultValue;
    }

    /// <summary>
    /// CallerMemberName fills propertyName, so a call from a setter such as IsPurchased stores the
    /// value under "IsPurchased".
    /// </summary>
    public void Set<T>(T value, [CallerMemberName] string propertyName = "")
    {
        if (_localSettings.Values.ContainsKey(propertyName))
        {
            _localSettings.Values[propertyName] = value;
        }
        else
        {
            _localSettings.Values.Add(propertyName, value);
        }
    }
}
