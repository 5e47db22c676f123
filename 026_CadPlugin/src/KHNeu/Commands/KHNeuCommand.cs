using System.Runtime.CompilerServices;
using Bricscad.ApplicationServices;
using CadPlugin.KHNeu.Views;
using CadPlugin.KHNeu.Views.KHNeuModels;
using CadPlugin.Properties;

namespace CadPlugin.KHNeu.Commands
{
    /// <summary>
    /// Starts the house connection planning (KHNeu) in the water direction last used.
    /// </summary>
    public static class KHNeuCommand
    {
        public static void Start(Document doc)
        {
            var model = new KHNeuModel(doc, KHNEU.Default.WaterDirection);
            ShowWindow(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ShowWindow(KHNeuModel model) => Application.ShowModalWindow(new KHNeuWindow(model));
    }
}
