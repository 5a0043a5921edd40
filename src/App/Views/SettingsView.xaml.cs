/*
 * User control that gets its SettingsViewModel from ServiceProvider once, at construction.
 */
using App.Services;
using App.ViewModel;
using Microsoft.UI.Xaml.Controls;

namespace App.Views;

/// <summary>
/// SettingsView
/// </summary>
public sealed partial class SettingsView : UserControl
{
    /// <summary>
    /// Initializers run before the constructor body, so ViewModel is set before InitializeComponent
    /// loads the markup.
    /// </summary>
    public SettingsViewModel ViewModel { get; } = ServiceProvider.Get<SettingsViewModel>();

    public SettingsView()
    {
        this.InitializeComponent();
    }
}
