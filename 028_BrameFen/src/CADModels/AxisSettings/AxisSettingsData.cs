using BrameFen.Views;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.AxisSettings
{
    /// <summary>
    /// We have to create another object for store temporary data.
    /// </summary>
    public class AxisSettingsData
    {
        public bool IsSelected => !AxisPlId.IsNull;
        public ObjectId AxisPlId { get; set; }
        

        public void AssignFrom(AxisSettingsData source)
        {
            this.AxisPlId = source.AxisPlId;
            // An id erased since it was stored becomes Null, so IsSelected turns false.
            if (this.AxisPlId.IsErased) this.AxisPlId = ObjectId.Null;
        }
    }
}
