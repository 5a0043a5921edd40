// Stand-in for the Ninject package, which no registry serves: only the members that the app calls
// (StandardKernel, NinjectModule and the Bind syntax), handing the bindings on to
// Microsoft.Extensions.DependencyInjection. Disposing the kernel disposes the singletons it made.
using Microsoft.Extensions.DependencyInjection;
using Ninject.Modules;
using Ninject.Syntax;

namespace Ninject
{
    public class StandardKernel : IDisposable
    {
        private readonly List<Func<ServiceDescriptor>> _bindings = new();
        private ServiceProvider? _provider;

        /// <summary>
        /// Unlike Ninject, this Load never rejects a second module with the same Name.
        /// </summary>
        public void Load(params NinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                module.Kernel = this;
                module.Load();
            }
        }

        /// <summary>
        /// The provider is built on the first Get, so bindings loaded afterwards are never seen,
        /// and an unbound concrete type throws here, whereas Ninject binds it to itself.
        /// </summary>
        public T Get<T>() => (T)(_provider ??= Build()).GetRequiredService(typeof(T));

        internal void Add(Func<ServiceDescriptor> binding) => _bindings.Add(binding);

        private ServiceProvider Build()
        {
            IServiceCollection services = new ServiceCollection();
            foreach (var binding in _bindings)
                services.Add(binding());
            return services.BuildServiceProvider();
        }

        public void Dispose() => _provider?.Dispose();
    }
}

namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        public StandardKernel Kernel { get; internal set; } = null!;

        public virtual string Name => GetType().FullName!;

        public abstract void Load();

        protected BindingSyntax<T> Bind<T>() => new(Kernel);
    }
}

namespace Ninject.Syntax
{
    /// <summary>One binding; the kernel reads it when it first resolves.</summary>
    public sealed class BindingSyntax<T>
    {
        private Type _implementation = typeof(T);
        private Func<IServiceProvider, object>? _method;
        private ServiceLifetime _lifetime = ServiceLifetime.Transient;

        internal BindingSyntax(StandardKernel kernel)
        {
            kernel.Add(() => _method is null
                ? new ServiceDescriptor(typeof(T), _implementation, _lifetime)
                : new ServiceDescriptor(typeof(T), _method, _lifetime));
        }

        public BindingSyntax<T> To<TImplementation>() where TImplementation : T
        {
            _implementation = typeof(TImplementation);
            return this;
        }

        public BindingSyntax<T> ToSelf() => this;

        public BindingSyntax<T> ToMethod(Func<IServiceProvider, T> method)
        {
            _method = provider => method(provider)!;
            return this;
        }

        public void InSingletonScope() => _lifetime = ServiceLifetime.Singleton;
    }
}
