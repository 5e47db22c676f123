/*
 * Mutable set of cross-section values for one pipe, preset to a circular profile with wall
 * thickness 0.2 and double-pipe distance 1.0. Clone and ApplyFrom copy the same five values
 * (profile, diameter, height, wall thickness, double-pipe distance), Clone into a new object and
 * ApplyFrom into an existing one.
 */
using Isybau2015.Isybau2015.ReferenceTableEnums;

namespace CadPlugin.Sewage.Pipe3dProfiles
{
    public class PipeParameters
    {
        public PipeProfile Profile { get; set; } = PipeProfile.Circle;
        public double Diameter { get; set; }
        public double Height { get; set; }
        public G200_Kantentyp PipeType { get; set; } = default;
        public double WallThickness { get; set; } = 0.2;
        public double DoublePipeDistance { get; set; } = 1.0;

        public PipeParameters(double diameter = 1.0)
        {
            this.Diameter = diameter;
            this.Height = this.Height;
        }

        public PipeParameters(PipeParameters source)
        {
            this.Profile = source.Profile;
            this.Diameter = source.Diameter;
            this.Height = source.Height;
            this.WallThickness = source.WallThickness;
            this.DoublePipeDistance = source.DoublePipeDistance;
        }


        /// <summary>
        /// Height is set equal to the diameter for a round section; e.g. CreateCircle(0.3) gives
        /// Diameter 0.3, Height 0.3, Profile Circle.
        /// </summary>
        public static PipeParameters CreateCircle(double diameter)
        {
            PipeParameters result = new PipeParameters(diameter);
            result.Height = diameter;
            result.Profile = PipeProfile.Circle;
            return result;
        }

        public PipeParameters Clone()
        {
            return new PipeParameters(this);
        }

        public void ApplyFrom(PipeParameters source)
        {
            this.Profile = source.Profile;
            this.Diameter = source.Diameter;
            this.Height = source.Height;
            this.WallThickness = source.WallThickness;
            this.DoublePipeDistance = source.DoublePipeDistance;
        }

    }
}
