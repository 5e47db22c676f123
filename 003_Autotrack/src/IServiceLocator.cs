/*
 * Declares a disposable service locator contract: services are registered as instances, types,
 * interface-to-implementation pairs or factories, Build is a separate step, and Get resolves them
 * while Rebind replaces one with a constant.
 */
using System;

namespace Autotrack;

public interface IRebindBuilder<T> where T : class
{
    void ToConstant(T instance);
}

public interface IServiceLocator : IDisposable
{
    T Get<T>() where T : class;
    IRebindBuilder<T> Rebind<T>() where T : class;

    void RegisterInstance<T>(T instance) where T : class;
    void RegisterSingleton<TService>() where TService : class;
    void RegisterSingleton<TService, TImplementation>() where TImplementation : class, TService where TService : class;
    void RegisterSingleton<TService>(Func<TService> factory) where TService : class;

    void Build();
}
