/*
 * Registers the CAD-side services with the dependency-injection container: one shared pipe
 * calculation helper, a new colour object and entity data manager on each request, and a factory
 * that, given a Bricscad document, builds a MainPathWithArcs for that document.
 */
using GlobalDependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using BrameFen.CADModels;
using BrameFen.CADModels.MainPathCreator;
using BrameFen.CADModels.MainPathCreator.PathWithArcs;
using BrameFen.CADModels.SewageColors;
using BrameFen.Networks;
using System;

namespace BrameFen
{
    internal class DiModuleCad : BaseDiModuleCad
    {
        protected override void LoadModule(IServiceCollection services)
        {
            services.AddSingleton<IPipeCalculatorHelper, PipeCalculationHelper>();
            services.AddTransient<IColors, DefaultColor>();
            services.AddTransient<Func<Bricscad.ApplicationServices.Document, ICreateMainPath>>((sp) => (Bricscad.ApplicationServices.Document doc) => new MainPathWithArcs(doc));
            services.AddTransient<EntityDataManager>();
        }
    }
}
