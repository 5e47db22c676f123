/*
 * Builds an arc section from two adjacent DA40 lines when the start line has a nonzero radius and
 * a zero clothoid parameter. The stored radius is the absolute value, and its sign sets the
 * rotation.
 */
using FileConverter.Models.DA40;
using FileConverter.Models.LandXML;
using Teigha.Geometry;

namespace FileConverter.Services.DA40.Models.Loaders.Core;

internal class DA40ArcRead : DA40Read
{
    public override bool IsMySection(DA40FileLineData data) => !IsZero(data.Radius) && IsZero(data.ClothoideA);

    protected override DA40Section CreateSection(DA40FileLineData current, DA40FileLineData next)
    {
        var section = new DA40Curve();
        ReadSectionBase(current, next, section);
            
        section.Radius = Math.Abs(current.Radius);
        // A radius of +300 gives Clockwise and -300 gives CounterClockwise, each with Radius 300.
        section.Rotation = current.Radius > 0 ? Rotation.Clockwise : Rotation.CounterClockwise;

        return section;
    }
}
