/*
 * Writes a DA40 clothoide into the shared Buffer: the parameter A and the start radius at the
 * section start, and the end radius at the section end, all signed by direction.
 */
using FileConverter.Models.DA40;
using FileConverter.Services.DA40.Models.Loaders.Core;

namespace FileConverter.Services.Converters.LandXML_DA40.Loaders
{
    internal class DA40ClothoideWrite : DA40Write
    {
        public DA40ClothoideWrite() { }

        public override bool IsMySection(DA40Section section)
        {
            return section is DA40Clothoide;
        }

        protected override void FillInternal(DA40Section section)
        {
            var clothoide = (DA40Clothoide)section;
            // Clockwise keeps the sign and counter-clockwise negates it; for example, A 100 and
            // start radius 300 counter-clockwise become -100 and -300.
            var rot = clothoide.Rotation == Models.LandXML.Rotation.Clockwise ? 1 : -1;
            Buffer.ClothoideA = rot * clothoide.A;
            Buffer.Radius = rot * clothoide.StartRadius;
        }

        protected override void FillEndInternal(DA40Section section)
        {
            var clothoide = (DA40Clothoide)section;
            var rot = clothoide.Rotation == Models.LandXML.Rotation.Clockwise ? 1 : -1;
            Buffer.Radius = rot * clothoide.EndRadius;
        }
    }
}
