/*
 * Links a jig's cursor input to the pipe planning data. Each point the jig reports becomes the
 * manager's variable point, and the manager recalculates. The resulting outer and pipe end points
 * are written back to the jig, and then DataUpdated is raised for listeners such as the text
 * manager.
 */
using Teigha.Geometry;

using CadPlugin.PipeEntitiesJigs;
using CadPlugin.Sewage.Create;
using CadPlugin.Sewage.Create.AdditionalSettings;
using CadPlugin.Sewage.Create.Settings;


using CadPlugin.Sewage.Plannings;

namespace CadPlugin.Sewage.Plannings
{
    public class JigDataUpdater
    {
        public virtual event System.Action DataUpdated;
        
        public virtual JigDataProvider JigDataProvider { get; private set; }
        public virtual PipeShaftDataManager PipeShaftDataManager { get; private set; }

        public JigDataUpdater(JigDataProvider data, PipeShaftDataManager manager)
        {
            this.PipeShaftDataManager = manager;

            JigDataProvider = data;
            data.UpdateData += Data_UpdateData;
        }

        /// <summary>
        /// Recalculate must run after SetVariablePoint and before the points are read, or the jig
        /// would show results for the previous cursor position. StartPoint and EndPoint take the
        /// data's outer points, while LineStartPoint and LineEndPoint take the pipe's own points.
        /// </summary>
        private void Data_UpdateData(Point3d obj)
        {
            this.PipeShaftDataManager.SetVariablePoint(CADGraphicsConverter.FromCADPoint(obj));
            this.PipeShaftDataManager.Recalculate();

            JigDataProvider.StartPoint = CADGraphicsConverter.ToCADPoint(this.PipeShaftDataManager.Data.StartPoint);
            JigDataProvider.LineStartPoint = CADGraphicsConverter.ToCADPoint(this.PipeShaftDataManager.Data.Pipe.StartPoint);
            JigDataProvider.EndPoint = CADGraphicsConverter.ToCADPoint(this.PipeShaftDataManager.Data.EndPoint);
            JigDataProvider.LineEndPoint = CADGraphicsConverter.ToCADPoint(this.PipeShaftDataManager.Data.Pipe.EndPoint);

            OnDataUpdated();
        }

        private void OnDataUpdated()
        {
            if (DataUpdated != null)
                DataUpdated();
        }
    }
}
