/*
 * Supplies egg-shaped cross-section geometry through a lazily created shared instance. Width,
 * outline and center offset all come from PipeProfileBases.EggProfile at the nominal diameter. As
 * a result, an egg pipe's total width is the outer diameter reported there, not the Diameter value
 * itself.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileEgg : IPipeProfileCreator
    {
        static PipeProfileEgg _Instance;

        public static PipeProfileEgg Instance { get { if (_Instance == null) _Instance = new PipeProfileEgg(); return _Instance; } }

        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            double result = PipeProfileBases.EggProfile.GetOuterDiameter(pipeParameters.Diameter);
            return result;
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profile = PipeProfileBases.EggProfile.CreateProfile(pipeParameters.Diameter);

            var mgr = new ComplexSolidProfileManager(profile);
            entities.Add(mgr);
            return profile != null;
        }

        public double CenterOffset(PipeParameters parameters)
        {
            double  d = PipeProfileBases.EggProfile.GetBottom(parameters.Diameter);
            return d;
        }

    }
}
