/*
 * Supplies the cross-section that the converter maps from the U-shaped ISYBAU code, through a
 * lazily created shared instance. Width and outline come from PipeProfileBases.RectangleProfilArc
 * at the nominal diameter.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileRectangleArc : IPipeProfileCreator
    {
        static PipeProfileRectangleArc _Instance;

        public static PipeProfileRectangleArc Instance { get { if (_Instance == null) _Instance = new PipeProfileRectangleArc(); return _Instance; } }

        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            double result = PipeProfileBases.RectangleProfilArc.GetOuterDiameter(pipeParameters.Diameter);
            return result;
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profile = PipeProfileBases.RectangleProfilArc.CreateProfile(pipeParameters.Diameter);

            // The manager is added only for a built profile, so false means entities was left
            // unchanged.
            if(profile != null) entities.Add(new ComplexSolidProfileManager(profile));
            return profile != null;
        }
    }
}
