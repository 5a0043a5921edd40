/*
 * Registers the main page, hotkeys and store page view models as singletons, so each is built once
 * and then shared.
 */
using App.ViewModel;
using Ninject.Syntax;

namespace App.Services
{
    internal class ViewModelModule : IModule
    {
        public void Dispose()
        {
        }

        public void OnLoad(IBinder Binder)
        {
            Binder.BindSingleton<MainPageViewModel>();
            Binder.BindSingleton<HotkeysViewModel>();
            Binder.BindSingleton<StorePageViewModel>();
        }
    }
}
