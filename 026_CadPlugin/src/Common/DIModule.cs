/*
 * Registers services for dependency injection: one shared PipeHelper, and a Document that resolves
 * to the currently active drawing.
 */
using global::GlobalDependencyInjection;
using SewageUtilities.Helpers;
using Microsoft.Extensions.DependencyInjection;
using Bricscad.ApplicationServices;

namespace CadPlugin.Common
{
    internal class DIModule : BaseDIModule
    {
        protected override void LoadModule(IServiceCollection services) 
        {
            services.AddSingleton<PipeHelper>();
        }
    }

    internal class DIModuleCad : BaseDiModuleCad
    {
        protected override void LoadModule(IServiceCollection services)
        {
            // Transient, so each resolution reads MdiActiveDocument anew and follows document
            // switches.
            services.AddTransient<Document>(sp => Application.DocumentManager.MdiActiveDocument);
        }
    }
}
