/*
 * A user control that re-raises its back button click as BackButtonPressed, with the control as
 * sender and null arguments.
 */
using App.ViewModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;

namespace App.Views;

public sealed partial class PurchasedView : UserControl
{
    public event RoutedEventHandler BackButtonPressed = (d, e) => { };
    /// <summary>
    /// Field initializers run before the constructor body, so the view model is resolved before
    /// InitializeComponent.
    /// </summary>
    public PurchasedViewModel ViewModel = Services.ServiceProvider.Get<PurchasedViewModel>();

    public PurchasedView()
    {
        this.InitializeComponent();
    }

    private void BackButton_Click(object sender, RoutedEventArgs e)
    {
        this.BackButtonPressed?.Invoke(this, null);
    }
}
