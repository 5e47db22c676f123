/*
 * Builds a straight section when the start line has both radius and clothoid parameter within 1E-6
 * of zero. It copies only the shared start, end and length values.
 */
using FileConverter.Models.DA40;
using FileConverter.Models.LandXML;
using Teigha.Geometry;

namespace FileConverter.Services.DA40.Models.Loaders.Core;

internal class DA40LineRead : DA40Read
{
    public override bool IsMySection(DA40FileLineData data) => IsZero(data.Radius) && IsZero(data.ClothoideA);

    protected override DA40Section CreateSection(DA40FileLineData current, DA40FileLineData next)
    {
        var section = new DA40Line();
        ReadSectionBase(current, next, section);

        return section;
    }
}
