/*
 * Supplies open rectangular cross-section geometry through a lazily created shared instance. Both
 * the total width and the outline are taken from PipeProfileBases.RectangleProfileOpen at the
 * nominal diameter.
 */
using CadPlugin.Common;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators
{
    public class PipeProfileRectangleOpen : IPipeProfileCreator
    {
        static PipeProfileRectangleOpen _Instance;

        public static PipeProfileRectangleOpen Instance { get { if (_Instance == null) _Instance = new PipeProfileRectangleOpen(); return _Instance; } }

        public double GetBaseTotalWidth(PipeParameters pipeParameters)
        {
            double result = PipeProfileBases.RectangleProfileOpen.GetOuterDiameter(pipeParameters.Diameter);
            return result;
        }

        public bool CreateEntityBase(PipeParameters pipeParameters, ComplexSolidEntitiesCollection entities)
        {
            var profile = PipeProfileBases.RectangleProfileOpen.CreateProfile(pipeParameters.Diameter);
            // The manager is added only for a built profile, so false means entities was left
            // unchanged.
            if(profile != null) entities.Add(new ComplexSolidProfileManager(profile));
            return profile != null;
        }
    }
}
