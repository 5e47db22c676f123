/*
 * Turns one LandXML spiral section into a world-space polyline point list by running the clothoid
 * stages in order.
 */
using Bricscad.ApplicationServices;
using FileConverter.Axis.Models;
using FileConverter.Models.LandXML.Calculations.Stages;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace FileConverter.Models.LandXML.Calculations.Stages;

class StageManager
{
    public static List<Point3d> GetInterpolatedPoints(Document doc, LandXMLSectionSpiral section, double interval, bool diagnostics)
    {
        var data = ClothoideStageData.CreateFrom(section);

        var applier_stage1 = new Clothoide.Calculations.Stages.Stage1_Reverse();
        var applier_stage2 = new Clothoide.Calculations.Stages.Stage2_CoordinateSystem();
        var applier_stage3 = new Stage3_Calculation();

        // apply all stages
        applier_stage1.Apply(data);
        // Stage 3 needs the data after stages 1 and 2 have rewritten it. The reverts then run in
        // the opposite order, so the local points are mapped back through each stage.
        applier_stage2.Apply(data);
        var final_res = applier_stage3.Apply(data, interval);

        // apply inverse stages
        applier_stage2.Revert(data, final_res);
        applier_stage1.Revert(data, final_res);

        // Stage 3 leaves out both ends of the curve, so the section's exact start and end points
        // are added here.
        final_res.Points.Insert(0, section.StartPoint);
        final_res.Points.Add(section.EndPoint);

        // gather debug data for diagnosting
        if (diagnostics) Clothoide.FinalClothoideDrawer.Draw(doc, data, final_res, applier_stage2.LocalWorld, true, true);

        // return result
        return final_res.Points;
    }
}
