/*
 * Creates the CAD layers the import draws on: only the final polyline layer normally, or every
 * layer constant when diagnostics are on.
 */
using CadPlugin.Common;
using System.Reflection;
using Teigha.DatabaseServices;

namespace FileConverter.Models.LandXML;

static class LandXMLLayers
{
    public const string LayerPlFinal = "123_LandXML_Import";
    public const string LayerPlPoints = "123_Debug_Axis_PL_Points";
    public const string LayerHelpStructures = "123_Debug_Axis_HelpStructures";
    public const string LayerHelpStructuresSpiral = "123_Debug_Axis_HelpStructures_Spiral";
    public const string LayerSectionMarks = "123_Debug_Axis_SectionMarks";
    public const string LayerStartDirections = "123_Debug_Axis_Directions_Start";
    public const string LayerEndDirections = "123_Debug_Axis_Directions_End";


    public static void Initialize(Database db, bool drawDiagnostics)
    {
        List<string> layerNames = new();
        if (drawDiagnostics)
        {
            // Reflection picks up every public static field, so any new public const string
            // becomes a layer automatically. GetRawConstantValue throws on fields that are not
            // const.
            layerNames = typeof(LandXMLLayers)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(x => x.GetRawConstantValue() as string)
                .Where(x => x != null)
                .ToList();
        }
        else
        {
            layerNames.Add(LayerPlFinal);
        }

        layerNames.ForEach(x => CADLayerHelper.AddLayerIfDoesntExist(db, x));
    }
}
