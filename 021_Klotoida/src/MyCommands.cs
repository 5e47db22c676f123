/*
 * Registers two drawing commands that work on the axis data held by AxisManager. Both point the
 * shared Helper.editor and Helper.database at the active document, load the axes from the drawing,
 * run one action, refresh the nodes and write the state back. "Axis" lets a modal dialog choose
 * the action and its parameter. "AutoAchse" runs the automatic entity addition directly.
 */
using Teigha.Runtime;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System.Linq;
using Bricscad.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Windows.Controls;
using Utility;

namespace Klotoida
{
    public class MyCommands
    {
        public static int version = 2;
        [CommandMethod("Axis")]
        public static void CommandAxis()
        {
            // Base editor from Bricscad application
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            Database database = Application.DocumentManager.MdiActiveDocument.Database;
            // ObjectSelector.GetNumber and SelectPoint(ref) prompt through Helper.editor rather
            // than the active document, so these static fields are set here, before any axis
            // action runs.
            Helper.editor = editor;
            Helper.database = database;
            // The axes are kept in the drawing (NOD "123AXIS"): read before, written after.
            Axis.AxisManager.LoadFromDB();
            Axis.NewAxisDIalog dialog = new Axis.NewAxisDIalog();
            // ShowDialog blocks until the dialog closes. The chosen action then comes from
            // dialog.Operation, and the file-based actions read dialog.filePath.
            dialog.ShowDialog();
            switch (dialog.Operation)
            {
                // Closing the dialog with no action returns before RefreshNodes and UpdateXrecord,
                // so nothing is written back to the drawing.
                case AxisCommandType.NoAction:
                    return;
                case AxisCommandType.NewAxis:
                    Axis.AxisManager.Instance.NewAxis();
                    break;
                case AxisCommandType.SelectAxis:
                    Axis.AxisManager.Instance.SelectAxis();
                    break;
                case AxisCommandType.DeleteAxis:
                    Axis.AxisManager.Instance.DeleteAxis();
                    break;
                case AxisCommandType.AddEntity:
                    Axis.AxisManager.Instance.AddEntity();
                    break;
                case AxisCommandType.DeleteEntity:
                    Axis.AxisManager.Instance.DeleteEntity();
                    break;
                case AxisCommandType.CreateClothoide:
                    Axis.AxisManager.Instance.CreateClothoide();
                    break;
                case AxisCommandType.CreateEggClothoide:
                    Axis.AxisManager.Instance.CreateEggClothoide();
                    break;
                case AxisCommandType.CreateArc:
                    Axis.AxisManager.Instance.CreateArc();
                    break;
                case AxisCommandType.CreateVendeClothoide:
                    Axis.AxisManager.Instance.CreateVendeClothoide();
                    break;
                case AxisCommandType.Import:
                    Axis.AxisManager.Instance.Import(dialog.filePath);
                    break;
                case AxisCommandType.Export:
                    Axis.AxisManager.Instance.Export(dialog.filePath);
                    break;
                case AxisCommandType.ExportXml:
                    Axis.AxisManager.Instance.ExportXml(dialog.filePath);
                    break;
                case AxisCommandType.ExportIdmvu:
                    Axis.AxisManager.Instance.ExportIdmvu(dialog.filePath);
                    break;
                case AxisCommandType.ExportPrint:
                    Axis.AxisManager.Instance.ExportPrint(dialog.filePath);
                    break;
                case AxisCommandType.CreateVerbundClothoide:
                    Axis.AxisManager.Instance.CreateVerbundClothoides();
                    break;
                // The dialog also fills the parameters: rename takes its new name from
                // StringParameter, and SetStartPoint takes its value from DoubleParameter.
                case AxisCommandType.RenameAxis:
                    Axis.AxisManager.Instance.RenameAxis(dialog.StringParameter);
                    break;
                case AxisCommandType.SetStartPoint:
                    Axis.AxisManager.Instance.SetStartingPoint(dialog.DoubleParameter);
                    break;
                case AxisCommandType.ReverseElements:
                    Axis.AxisManager.Instance.ReverseElements();
                    break;
                case AxisCommandType.ImportS40:
                    Axis.AxisManager.Instance.ImportS40(dialog.filePath);
                    break;
                case AxisCommandType.ExportS40:
                    Axis.AxisManager.Instance.ExportS40(dialog.filePath);
                    break;
                case AxisCommandType.ImportLandXML:
                    Axis.AxisManager.Instance.ImportLandXML(dialog.filePath);
                    break;
                case AxisCommandType.ExportLandXml:
                    Axis.AxisManager.Instance.ExportLandXml(dialog.filePath);
                    break;
                case AxisCommandType.ConvertLandXML:
                    // For ConvertLandXML, StringParameter chooses the dialog: exactly "DA" opens
                    // ConvertDAToLandXML, and any other value opens ConvertLandXMLDialog.
                    if (dialog.StringParameter == "DA")
                        new Axis.Views.ConvertDAToLandXML().ShowDialog();
                    else
                        new Axis.Views.ConvertLandXMLDialog().ShowDialog();
                    break;
            }
            // Nodes are refreshed only while an axis is active. The write-back below runs in both
            // cases.
            if (Axis.AxisManager.Instance.activeAxis == null)
            {
            
            }
            else
                Axis.AxisManager.Instance.RefreshNodes();
            // Writing the Xrecord last stores whatever the action changed. Every case except
            // NoAction reaches this line.
            Axis.AxisManager.Instance.UpdateXrecord();
        }
        /// <summary>
        /// Repeats the set-up of CommandAxis without a dialog: load from the drawing, add entities
        /// automatically, refresh the nodes and write back. Unlike CommandAxis, this calls
        /// RefreshNodes whatever activeAxis holds.
        /// </summary>
        [CommandMethod("AutoAchse", CommandFlags.Redraw)]
        public static void CommandAuto()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            Database database = Application.DocumentManager.MdiActiveDocument.Database;
            // Helper's fields are reassigned on every run because the active document may differ
            // between calls.
            Helper.editor = editor;
            Helper.database = database;
            Axis.AxisManager.LoadFromDB();
            Axis.AxisManager.Instance.AutoAddEntity();
            Axis.AxisManager.Instance.RefreshNodes();
            Axis.AxisManager.Instance.UpdateXrecord();
        }


    }
}
