using System.Runtime.CompilerServices;

namespace App.Common.Settings;

/// <summary>
/// Keeps values under the name of the property that reads or writes them.
/// </summary>
public interface IPropertyStore
{
    T Get<T>(T defaultValue, [CallerMemberName] string propertyName = "");
    void Set<T>(T value, [CallerMemberName] string propertyName = "");
}
