using Teigha.Geometry;
using FileConverter.Models.DA40;

namespace FileConverter.Services.DA40.Models.Loaders.Core;

/// <summary>
/// Base class for writing sections as DA40 line data. Fill writes a section's start values into one
/// reused buffer and FillEnd writes its end values, with subclasses adding their own fields.
/// Callers must take GetLineData after each call, because the next call clears the buffer.
/// </summary>
internal abstract class DA40Write
{
    public abstract bool IsMySection(DA40Section section);
    protected abstract void FillInternal(DA40Section section);
    protected abstract void FillEndInternal(DA40Section section);

    protected readonly DA40FileLineData Buffer = new();

    public DA40FileLineData GetLineData() => Buffer.Clone();
    
    public virtual void Fill(DA40Section previous, DA40Section section)
    {
        // Both Fill and FillEnd reject a section of another type with ArgumentException before the
        // buffer is touched.
        if (!IsMySection(section))
        {
            var txt = $"Section ({section.GetType().Name}) doesn't belong to loader ({this.GetType().Name})";
            throw new ArgumentException(txt);
        }
        Buffer.Clear();
        Buffer.Station = section.StartStation;
        Buffer.Point = section.StartPoint.To2d();
        Buffer.Direction = section.StartDirection.To2d();
        // The start line carries the previous section's length, and 0 when there is none. This is
        // how the reader takes a section's length from its end line.
        Buffer.Length = previous?.Length ?? 0;
        FillInternal(section);
    }

    public virtual void FillEnd(DA40Section section)
    {
        if (!IsMySection(section))
        {
            var txt = $"Section ({section.GetType().Name}) doesn't belong to loader ({this.GetType().Name})";
            throw new ArgumentException(txt);
        }
        Buffer.Clear();
        Buffer.Station = section.EndStation;
        Buffer.Point = section.EndPoint.To2d();
        Buffer.Direction = section.EndDirection.To2d();
        // On the closing line the section's own length is written, since no following line exists
        // to carry it.
        Buffer.Length = section.Length;
        FillEndInternal(section);
    }
}
