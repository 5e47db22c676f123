/*
 * Supplies ring-shaped cross-section geometry, used for the double-walled circular code, through a
 * lazily created shared instance. Width and outline come from PipeProfileBases.CircleRingProfile
 * at the nominal diameter.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileRing : IPipeProfileCreator
    {
        static PipeProfileRing _Instance;

        public static PipeProfileRing Instance { get { if (_Instance == null) _Instance = new PipeProfileRing(); return _Instance; } }


        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            double result = PipeProfileBases.CircleRingProfile.GetOuterDiameter(pipeParameters.Diameter);
            return result;
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profile = PipeProfileBases.CircleRingProfile.CreateProfile(pipeParameters.Diameter);
            // The manager is added only for a built profile; false means entities was left
            // unchanged.
            if(profile != null) entities.Add(new ComplexSolidProfileManager(profile));
            return profile != null;
        }
    }
}
