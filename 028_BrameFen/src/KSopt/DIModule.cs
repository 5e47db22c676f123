/*
 * Registers the KSopt module's services with the dependency-injection container, each as a
 * singleton so that every resolution shares one instance: the straight pipe calculation helper,
 * the pipe calculations, the Isybau element selection controller and the connection position
 * controller.
 */
using Microsoft.Extensions.DependencyInjection;
using GlobalDependencyInjection;
using BrameFen.Isybau;
using BrameFen.Networks;
using BrameFen.SewageElements;
using BrameFen.Isybau.SelectionViews;
using BrameFen.Views.ConnectionPositionsViews;

namespace KSopt
{
    class DIModule : BaseDIModule
    {
        protected override void LoadModule(IServiceCollection services)
        {
            services.AddSingleton<IPipeCalculatorHelper, StraightPipeCalculationHelper>();
            services.AddSingleton<PipeCalculations>();
            services.AddSingleton<IIsybauElementSelection, SelectionController>();
            services.AddSingleton<ConnectionPositionController>();
        }
    }
}
