/*
 * Wraps a Microsoft dependency-injection ServiceCollection in a register-then-resolve API.
 * Registrations pile up in the collection, and the first Get builds a provider from them. Build
 * then turns every type-registered singleton into an instance registration, so later rebuilds hand
 * out the same objects. Rebind returns a builder whose ToConstant swaps one service for a fixed
 * instance and rebuilds. After Dispose, every register, resolve, rebind and build call throws
 * ObjectDisposedException.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Autotrack
{
    public sealed class ServiceLocator : IServiceLocator, IDisposable
    {
        private readonly ServiceCollection _services = new ServiceCollection();
        /// <summary>
        /// Null until the first Build. Registrations made after a Build reach callers only when
        /// Build runs again, because Get builds only while this is null.
        /// </summary>
        private ServiceProvider _provider = null;
        private bool _disposed = false;

        public T Get<T>() where T : class
        {
            ThrowIfDisposed();
            EnsureBuilt();
            return _provider.GetRequiredService<T>();
        }

        public IRebindBuilder<T> Rebind<T>() where T : class
        {
            ThrowIfDisposed();
            return new RebindBuilder<T>(this);
        }

        public void RegisterInstance<T>(T instance) where T : class
        {
            ThrowIfDisposed();
            _services.AddSingleton(instance);
        }

        public void RegisterSingleton<TService>() where TService : class
        {
            ThrowIfDisposed();
            _services.AddSingleton<TService>();
        }

        public void RegisterSingleton<TService, TImplementation>()
            where TService : class where TImplementation : class, TService
        {
            ThrowIfDisposed();
            _services.AddSingleton<TService, TImplementation>();
        }

        public void RegisterSingleton<TService>(Func<TService> factory)
            where TService : class
        {
            ThrowIfDisposed();
            // The factory runs once per provider, and Build does not freeze factory registrations
            // (their ImplementationType is null). So each rebuild creates a new object from it.
            _services.AddSingleton(_ => factory());
        }

        /// <summary>
        /// Builds once to create the type-registered singletons, then builds again from instance
        /// registrations. Example: RegisterSingleton&lt;GlobalSettings&gt;() leaves a descriptor
        /// whose ImplementationType is GlobalSettings. The first provider creates the object, that
        /// descriptor is replaced by AddSingleton(typeof(GlobalSettings), object), and the second
        /// provider returns that same object.
        /// </summary>
        public void Build()
        {
            ThrowIfDisposed();
            _provider = _services.BuildServiceProvider();

            // ToList is needed because the loop below removes items from and adds items to
            // _services.
            var lazySingletons = _services
                .Where(d => d.Lifetime == ServiceLifetime.Singleton &&
                            d.ImplementationType != null)
                .ToList();

            foreach (var d in lazySingletons)
            {
                var realInstance = _provider.GetRequiredService(d.ServiceType);
                _services.Remove(d);
                _services.AddSingleton(d.ServiceType, realInstance);
            }
            _provider = _services.BuildServiceProvider();
        }

        // ---------------------------------------------------------------
        //  Internal: called by RebindBuilder
        // ---------------------------------------------------------------
        internal void ReplaceSingleton<T>(T instance) where T : class
        {
            ThrowIfDisposed();

            // Only the first descriptor for T is removed. The new one is added last, and
            // GetRequiredService uses the last registration, so the new instance wins either way.
            var descriptor = _services.FirstOrDefault(d => d.ServiceType == typeof(T));
            if (descriptor != null)
                _services.Remove(descriptor);

            _services.AddSingleton(typeof(T), instance);
            // Rebuilding re-resolves the remaining type-registered singletons. Instances frozen by
            // an earlier Build keep their identity.
            Build();
        }

        // ---------------------------------------------------------------
        //  IDisposable
        // ---------------------------------------------------------------
        public void Dispose()
        {
            // Only the current provider is disposed, and a second call does nothing.
            if (!_disposed)
            {
                _provider?.Dispose();
                _disposed = true;
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(ServiceLocator));
        }

        private void EnsureBuilt()
        {
            if (_provider == null)
                Build();
        }

        // ---------------------------------------------------------------
        //  RebindBuilder<T>
        // ---------------------------------------------------------------
        private class RebindBuilder<T> : IRebindBuilder<T> where T : class
        {
            private readonly ServiceLocator _locator;

            public RebindBuilder(ServiceLocator locator)
            {
                _locator = locator;
            }

            public void ToConstant(T instance)
            {
                _locator.ReplaceSingleton(instance);
            }
        }
    }
}
