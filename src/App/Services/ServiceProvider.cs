/*
 * Wraps one static Ninject kernel that the app resolves its services and view models from. Setup
 * loads the Bindings module and must run before Get is relied on, and Dispose releases the kernel
 * at shutdown.
 */
using App.BusinessModel.Store;
using App.BusinessModel.Store.Base;
using App.BusinessModel;
using App.Common;
using App.Common.Settings;
using App.Dialogs;
using MIROLIN.Hotkeys;
using Ninject;
using App.ViewModel;

namespace App.Services
{
    public class ServiceProvider
    {
        private static StandardKernel Kernel { get; } = new StandardKernel();

        public static T Get<T>() => Kernel.Get<T>();

        public static void Setup()
        {
            Kernel.Load(new Bindings());
        }

        public static void Dispose()
        {
            Kernel.Dispose();
        }

        class Bindings : Ninject.Modules.NinjectModule
        {
            public override void Load()
            {
                Bind<IDialogService>().To<DialogBoxService>();
                Bind<IPropertyStore>().To<SettingsPropertyStore>();

                // Settings, LicenseManager and HotkeyManager are singletons, so every view model
                // resolved from the kernel shares one instance of each. The other bindings give a
                // new object per request.
                Bind<Settings>().ToSelf().InSingletonScope();

                Bind<IStore>().To<BusinessModel.Store.Microsoft.MicrosoftStore>();

                Bind<LicenseManager>().ToSelf().InSingletonScope();


                Bind<HotkeyManager>().ToSelf().InSingletonScope();


                Bind<MainPageViewModel>().ToSelf();
                Bind<SettingsViewModel>().ToSelf();
                Bind<StorePageViewModel>().ToSelf();
                Bind<PurchasedViewModel>().ToSelf();
            }
        }
    }
}
