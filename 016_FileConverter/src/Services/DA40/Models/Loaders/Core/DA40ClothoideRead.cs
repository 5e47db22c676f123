/*
 * Builds a clothoid section from two adjacent DA40 lines whenever the start line has a nonzero
 * clothoid parameter. It takes A and the start radius from the start line and the end radius from
 * the next line.
 */
using FileConverter.Models.DA40;
using FileConverter.Models.LandXML;

namespace FileConverter.Services.DA40.Models.Loaders.Core;

internal class DA40ClothoideRead : DA40Read
{
    public override bool IsMySection(DA40FileLineData data) => !IsZero(data.ClothoideA);

    protected override DA40Section CreateSection(DA40FileLineData current, DA40FileLineData next)
    {
        var section = new DA40Clothoide();
        ReadSectionBase(current, next, section);
            
        section.A = Math.Abs(current.ClothoideA);
        section.StartRadius = Math.Abs(current.Radius);
        // The end radius comes from the following line, so a spiral into a tangent gets 0 there.
        section.EndRadius = Math.Abs(next.Radius);
        // The sign of A alone sets the rotation: positive is Clockwise and negative is
        // CounterClockwise.
        section.Rotation = current.ClothoideA > 0 ? Rotation.Clockwise : Rotation.CounterClockwise;
        return section;
    }
}
