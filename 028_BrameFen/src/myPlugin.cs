using KSopt;
using Microsoft.Extensions.DependencyInjection;
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using SharedUtilities.GlobalDependencyInjection;
using System.Collections.Generic;

namespace BrameFen
{
    public class myPlugin : Teigha.Runtime.IExtensionApplication
    {
        public void Initialize()
        {
            // Both modules register IPipeCalculatorHelper, so swapping these two calls may change
            // which implementation resolves.
            GlobalDI.LoadModule<DIModule>();
            GlobalDI.LoadModuleCad<DiModuleCad>();

            string[] allowedCommands =
            {
                "POINT", "LINE", "QNEW", "3DPOLY", "PLINE", "POLYLINE","LAYER" ,
                //bramefen commands
                "3DORBITTRANSPARENT",
                "VIEWCUBEACTION",
                "QUIT",
                "REGEN"
            };

            addAllowedCommands(allowedCommands);


        }

        // In a method of its own: KSoptController holds the WPF editor window, which does not load
        // where WPF is missing (Mono); the DI modules above are loaded all the same.
        static void addAllowedCommands(string[] allowedCommands)
        {
            // Appends rather than replaces, so earlier entries stay; each Initialize call adds
            // these names again.
            KSoptController.allowedCommands.AddRange(allowedCommands);
        }

        public void Terminate()
        {
        }

    }
}
