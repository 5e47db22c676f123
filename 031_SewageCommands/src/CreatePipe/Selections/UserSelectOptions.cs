/*
 * Collects pipe parameters through command-line prompts on the editor given to the constructor.
 * Each Select method offers the last accepted answer as its default, kept in a static property, so
 * defaults carry over between instances. On OK a method updates both the static memory and the
 * instance property and returns true. On any other status it logs and returns false, leaving the
 * instance value unchanged. SelectSystemType must run before SelectPipePressureIfNeeded, which
 * reads PipeSystem.
 */
using Bricscad.EditorInput;
using MyLog;

namespace SewageCommands.CreatePipe.Selections;
internal class UserSelectOptions
{
    public UserSelectOptions(Editor e)
    {
        currentEditor = e;
    }
    /// <summary>
    /// Remembered keyword for the next prompt's default; it matches the instance default of
    /// REGENWASSER.
    /// </summary>
    private static string lastPipeTypeName { get; set; } = "Regenwasser";
    public PipeType SelectedPipeType { get; set; } = PipeType.REGENWASSER;

    private static int lastPipeDiameter { get; set; } = 100;
    /// <summary>
    /// Stays 0 until SelectDiameter succeeds, even though the prompt default starts at 100.
    /// </summary>
    public int SelectedDiameterMM { get; set; }

    private static string lastMaterial { get; set; } = "B";
    public string SelectedMaterial { get; set; } = "";

    private static string lastInnerSlope { get; set; } = "Ja";
    public ShaftInnerSlope InnerSlope { get; set; } = ShaftInnerSlope.Exists;

    /// <summary>
    /// Null until the first answer, in which case SelectSystemType falls back to the first keyword.
    /// </summary>
    private static string? lastSystemType { get; set; } = null;
    public PipeSystem PipeSystem { get; set; } = PipeSystem.Freispiegelleitung;

    private static double lastPipePressure { get; set; } = 1.0;
    /// <summary>
    /// Stays 0, or keeps an earlier value, unless a Druckleitung prompt succeeds.
    /// </summary>
    public double SelectedPipePressure { get; set; }

    public Editor currentEditor { get; set; }


    public bool SelectInnerSlope()
    {
        PromptKeywordOptions pko = new("Gerinne-Neigung oder Absturz im Schacht: ");
        pko.Keywords.Add("Ja");
        pko.Keywords.Add("Nein");
        pko.AllowArbitraryInput = false;
        pko.AllowNone = false;
        // The default must be the exact text of one of the keywords added above.
        pko.Keywords.Default = lastInnerSlope;

        // Get the user input
        PromptResult pr = currentEditor.GetKeywords(pko);
        if (pr.Status == PromptStatus.OK)
        {
            // The answer is stored before mapping; a string not matched by the switch would leave
            // InnerSlope as it was.
            lastInnerSlope = pr.StringResult;
            switch (lastInnerSlope)
            {
                case "Ja":
                    InnerSlope = ShaftInnerSlope.Exists;
                    break;
                case "Nein":
                    InnerSlope = ShaftInnerSlope.NoInnerSlope;
                    break;
            }
        }
        else
        {
            MyTraceSource.Information("Inner slope selection canceled");
            return false;
        }
        return true;
    }

    public bool SelectSystemType()
    {
        PromptKeywordOptions pko = new("Haltungs-Art: ");
        pko.Keywords.Add("Freispiegelleitung");
        pko.Keywords.Add("Druckleitung");
        pko.AllowArbitraryInput = false;
        pko.AllowNone = false;
        // With no earlier answer, the default becomes Freispiegelleitung, the first keyword.
        pko.Keywords.Default = lastSystemType ?? pko.Keywords[0].DisplayName;

        // Get the user input
        PromptResult pr = currentEditor.GetKeywords(pko);
        if (pr.Status == PromptStatus.OK)
        {
            lastSystemType = pr.StringResult;
            switch (lastSystemType)
            {
                case "Freispiegelleitung":
                    PipeSystem = PipeSystem.Freispiegelleitung;
                    break;
                case "Druckleitung":
                    PipeSystem = PipeSystem.Druckleitung;
                    break;
            }
        }
        else
        {
            MyTraceSource.Information("Pipe system selection canceled");
            return false;
        }
        return true;
    }

    public bool SelectPipePressureIfNeeded()
    {
        // For Freispiegelleitung it returns true without prompting and leaves SelectedPipePressure
        // untouched.
        if (PipeSystem == PipeSystem.Druckleitung)
        {
            PromptDoubleOptions pko = new("Rohr-Druck (bar): ");
            pko.AllowNone = false;
            pko.DefaultValue = lastPipePressure;

            // Get the user input
            PromptDoubleResult pr = currentEditor.GetDouble(pko);
            if (pr.Status == PromptStatus.OK)
            {
                lastPipePressure = pr.Value;
                SelectedPipePressure = pr.Value;
                return true;
            }
            else
            {
                MyTraceSource.Information("Pipe pressure selection canceled");
                return false;
            }
        }
        return true;
    }


    public bool SelectPipeType()
    {
        PromptKeywordOptions pko = new("Entwässerungs-Art: ");
        pko.Keywords.Add("Mischwasser");
        pko.Keywords.Add("Regenwasser");
        pko.Keywords.Add("Schmutzwasser");
        pko.AllowArbitraryInput = false;
        pko.AllowNone = false;
        pko.Keywords.Default = lastPipeTypeName;

        // Get the user input
        PromptResult pr = currentEditor.GetKeywords(pko);
        if (pr.Status == PromptStatus.OK)
        {
            // The keyword string, not the enum, is kept, because it must serve as the next
            // prompt's default.
            lastPipeTypeName = pr.StringResult;
            switch (lastPipeTypeName)
            {
                case "Mischwasser":
                    SelectedPipeType = PipeType.MISCHWASSER;
                    break;
                case "Regenwasser":
                    SelectedPipeType = PipeType.REGENWASSER;
                    break;
                case "Schmutzwasser":
                    SelectedPipeType = PipeType.SCHMUTZWASSER;
                    break;
            }
        }
        else
        {
            MyTraceSource.Information("Pipe type selection canceled");
            return false;
        }
        return true;
    }
    public bool SelectDiameter()
    {
        PromptIntegerOptions pio = new("Durchmesser-Rohr (mm): ");
        pio.AllowNone = false;
        // This shows the last accepted diameter; no range check is applied to the entered value.
        pio.DefaultValue = lastPipeDiameter;

        PromptIntegerResult pir = currentEditor.GetInteger(pio);
        if (pir.Status == PromptStatus.OK)
        {
            lastPipeDiameter = pir.Value;
            SelectedDiameterMM = pir.Value;
        }
        else
        {
            MyTraceSource.Information("Pipe diameter selection canceled");
            return false;
        }

        return true;
    }

    public bool SelectMaterial()
    {
        PromptStringOptions pko = new("Material-Rohr ");
        pko.DefaultValue = lastMaterial;
        // AllowSpaces lets a material name contain spaces instead of ending input at the first
        // space.
        pko.AllowSpaces = true;

        // Get the user input
        PromptResult pr = currentEditor.GetString(pko);
        if (pr.Status == PromptStatus.OK)
        {
            // The static memory and the instance are set together, so the next prompt defaults to
            // this material.
            lastMaterial = pr.StringResult;
            SelectedMaterial = lastMaterial;
            return true;
        }
        else
        {
            MyTraceSource.Information("Pipe material selection canceled");
            return false;
        }
    }

}
