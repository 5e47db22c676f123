/*
 * Supplies circular cross-section geometry through a lazily created shared instance. The total
 * width is simply the diameter, the outline comes from PipeProfileBases.CircleProfile, and the
 * center offset is that profile's bottom value for the same diameter.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileCircle : IPipeProfileCreator
    {
        private static PipeProfileCircle _Instance;

        public static PipeProfileCircle Instance
        {
            get { if (_Instance == null) _Instance = new PipeProfileCircle(); return _Instance; }
        }


        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            return pipeParameters.Diameter;
        }

        /// <summary>
        /// Success is judged only by whether CircleProfile returned a non-null profile.
        /// </summary>
        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profile = PipeProfileBases.CircleProfile.CreateProfile(pipeParameters.Diameter);
            entities.Add(new ComplexSolidProfileManager(profile));
            return profile != null;
        }

        public double CenterOffset(PipeParameters parameters)
        {
            double d = PipeProfileBases.CircleProfile.GetBottom(parameters.Diameter);
            return d;
        }
    }
}
