/*
 * Supplies mouth-shaped cross-section geometry through a lazily created shared instance. Both the
 * total width and the outline come from PipeProfileBases.MouthProfile at the nominal diameter.
 * Success is reported as whether MouthProfile returned a profile.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileMouth : IPipeProfileCreator
    {
        static PipeProfileMouth _Instance;

        public static PipeProfileMouth Instance { get { if (_Instance == null) _Instance = new PipeProfileMouth(); return _Instance; } }

        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            double result = PipeProfileBases.MouthProfile.GetOuterDiameter(pipeParameters.Diameter);
            return result;
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profile = PipeProfileBases.MouthProfile.CreateProfile(pipeParameters.Diameter);

            entities.Add(new ComplexSolidProfileManager(profile));
            return profile != null;
        }
    }
}
