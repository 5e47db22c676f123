/*
 * Supplies closed rectangular cross-section geometry through a lazily created shared instance.
 * Both the total width and the outline are taken from PipeProfileBases.RectangleProfileClosed at
 * the nominal diameter.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileRectangleClosed : IPipeProfileCreator
    {
        static PipeProfileRectangleClosed _Instance;

        public static PipeProfileRectangleClosed Instance { get { if (_Instance == null) _Instance = new PipeProfileRectangleClosed(); return _Instance; } }

        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            double result = PipeProfileBases.RectangleProfileClosed.GetOuterDiameter(pipeParameters.Diameter);
            return result;
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profile = PipeProfileBases.RectangleProfileClosed.CreateProfile(pipeParameters.Diameter);

            // The manager is added only for a built profile, so a false return means entities was
            // left unchanged.
            if(profile != null) entities.Add(new ComplexSolidProfileManager(profile));
            return profile != null;
        }
    }


}
