/*
 * A disposable unit that registers its services through the binder it is given.
 */
using System;

namespace App.Services
{
    public interface IModule : IDisposable
    {
        void OnLoad(IBinder Binder);
    }
}
