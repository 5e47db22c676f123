/*
 * Read-only drawing options a layout uses: colors, single-line flag, pipe draw mode and color
 * source.
 */
using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.SewageColors;

namespace BrameFen.CADModels
{
    interface ILayoutSettings
    {
        IColors Colors { get; }
        bool DrawSingleLine { get; }
        PipeDrawMode PipeDraw { get; }
        SewageColorSource ColorSource { get; }
    }
}
