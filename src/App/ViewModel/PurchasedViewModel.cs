/*
 * Exposes the details of a purchased license to the UI and opens the store page. Every property
 * reads the current license from LicenseManager, and each LicenseUpdated re-announces them all.
 */
using App.BusinessModel;
using LicenseManager = App.BusinessModel.LicenseManager;
using App.BusinessModel.Store.Base;
using App.BusinessModel.Store.Models;
using App.Common;
using System;
using System.ComponentModel;
using Windows.System;
using Windows.UI;
using WinRT;
using Microsoft.UI.Xaml.Media;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace App.ViewModel
{
    public class PurchasedViewModel : ViewModelBase
    {
        private readonly LicenseManager _licenseManager;
        ICommand? _showBoomCommand;

        /// <summary>
        /// The cast throws InvalidCastException if the current license is not a PurchaseLicense, so
        /// every property here needs a purchased license.
        /// </summary>
        PurchaseLicense License => (PurchaseLicense)_licenseManager.License;

        public PurchasedViewModel(LicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
            _licenseManager.LicenseUpdated += LicenseUpdated;
        }

        private void LicenseUpdated(object? sender, ILicense e)
        {
            // A null property name tells bindings that every property may have changed.
            OnPropertyChanged(new PropertyChangedEventArgs(null));
        }

        public string ProductTitle => License.ProductTitle;
        public string StoreId => License.StoreId;
        /// <summary>
        /// .Date drops the time of day, so only the calendar day is shown.
        /// </summary>
        public DateTime StartDate => License.StartDate.Date;
        public DateTime EndDate => License.EndDate.Date;

        public ICommand ShowBoomCommand => _showBoomCommand ??= new RelayCommand(ShowBoom);
        private void ShowBoom()
        {
            // The launch task is discarded, so its result is not observed.
            _ = Windows.System.Launcher.LaunchUriAsync(new Uri(@"ms-windows-store://pdp/?productid=YOUR_PRODUCT_ID"));
        }
    }
}
