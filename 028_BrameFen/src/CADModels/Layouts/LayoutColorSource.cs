/*
 * Picks the colour for a pipe or shaft from the layout settings. With the custom colour source, or
 * when no element is given, the fixed colours from the settings are used. Otherwise a pipe is
 * coloured by its Entwaesserungsart and a shaft is always black.
 */
using BrameFen.SewageElements;
using Teigha.Colors;
using SewageUtilities.Helpers;

namespace BrameFen.CADModels.Layouts
{
    internal class LayoutColorSource
    {
        public ILayoutSettings Settings { get; }

        public LayoutColorSource(ILayoutSettings settings)
        {
            Settings = settings;
        }

        public Color GetColor(Pipe pipe)
        {
            if (Settings.ColorSource == SewageColorSource.Custom || pipe == null) return Settings.Colors.PipeColor;
            else
            {
                var ret = SewageUtilities.Helpers.SewageColorsDefinitions.GetEntwaesserungsartColor(pipe.Entwaesserungsart);
                return ret;
            }
        }
        public Color GetColor(Shaft shaft)
        {
            if (Settings.ColorSource == SewageColorSource.Custom || shaft == null) return Settings.Colors.ShaftColor;
            else
            {
                var ret = Color.FromColor(System.Drawing.Color.Black);
                return ret;
            }

        }
    }
}
