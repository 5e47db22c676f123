/*
 * Supplies geometry for the unequal egg profile through a lazily created shared instance. It
 * reuses PipeProfileBases.EggProfile for width, outline and center offset exactly as the regular
 * egg creator does. Only Diameter is read, so Height does not change the shape.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileEggUnequal : IPipeProfileCreator
    {
        static PipeProfileEggUnequal _Instance;

        public static PipeProfileEggUnequal Instance { get { if (_Instance == null) _Instance = new PipeProfileEggUnequal(); return _Instance; } }

        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            double result = PipeProfileBases.EggProfile.GetOuterDiameter(pipeParameters.Diameter);
            return result;
        }



        public double CenterOffset(PipeParameters parameters)
        {
            double d = PipeProfileBases.EggProfile.GetBottom(parameters.Diameter);
            return d;
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profile = PipeProfileBases.EggProfile.CreateProfile(pipeParameters.Diameter);

            // The manager is added only when a profile was built, so a failed build leaves
            // entities unchanged and returns false.
            if (profile != null) entities.Add(new ComplexSolidProfileManager(profile));
            return profile != null;
        }
    }
}
