/*
 * Maps the store interface to its Microsoft implementation, shared as a singleton because Bind
 * defaults to singleton scope.
 */
using App.BusinessModel.Store.Base;
using Ninject.Syntax;
using App.BusinessModel.Store.Microsoft;

namespace App.Services
{
    public class MainModule : IModule
    {
        public void OnLoad(IBinder binder)
        {
            binder.Bind<IStore, MicrosoftStore>();
        }

        public void Dispose()
        {
        }
    }
}
