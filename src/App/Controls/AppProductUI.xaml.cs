/*
 * Shows an AppProduct supplied through the ProductContent dependency property, and passes
 * buy-button clicks on to listeners through the BuyButtonClicked event. GetDiscountPercentage
 * turns a price's formatted base and sale strings into a whole-number percentage label.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using App.BusinessModel.Store;
using System.Globalization;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using System;
using WinUIEx;

namespace App.Controls
{
    public sealed partial class AppProductUI : UserControl
    {
        public static readonly DependencyProperty ProductContentProperty = DependencyProperty.Register(nameof(ProductContent), typeof(AppProduct), typeof(AppProductUI), new PropertyMetadata(default(AppProduct)));

        public AppProduct ProductContent
        {
            get => (AppProduct)GetValue(ProductContentProperty);
            set => SetValue(ProductContentProperty, value);
        }

        /// <summary>
        /// Occurs when the buy button is pressed
        /// </summary>
        public event RoutedEventHandler BuyButtonClicked = (_, _) => { };

        /// <summary>
        /// Creates an instance of <see cref="AppProductUI"/>
        /// </summary>
        public AppProductUI()
        {
            InitializeComponent();
        }

        private void BuyButton_Click(object sender, RoutedEventArgs e)
        {
            // BuyButtonClicked starts with an empty handler, so this call never hits a null
            // delegate, even with no subscribers.
            BuyButtonClicked(sender, e);
        }

        private string GetDiscountPercentage(AppProductPrice productPrice)
        {
            var culture = CultureInfo.CurrentCulture;

            // Non-breaking spaces in both formatted prices become ordinary spaces before the
            // strings are parsed with the current culture.
            var originalPriceStr = productPrice.FormattedBasePrice.Replace('\u00A0', ' ');
            var salePriceStr = productPrice.FormattedPrice.Replace('\u00A0', ' ');

            // NumberStyles.Currency accepts the culture's currency symbol and group separators. A
            // string that fails to parse leaves its out value at 0.
            decimal.TryParse(salePriceStr, NumberStyles.Currency, culture, out var salePrice);
            decimal.TryParse(originalPriceStr, NumberStyles.Currency, culture, out var originalPrice);
            // For example, a base price of "$20.00" and a sale price of "$15.00" under en-US give
            // (20 − 15) × 100 / 20 = 25.
            var discountPercentage = ((double)originalPrice - (double)salePrice) * 100 / (double)originalPrice;

            // Math.Round rounds halves to even, so 12.5 yields "12%" and 13.5 yields "14%".
            return $"{(int)Math.Round(discountPercentage)}%";
        }
    }
}
