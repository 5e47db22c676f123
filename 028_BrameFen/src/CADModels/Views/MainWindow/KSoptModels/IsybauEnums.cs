/*
 * Enums for the main window: the drawing mode, whose German display names sit in Description
 * attributes, and what kind of element, pipe, shaft or path is currently selected.
 */
using BrameFen.CADModels.SewageColors;
using BrameFen.Networks.NetworkItems;
using BrameFen.Views.MainWindow;
using System.ComponentModel;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    #region Enums
    /// <summary>
    /// Description texts are display names; the member names are what code compares.
    /// </summary>
    public enum DrawMode
    {
        [Description("Schemazeichnung Regel")]
        Mode2d,
        [Description("Entwurfszeichnung")]
        Mode3d,
        [Description("3D")]
        ModeVisual
    }

    public enum MainSelection
    {
        None,
        Pipe,
        Shaft
    }

    public enum PipeSelection
    {
        Main,
        Connection,
        Input
    }

    public enum ShaftSelection
    {
        Main,
        Connection,
        ConnectionFake
    }

    public enum CurrentPathSelection
    {
        None,
        Main,
        Connection
    }
    #endregion
}
