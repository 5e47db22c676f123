/*
 * Settings for one drawing run. MainService reads LineStep and DrawDiagnostics itself and hands
 * the whole config to the line drawer, including the short-line layer, width scale and colour.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace SlopeMarker.Markings.Models;

public class PathConfig
{
    public double LineStep { get; set; } = 1.0;
    public PathSectionSide ReferentSide { get; set; }
    public bool DrawDiagnostics { get; set; } = false;
    public string LayerShortLine { get; set; } = "123_ShortLine";
    public double ShortLineWidthScale { get; set; } = 0.5;
    public System.Drawing.Color ShortLineColor { get; set; } = System.Drawing.Color.Black;
}
