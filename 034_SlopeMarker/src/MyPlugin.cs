/*
 * Registers the plugin with BricsCAD through IExtensionApplication. Both the load and unload hooks
 * are empty, so loading or unloading the assembly runs no setup or teardown code here.
 */
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Services;
using SlopeMarker.ViewModels;
using SlopeMarker.ViewModels.AdjustPolylines;
using SlopeMarker.Views;
using System.Windows;
using System.Windows.Interop;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = Bricscad.ApplicationServices.Application;

namespace SlopeMarker
{
    public class MyPlugin : IExtensionApplication
    {
        void IExtensionApplication.Initialize()
        {
        }

        void IExtensionApplication.Terminate()
        {
        }
    }
}
