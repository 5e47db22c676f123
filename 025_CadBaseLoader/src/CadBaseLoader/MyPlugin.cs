/*
 * Acts as the BricsCAD extension entry point: initialization hands all loading to
 * PluginLoader.LoadMainPlugin, and termination does nothing.
 */
using System;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Geometry;
using Teigha.Geometry;


namespace CadBaseLoader
{
    public class MyPlugin : Teigha.Runtime.IExtensionApplication
    {
        void Teigha.Runtime.IExtensionApplication.Initialize()
        {
            try
            {
                PluginLoader.LoadMainPlugin();
            }
            catch(Exception ex)
            {
                // A missing Libraries_8 folder surfaces here as the type initializer's exception
                // and is printed to the command line.
                Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("Loading exception: " + ex.ToString());
            }
        }

        void Teigha.Runtime.IExtensionApplication.Terminate()
        {
        }
    }
}
