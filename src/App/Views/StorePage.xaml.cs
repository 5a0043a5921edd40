using UnmixEngine;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using App.BusinessModel.Store;
using App.BusinessModel;
using Microsoft.UI.Xaml.Media.Imaging;
using App.Controls;
using App.Services;
using App.ViewModel;

namespace App.Views;

public sealed partial class StorePage : Page
{
    /// <summary>
    /// Resolved from the service provider when the page is constructed, so every StorePage instance
    /// shares whatever lifetime the container gives StorePageViewModel.
    /// </summary>
    private StorePageViewModel ViewModel { get; } = ServiceProvider.Get<StorePageViewModel>();

    public StorePage()
    {
        // The purchased overlay is made only once the license is purchased (its view model reads a
        // PurchaseLicense); its back button reuses page navigation, so dismissing it leaves the
        // store rather than only hiding the overlay.
        this.InitializeComponent();
    }

    private void BackButton_Click(object sender, RoutedEventArgs e)
    {
        if (Frame.CanGoBack)
            Frame.GoBack();
    }

    private void RestoreButton_Click(object sender, RoutedEventArgs e)
    {
        ViewModel.RestoreCommand.TryExecute();
    }

    private void BuyButton_Click(object sender, RoutedEventArgs e)
    {
        // The product comes from the item template's DataContext; a sender that is not a Button,
        // or has no AppProduct bound, is ignored.
        if ((sender as Button)?.DataContext is AppProduct product)
            ViewModel.PurchaseCommand.TryExecute(product);
    }
}
