using Bricscad.ApplicationServices;
using CadPlugin.Commands;
using CadPlugin.Commands.Private;
using CadPlugin.Common;
using Teigha.Runtime;

[assembly: CommandClass(typeof(CadPlugin.MyCommands))]

namespace CadPlugin
{
    /// <summary>
    /// The plug-in's commands: each hands the active drawing to the entry method of its job.
    /// Names are "123" + the command class's name (+ the action where a class has several).
    /// </summary>
    public partial class MyCommands
    {
        /// <summary>
        /// Read on every call, so each command works on the drawing active at that moment.
        /// </summary>
        static Document Doc => Application.DocumentManager.MdiActiveDocument;

        /// <summary>Hooked to each document by MyPlugin: the end of every command goes to the trace log.</summary>
        public static void MdiActiveDocument_CommandEnded(object sender, CommandEventArgs e) => MyLog.MyTraceSource.Information($"Command {e.GlobalCommandName} ended");

        [CommandMethod("123Ascii")]
        public static void Ascii() => Commands.Ascii.Invoke(Doc);

        /// <summary>
        /// Three commands share AlkisNAS. Each call makes a fresh instance, and the commands differ
        /// only in the run method.
        /// </summary>
        [CommandMethod("123AlkisNAS")]
        public static void AlkisNAS() => new Commands.AlkisNAS().RunActivated(Doc);

        [CommandMethod("123AlkisNASFree")]
        public static void AlkisNASFree() => new Commands.AlkisNAS().RunFree(Doc);

        [CommandMethod("123AlkisNASTrack")]
        public static void AlkisNASTrack() => new Commands.AlkisNAS().RunTrack(Doc);

        [CommandMethod("123Align")]
        public static void Align() => Commands.Align.Invoke(Doc);

        [CommandMethod("123Bogen3d")]
        public static void Bogen3d() => Commands.Bogen3d.ArcTo3dPolyline(Doc);

        [CommandMethod("123BreakPolyline")]
        public static void BreakPolyline() => Commands.BreakPolyline.Break(Doc);

        [CommandMethod("123BlockExplode")]
        public static void BlockExplode() => Commands.BlockExplode.StartSelectedBlock(Doc);

        [CommandMethod("123Attr")]
        public static void Attr() => Commands.Attr.Start(Doc);

        [CommandMethod("123BlockExport")]
        public static void BlockExport() => Commands.BlockExport.InvokeNew(Doc);

        [CommandMethod("123BlockAttributeManager")]
        public static void BlockAttributeManager() => Commands.BlockAttributeManager.Invoke(Doc);

        [CommandMethod("123PointReduction")]
        public static void PointReduction() => CadPlugin.PointReduction.PointReductionCommand.Run(Doc);

        /// <summary>
        /// The same command class as 123PointReduction, entered through its performance tests.
        /// </summary>
        [CommandMethod("123PointReductionTests")]
        public static void PointReductionTests() => CadPlugin.PointReduction.PointReductionCommand.RunPerformanceTests(Doc);

        [CommandMethod("123PositionMaker")]
        public static void PositionMaker() => CadPlugin.PositionMaker.Models.CadInterface.CadPositionManager.Start(Doc);

        [CommandMethod("123BlockRotation")]
        public static void BlockRotation() => BlockRotationCommand.Run(Doc);

        [CommandMethod("123QSectionsConnect")]
        public static void QSectionsConnect() => Commands.QSectionsConnect.Run(Doc);

        [CommandMethod("123Offset3d")]
        public static void Offset3d() => CadPlugin.Offset3d.Offset3dPolyline.Apply(Doc);

        [CommandMethod("123Polyred2")]
        public static void Polyred2() => CadPlugin.Polyred2.InterpolateCurve.Run(Doc);

        [CommandMethod("123CleanPolyline")]
        public static void CleanPolyline() => CadPlugin.CleanPolyline.CleanPl.RunUser(Doc);

        [CommandMethod("123DuplicatePointsRemoval")]
        public static void DuplicatePointsRemoval() => CadPlugin.DuplicatePointsRemoval.DuplicatesManager.Run(Doc);

        /// <summary>
        /// A new instance on each run, so no state carries over between runs.
        /// </summary>
        [CommandMethod("123PointGeneration")]
        public static void PointGeneration() => new CadPlugin.PointGeneration.Generator(Doc).Run();

        [CommandMethod("123DTMBalance")]
        public static void DTMBalance() => new CadPlugin.DTMBalance.DTMBalancer().Command_DTMBalance(Doc);

        [CommandMethod("123Clothoide")]
        public static void Clothoide() => CadPlugin.Clothoide.ClothoideManager.DrawCLI(Doc);

        [CommandMethod("123ClothoideFixed")]
        public static void ClothoideFixed() => CadPlugin.Clothoide.ClothoideManager.DrawFixed(Doc);

        [CommandMethod("123SpecialAsciiLoader")]
        public static void SpecialAsciiLoader() => Commands.SpecialAsciiLoader.Start(Doc);

        [CommandMethod("123AxOrtho66")]
        public static void AxOrtho66() => Commands.AxOrtho66.LoadStation3DPolylines(Doc);

        [CommandMethod("123Labels")]
        public static void Labels() => Commands.Labels.DisplayLabel(Doc);

        [CommandMethod("123LabelsRefresh")]
        public static void LabelsRefresh() => Commands.Labels.Refresh(Doc);

        [CommandMethod("123LabelsClear")]
        public static void LabelsClear() => Commands.Labels.Clear(Doc);

        [CommandMethod("123LabelsClearProfilerData")]
        public static void LabelsClearProfilerData() => Commands.Labels.ClearProfilerData(Doc);

