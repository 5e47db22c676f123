/*
 * Same contract as BaseDIModule, but loaded through GlobalDI.LoadModuleCad, which skips types that
 * are already loaded.
 */
using Microsoft.Extensions.DependencyInjection;

namespace GlobalDependencyInjection
{
    public abstract class BaseDiModuleCad
    {
        protected abstract void LoadModule(IServiceCollection services);
        internal void Load(IServiceCollection services) =>
            LoadModule(services);
    }
}
