/*
 * Code-behind for a post-purchase panel that exposes the shared Settings instance from the service
 * provider for binding, raises BackButtonPressed for its host, and opens a Microsoft Store product
 * page.
 */
using Microsoft.UI.Xaml.Controls;

using System;

using Windows.Foundation;
using Windows.System;

namespace App.Controls
{
    public sealed partial class PostPurchaseUI : UserControl
    {
        public event Microsoft.UI.Xaml.RoutedEventHandler? BackButtonPressed;

        public Common.Settings.Settings Settings { get; }

        public PostPurchaseUI()
        {
            InitializeComponent();
            Settings = Services.ServiceProvider.Get<Common.Settings.Settings>();
        }

        private void BackButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            // Raised with null event args, so handlers must not rely on them.
            BackButtonPressed?.Invoke(this, null);
        }

        private void MSStoreButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            Launcher.LaunchUriAsync(new Uri("ms-windows-store://pdp/?productid=YOUR_STORE_PRODUCT_ID"));
        }
    }
}
