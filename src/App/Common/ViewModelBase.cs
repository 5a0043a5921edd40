/*
 * Base for view models that adds a UI-thread dispatcher and a SetProperty overload that runs an
 * action with the new value. AddDependency makes a change to one property also raise notifications
 * for the properties derived from it. CachedProperty pairs a Proxy with its owner, so invalidating
 * it both clears the cache and notifies bindings.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Data;
using CommunityToolkit.Mvvm.ComponentModel;

namespace App.Common;

public abstract class ViewModelBase : ObservableObject
{
    // The dispatcher queue used to run functions on the UI thread
    protected DispatcherQueue DispatcherQueue { get; } = DispatcherQueue.GetForCurrentThread();

    /// <summary>
    /// Maps a source property name to the properties whose notifications follow it.
    /// </summary>
    private Dictionary<string, List<string>> _dependencyMap = new();

    /// <summary>
    /// Equal values return false without notifying or running the action; otherwise the action runs
    /// after the field is set and before PropertyChanged fires.
    /// </summary>
    protected bool SetProperty<T>(ref T field, T newValue, Action<T> action, [CallerMemberName] string? propertyName = default)
    {
        if (EqualityComparer<T>.Default.Equals(field, newValue))
        {
            return false;
        }

        OnPropertyChanging(propertyName);
        field = newValue;
        action(newValue);
        OnPropertyChanged(propertyName);

        return true;
    }

    protected void AddDependency(string dependentProperty, string propertyName)
    {
        // Subscribes to PropertyChanged once, when the first dependency is added.
        if (_dependencyMap.Count == 0)
        {
            PropertyChanged += ViewModelBase_PropertyChanged;
        }

        if (_dependencyMap.ContainsKey(propertyName))
        {
            // Duplicates are not filtered, so adding the same pair twice raises that dependent's
            // notification twice.
            _dependencyMap[propertyName].Add(dependentProperty);
        }
        else
        {
            _dependencyMap.Add(propertyName, new List<string> { dependentProperty });
        }
    }

    /// <summary>
    /// Example: after AddDependency("FullName", "Name"), a change to Name also raises
    /// PropertyChanged for FullName. Each raise re-enters this handler, so dependents of FullName
    /// are raised as well.
    /// </summary>
    private void ViewModelBase_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (_dependencyMap.TryGetValue(e.PropertyName!, out List<string>? value))
        {
            foreach (var dependentProperty in value)
            {
                OnPropertyChanged(dependentProperty);
            }
        }
    }


    protected class CachedProperty<T>
    {
        private readonly ViewModelBase _parent;
        private readonly string _property;
        private readonly Proxy<T> _proxy;

        public T Value => _proxy.Value;

        public CachedProperty(ViewModelBase parent, string property, Func<T> func)
        {
            _parent = parent;
            _property = property;
            _proxy = new(func);
        }

        /// <summary>
        /// Clears the cached value and notifies bindings, which then read Value and recompute it.
        /// </summary>
        public void Invalidate()
        {
            _proxy.Reset();
            _parent.OnPropertyChanged(_property);
        }
    }
}
