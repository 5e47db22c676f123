/*
 * Base class for modules that add registrations to a service collection; GlobalDI.LoadModule
 * creates one and calls Load.
 */
using Microsoft.Extensions.DependencyInjection;

namespace GlobalDependencyInjection
{
    public abstract class BaseDIModule
    {
        protected abstract void LoadModule(IServiceCollection services);

        internal void Load(IServiceCollection services) =>
            LoadModule(services);
    }
}
