/*
 * Exposes view models for XAML binding. Each property resolves its view model through
 * ServiceProvider.Get on every read and does not cache it.
 */
using static App.Services.ServiceProvider;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml.Data;
using App.ViewModel;

namespace App.Services
{
    public class ServiceLocator
    {
        static ServiceLocator()
        {
            
        }
        public MainPageViewModel MainPageViewModel => Get<MainPageViewModel>();
        public HotkeysViewModel HotkeysViewModel => Get<HotkeysViewModel>();
        public StorePageViewModel StorePageViewModel => Get<StorePageViewModel>();
    }
}
