/*
 * Writes a DA40 curve's radius into the shared Buffer at both the start and the end of the
 * section, signed by direction.
 */
using FileConverter.Models.DA40;
using FileConverter.Services.DA40.Models.Loaders.Core;

namespace FileConverter.Services.Converters.LandXML_DA40.Loaders
{
    internal class DA40ArcWrite : DA40Write
    {
        public DA40ArcWrite() { }

        public override bool IsMySection(DA40Section section)
        {
            return section is DA40Curve;
        }

        protected override void FillInternal(DA40Section section)
        {
            var curve = (DA40Curve)section;
            // Clockwise keeps the sign and counter-clockwise negates it; for example, radius 250
            // counter-clockwise is written as -250.
            var rot = curve.Rotation == Models.LandXML.Rotation.Clockwise ? 1 : -1;
            Buffer.Radius = rot * curve.Radius;
        }

        protected override void FillEndInternal(DA40Section section)
        {
            var curve = (DA40Curve)section;
            var rot = curve.Rotation == Models.LandXML.Rotation.Clockwise ? 1 : -1;
            Buffer.Radius = rot * curve.Radius;
        }
    }
}
