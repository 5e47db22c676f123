using FileConverter.Models.DA40;
using Teigha.Geometry;

namespace FileConverter.Services.DA40.Models.Loaders.Core;

/// <summary>
/// Base class for turning a pair of adjacent DA40 lines into a section. ReadSection checks that the
/// start line belongs to this reader and then calls CreateSection. Subclasses call ReadSectionBase
/// there for the common fields and add their own.
/// </summary>
internal abstract class DA40Read
{
    public abstract bool IsMySection(DA40FileLineData data);

    public DA40Section ReadSection(DA40FileLineData current, DA40FileLineData next)
    {
        // A start line that the reader does not accept throws ArgumentException instead of
        // building a wrong section type.
        if (!IsMySection(current))
        {
            var txt = "Section doesn't belong to loader (" + GetType().Name + ")";
            throw new ArgumentException(txt);
        }
        
        var section = CreateSection(current, next);
        return section;
    }

    protected abstract DA40Section CreateSection(DA40FileLineData current, DA40FileLineData next);
    
    protected void ReadSectionBase(DA40FileLineData current, DA40FileLineData next, DA40Section section)
    {
        section.StartStation = current.Station;
        section.StartDirection = current.Direction.To3d(0.0);
        section.StartPoint = current.Point.To3d(0.0);
            
        section.EndStation = next.Station;
        section.EndDirection = next.Direction.To3d();
        section.EndPoint = next.Point.To3d(0.0);

        // A line's length field belongs to the section that ends at that line, which matches the
        // writer putting the previous section's length on each start line.
        section.Length = next.Length;
    }

    /// <summary>
    /// The tolerance is 1E-6, so 5E-7 counts as zero and 2E-6 does not.
    /// </summary>
    protected bool IsZero(double d) => Math.Abs(d) < 1E-6;
}
