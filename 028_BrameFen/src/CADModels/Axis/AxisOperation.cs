/*
 * Sets the DMP height of each main-path shaft from the points that LSManager.GetAxisZOnGradient
 * returns for an axis index, then recomputes each shaft's total depth.
 */
using Bricscad.ApplicationServices;
using MyLog;
using MyUtilities.Geometry;
using BrameFen.SewageElements;
using BrameFen.Networks;
using System.Linq;

using BrameFen.CADModels.LSection;
using BrameFen.Networks.NetworkItems;

namespace BrameFen.CADModels.Axis
{
    class AxisOperation
    {
        public static void ApplyAxisHeight(Document doc, SewageNetwork network)
        {
            var layerName = LSManager.GetTerrain(network);
        }

        public static void ApplyAxisHeight(Document doc, int lsIndex, SewageNetwork network)
        {
            var shafts = network.GetMainPathShafts().ToArray();

            var shaftPoints = shafts.Select(x => x.CenterSMP).ToArray();
            var cadPoints = shaftPoints.Select(x => CADGraphicsConverter.ToCADPoint(x)).ToArray();

            // Points are sent in main-path order and the result is matched to shafts by index. A
            // null result leaves every shaft unchanged.
            var newZs = LSManager.GetAxisZOnGradient(doc, lsIndex, cadPoints);
            if (newZs!=null)
            {
                for (int i = 0; i < newZs.Length; i++)
                {
                    var ele = shafts[i];
                    ele.CenterDMP = CADGraphicsConverter.FromCADPoint(newZs[i]);
                    // Depth is DMP Z minus SMP Z; for example, DMP at 102.5 and SMP at 100.0 give
                    // 2.5.
                    ele.TotalDepth = ele.CenterDMP.Z - ele.CenterSMP.Z;
                }
            }
        }
    }
}
