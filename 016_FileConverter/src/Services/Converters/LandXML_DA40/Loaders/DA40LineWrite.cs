/*
 * Claims DA40 line sections for writing and leaves both fill hooks empty, so a line sets no radius
 * or clothoide parameter in Buffer.
 */
using FileConverter.Models.DA40;
using FileConverter.Services.DA40.Models.Loaders.Core;

namespace FileConverter.Services.Converters.LandXML_DA40.Loaders
{
    internal class DA40LineWrite : DA40Write
    {
        public DA40LineWrite() { }

        public override bool IsMySection(DA40Section section)
        {
            return section is DA40Line;
        }

        protected override void FillInternal(DA40Section section)
        {
        }

        protected override void FillEndInternal(DA40Section section)
        {
        }
    }
}
