/*
 * Contract for registering types, implementations or factories as services and resolving them with
 * Get.
 */
using System;

namespace App.Services
{
    public interface IBinder
    {
        void BindSingleton<T>();
        void Bind<TFrom, TTarget>(bool Singleton = true) where TTarget : TFrom;
        void Bind<T>(Func<T> Function, bool Singleton = true);
        void BindToSelf<T>();
        T Get<T>();
    }
}
