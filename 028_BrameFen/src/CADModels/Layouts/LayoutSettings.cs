/*
 * Enums for where sewage colors come from and how pipes are drawn, from none to double lines with
 * widths.
 */
using Newtonsoft.Json;
using BrameFen.CADModels.SewageColors;

namespace BrameFen.CADModels.Layouts
{
    public enum SewageColorSource : int
    {
        Entwaesserungsart,
        Custom
    }


    public enum PipeDrawMode
    {
        None,
        SingleLine,
        SingleLineWidth,
        DoubleLine,
        DoubleLineOuterWidth,
        DoubleLineAllWidth
    }
}
