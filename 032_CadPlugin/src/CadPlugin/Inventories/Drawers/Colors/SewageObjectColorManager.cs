/*
 * Implements the object-color strategies: a fixed default, plus owner-based, status-based and
 * renovation-concept colorings, each in a pipe and a shaft form. Every strategy except
 * DefaultColor reads obj.Abwasser, so SetSewageObject must have been called first. The owner and
 * status colorings use ColorAssociations.GetEntwaesserungColor for the drainage type. The concept
 * colorings take their color from ArtMassnahmeColors.
 */
using CadPlugin.Inventories.Colors;
using Isybau2015;
using Teigha.Colors;

namespace CadPlugin.Inventories.Drawers.Colors
{
    internal class DefaultColor : SewageObjectColor
    {
        public override Color GetObjectColor()
        {
            // Never reads obj, so it works even before an object has been set.
            var c = Color.FromColorIndex(Teigha.Colors.ColorMethod.ByColor, 7);
            return c;
        }
    }

    internal class PipeColorOwner : SewageObjectColor
    {
        public override Color GetObjectColor()
        {
            Color color;
            var owner = SewageObjectHelpers.GetOwner(obj.Abwasser);
            // Only owner code "K" gets the drainage-type color; any other value, including null,
            // gives gray.
            if (owner == "K")
            {
                color = ColorAssociations.GetEntwaesserungColor(obj.Abwasser.Entwaesserungsart);
            }
            else
                color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Gray);
            return color;
        }
    }

    internal class PipeColorStatus : SewageObjectColor
    {
        public override Color GetObjectColor()
        {
            Color color = null;
            // Statuses 3, 4 and 6 all give light gray. A status without a case, such as 2 or 5,
            // gets color index 7.
            switch (obj.Abwasser.Status)
            {
                case 0:
                    var entwaserung = ColorAssociations.GetEntwaesserungColor(obj.Abwasser.Entwaesserungsart);
                    color = entwaserung;
                    break;
                case 1:
                    color = Color.FromRgb(0xCC, 0x33, 0x00);
                    break;
                case 3:
                    color = Color.FromColor(System.Drawing.Color.LightGray);
                    break;
                case 4:
                    color = Color.FromColor(System.Drawing.Color.LightGray);
                    break;
                case 6:
                    color = Color.FromColor(System.Drawing.Color.LightGray);
                    break;
                default:
                    {
                        color = Color.FromColorIndex(Teigha.Colors.ColorMethod.ByColor, 7);
                        break;
                    }
            }
            return color;
        }
    }
    /// <summary>
    /// Same rule as PipeColorOwner: "K" gets the drainage-type color and any other owner gets gray.
    /// </summary>
    internal class ShaftColorOwner : SewageObjectColor
    {
        public override Color GetObjectColor()
        {
            Color color;
            var owner = SewageObjectHelpers.GetOwner(obj.Abwasser);
            if (owner == "K")
            {
                color = ColorAssociations.GetEntwaesserungColor(obj.Abwasser.Entwaesserungsart);
            }
            else
                color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Gray);
            return color;
        }
    }

    internal class ShaftColorStatus : SewageObjectColor
    {
        public override Color GetObjectColor()
        {
            Color color = null;
            // Shafts have fewer cases than pipes. Status 4 gives light gray on a pipe but color
            // index 7 here, and status 1 also falls to index 7.
            switch (obj.Abwasser.Status)
            {
                case 0:
                    var entColor = ColorAssociations.GetEntwaesserungColor(obj.Abwasser.Entwaesserungsart);
                    color = entColor;
                    break;
                case 3:
                    color = Color.FromColor(System.Drawing.Color.LightGray);
                    break;
                default:
                    {
                        color = Color.FromColorIndex(Teigha.Colors.ColorMethod.ByColor, 7);
                        break;
                    }
            }
            return color;
        }
    }

    internal class PipeColorSanierungConcept : SewageObjectColor
    {
        public override Color GetObjectColor()
        {
            // Starts from NoMassnahmeColor, so an object without Sanierung data still gets a
            // color. Otherwise the color depends on Sanierung.ArtMassnahme.
            var sanColor = Isybau2015.Isybau2015.Colors.ArtMassnahmeColors.NoMassnahmeColor;
            if (obj.Abwasser.Sanierung != null)
                sanColor = Isybau2015.Isybau2015.Colors.ArtMassnahmeColors.GetArtMassnahmeColor(obj.Abwasser.Sanierung.ArtMassnahme);

            return Color.FromColor(sanColor);
        }
    }

    internal class ShaftColorSanierungConcept : SewageObjectColor
    {
        public override Color GetObjectColor()
        {
            // Same rule as the pipe variant: NoMassnahmeColor when Sanierung is null, otherwise
            // the ArtMassnahme color, converted with Color.FromColor.
            var sanColor = Isybau2015.Isybau2015.Colors.ArtMassnahmeColors.NoMassnahmeColor;
            if (obj.Abwasser.Sanierung != null)
                sanColor = Isybau2015.Isybau2015.Colors.ArtMassnahmeColors.GetArtMassnahmeColor(obj.Abwasser.Sanierung.ArtMassnahme);

            return Color.FromColor(sanColor);
        }
    }
}
