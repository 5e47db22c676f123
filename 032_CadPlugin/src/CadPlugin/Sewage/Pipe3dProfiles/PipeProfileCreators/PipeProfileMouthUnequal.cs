/*
 * Supplies geometry for the unequal mouth profile through a lazily created shared instance. It
 * reuses PipeProfileBases.MouthProfile for width and outline exactly as the regular mouth creator
 * does. Only Diameter is read, so Height does not affect the result.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileMouthUnequal : IPipeProfileCreator
    {
        static PipeProfileMouthUnequal _Instance;

        public static PipeProfileMouthUnequal Instance { get { if (_Instance == null) _Instance = new PipeProfileMouthUnequal(); return _Instance; } }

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
