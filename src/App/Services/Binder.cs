/*
 * Wraps an IModule as a Ninject module. When the kernel loads it, Load hands this binder to the
 * module's OnLoad, which registers types through the Bind helpers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Ninject;
using Ninject.Modules;
using Ninject.Syntax;


namespace App.Services
{
    internal class Binder : NinjectModule, IBinder
    {
        /// <summary>
        /// Shared by all instances, and each constructor takes the next value, so the names come
        /// out as Module0, Module1 and so on and no two modules share a name.
        /// </summary>
        private static int _currentIndex = 0;
        private readonly int _index;
        private readonly IModule module;

        public override string Name => $"Module{_index}";

        public Binder(IModule module)
        {
            this.module = module;
            _index = _currentIndex++;
        }

        public void Bind<TFrom, TTarget>(bool Singleton = true) where TTarget : TFrom
        {
            // Singleton defaults to true, so a caller must pass false to get a new instance per
            // request.
            var Binding = Bind<TFrom>().To<TTarget>();
            if (Singleton)
            {
                Binding.InSingletonScope();
            }
        }

        public void Bind<T>(Func<T> Function, bool Singleton = true)
        {
            var Binding = Bind<T>().ToMethod(M => Function());
            if (Singleton)
            {
                Binding.InSingletonScope();
            }
        }

        public void BindSingleton<T>()
        {
            Bind<T>().ToSelf().InSingletonScope();
        }

        public void BindToSelf<T>()
        {
            Bind<T>().ToSelf();
        }

        public T Get<T>()
        {
            return Kernel.Get<T>();
        }

        public override void Load()
        {
            module.OnLoad(this);
        }
    }
}
