/*
 * Backs the store page. The purchase and restore commands call LicenseManager, and LicenseUpdated
 * hides the progress ring and re-announces IsPurchased.
 */
using App.BusinessModel;
using LicenseManager = App.BusinessModel.LicenseManager;
using App.BusinessModel.Store;
using App.BusinessModel.Store.Base;
using App.Common;
using App.Common.Settings;
using CommunityToolkit.Mvvm.Input;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Windows.Foundation;

namespace App.ViewModel
{
    public class StorePageViewModel : ViewModelBase
    {
        private bool _isProgressRingVisible;

        public ICommand PurchaseCommand { get; }
        public ICommand RestoreCommand { get; }

        public LicenseManager LicenseManager { get; }
		public Settings Settings { get; }
		public bool IsProgressRingVisible
        {
            get => _isProgressRingVisible;
            set => SetProperty(ref _isProgressRingVisible, value);
        }

        /// <summary>
        /// Read from the current license on each access, and re-announced on LicenseUpdated.
        /// </summary>
        public bool IsPurchased => LicenseManager.License.IsPurchased;

        public StorePageViewModel(LicenseManager licenseManager, Settings settings )
        {
            LicenseManager = licenseManager;
            PurchaseCommand = new RelayCommand<AppProduct>(OnPurchase);
            RestoreCommand = new RelayCommand(OnRestore);
            Settings = settings;

			LicenseManager.LicenseUpdated += LicenseManager_LicenseUpdated;
		}

        private void LicenseManager_LicenseUpdated(object? sender, ILicense e)
        {
            IsProgressRingVisible = false;
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsPurchased)));
        }

        private void OnRestore()
        {
            // Restore asks LicenseManager to refresh the license, then shows the progress ring,
            // which the LicenseUpdated handler hides.
            LicenseManager.UpdateLicense();
            IsProgressRingVisible = true;
        }

        private async void OnPurchase(AppProduct appProduct)
        {
            // The command cannot await an async void method, so the purchase carries on after
            // Execute returns.
            await LicenseManager.Purchase(appProduct);
        }
    }
}