        /// <summary>
        /// Command names must be unique within the plug-in. This one and 123ExtensionDic differ
        /// only in length and call different classes.
        /// </summary>
        [CommandMethod("123ExtensionDictionary")]
        public static void ExtensionDictionary() => Commands.ExtensionDictionary.CheckXData(Doc);

        [CommandMethod("123ExtensionDic")]
        public static void ExtensionDic() => Commands.Private.ExtensionDic.ShowForObject(Doc);

        /// <summary>
        /// The toolbars take no document; they open on their own.
        /// </summary>
        [CommandMethod("123HatchToolbar")]
        public static void HatchToolbarShow() => HatchToolbar.ToolbarShow();

        [CommandMethod("123HatchToolbarExportExtensionDic")]
        public static void HatchToolbarExportExtensionDic() => HatchToolbar.ExportExtensionDic(Doc);

        [CommandMethod("123LinetypeToolbar")]
        public static void LinetypeToolbarShow() => LinetypeToolbar.ToolbarShow();

        [CommandMethod("123LinetypeToolbarExportExtensionDic")]
        public static void LinetypeToolbarExportExtensionDic() => LinetypeToolbar.ExportExtensionDic(Doc);

        /// <summary>
        /// Runs without the active document.
        /// </summary>
        [CommandMethod("123RectangleAlgorithmTest")]
        public static void RectangleAlgorithmTest() => Commands.Private.RectangleAlgorithmTest.TestRectangle();

        [CommandMethod("123NODExport")]
        public static void NODExport() => Common.NODExport.ExportNODToFile(Doc);

        [CommandMethod("123CadToInventory")]
        public static void CadToInventory() => Commands.CadToInventory.Invoke(Doc);

        /// <summary>
        /// Takes no document argument.
        /// </summary>
        [CommandMethod("123CheckEntityCreator")]
        public static void CheckEntityCreator() => Commands.CheckEntityCreator.Start();

        [CommandMethod("123SewagePipe")]
        public static void SewagePipe() => SewageElementsStandaloneDrawer.CreatePipe(Doc);

        [CommandMethod("123SewageShaft")]
        public static void SewageShaft() => SewageElementsStandaloneDrawer.CreateShaft(Doc);

        /// <summary>
        /// The plain name 123CreatePipe is the downstream variant. Only the upstream one names its
        /// direction.
        /// </summary>
        [CommandMethod("123CreatePipe")]
        public static void CreatePipeDownstream() => Sewage.Create.CreatePipe.Start(Doc, Sewage.Create.Settings.WaterDirection.Downstream);

        [CommandMethod("123CreatePipeUpstream")]
        public static void CreatePipeUpstream() => Sewage.Create.CreatePipe.Start(Doc, Sewage.Create.Settings.WaterDirection.Upstream);

        /// <summary>
        /// The diagnostics commands take no document argument.
        /// </summary>
        [CommandMethod("123DiagnosticsDTMLoad")]
        public static void DiagnosticsDTMLoad() => KHNeu._Diagnostics.DiagnosticsDTM.LoadDTM();

        [CommandMethod("123DiagnosticsDTMSection")]
        public static void DiagnosticsDTMSection() => KHNeu._Diagnostics.DiagnosticsDTM.MarkTrianglesForSection();

        [CommandMethod("123DiagnosticsDTMTrackPoint")]
        public static void DiagnosticsDTMTrackPoint() => KHNeu._Diagnostics.DiagnosticsDTM.TrackPoint();

        [CommandMethod("123KHNeu")]
        public static void KHNeuStart() => CadPlugin.KHNeu.Commands.KHNeuCommand.Start(Doc);

        /// <summary>
        /// Upstream creation through its test entry, separate from 123CreatePipeUpstream.
        /// </summary>
        [CommandMethod("123CreatePipeUpstreamTest")]
        public static void CreatePipeUpstreamTest() => Sewage.Create.CreatePipe.StartUpstream_Test(Doc);

        /// <summary>
        /// These test commands take no document argument.
        /// </summary>
        [CommandMethod("123KeywordTests")]
        public static void KeywordTests() => Commands.Private.KeywordTests.TestKeyword();

        [CommandMethod("123MeshPipeTest")]
        public static void MeshPipeTest() => Commands.Private.MeshPipeTest.Invoke();

        [CommandMethod("123SolidPipeTransformTest")]
        public static void SolidPipeTransformTest() => Commands.Private.SolidPipeTransformTest.Invoke();

        /// <summary>
        /// The first three Ksopt commands take the document. Those below take none.
        /// </summary>
        [CommandMethod("123Ksopt")]
        public static void Ksopt() => KsoptCommands.StartKSoptNew(Doc);

        [CommandMethod("123KsoptFromBlocks")]
        public static void KsoptFromBlocks() => KsoptCommands.StartKSoptNewFromBlocks(Doc);

        [CommandMethod("123KsoptEdit")]
        public static void KsoptEdit() => KsoptCommands.StartKSoptEdit(Doc);

        [CommandMethod("123KsoptLoadIsybau")]
        public static void KsoptLoadIsybau() => KsoptCommands.CommandKSOPT_LoadIsybau();

        [CommandMethod("123KsoptCreatePath")]
        public static void KsoptCreatePath() => KsoptCommands.CommandKSOPT_CreatePath();

        [CommandMethod("123KsoptSaveIsybau")]
        public static void KsoptSaveIsybau() => KsoptCommands.CommandKSOPT_SaveIsybau();

        [CommandMethod("123KsoptRefreshAllLS")]
        public static void KsoptRefreshAllLS() => KsoptCommands.RefreshAllLS();
    }
}
