/*
 * Shows a modal form in which the user picks drawing texts to fill a pipe's diameter, material and
 * slope, and returns the collected values or null. Start builds the data object, the view and a
 * controller that is held only by the handlers it attaches to the view's events. Each handler
 * reads one picked text through CadManager, parses it and writes the matching property, and the
 * view's bindings display the new value. A static canceled flag is set before the dialog opens and
 * is cleared only by Apply.
 */
using System.Windows.Forms;
using System.Diagnostics;
using Isybau2015.ReferenceTables.G;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.GeometryAssignment.DataFetch.DataViews;

class PipeDataParserController
{
    /// <summary>
    /// Shared by all calls. Start resets it before each dialog, so closing the window any way
    /// except Apply yields null.
    /// </summary>
    private static bool canceled;
    private PipeLoadedData data;
    private CadManager mgr;
    IPipeDataParserView view { get; set; }
    public static PipeLoadedData? Start(CadManager mgr, string pipeName)
    {
        PipeLoadedData data = new();
        IPipeDataParserView pipeDataParserView = new PipeDataParserView(data);
        _ = new PipeDataParserController(pipeDataParserView, data, mgr);
        canceled = true;
        ((Form)pipeDataParserView).Text += " - " + pipeName;
        ((Form)pipeDataParserView).ShowDialog();
        // ShowDialog blocks until the form closes, so the flag read here is the final one.
        return canceled ? null : data;
    }

    private PipeDataParserController(IPipeDataParserView v, PipeLoadedData pd, CadManager cadMgr)
    {
        mgr = cadMgr;
        data = pd;
        v.SelectAll += () =>
        {
            string? textStringFromSelection = cadMgr.GetTextString();
            if (textStringFromSelection is null)
                return;

            // Possibly take the text value in format xxx/MAT - N, so we can automatically parse diameter, material and slope in once.
            string[] splitted = textStringFromSelection.Trim().Split('-');
            Debug.Assert(splitted.Length == 3, $"Text for pipe is not 3 sections long! It has {splitted.Length} sections");
            // Debug.Assert fires only in debug builds. With fewer than three parts nothing is set;
            // with more, the first and third parts are still used. For example, "300 B - x - 1,5
            // %" gives diameter 300, material B if G102 knows it, and slope 1.5.
            if (splitted.Length < 3)
                return;
            string[] diameterMaterial = splitted[0].Trim().Split(' ');
            Debug.Assert(diameterMaterial.Length == 2, $"Text \"diameter\\material\" is invalid! {diameterMaterial}");
            int newDia = 0;
            if (int.TryParse(diameterMaterial[0], out newDia))
            {
                data.Diameter = newDia;
            }
            string material = diameterMaterial.Length > 1 ? diameterMaterial[1].Trim() : "";
            // The material is taken only when G102.Instance has the code; otherwise the previous
            // value stays.
            if (G102.Instance[material] is not null) data.Material = material;
            string slopeUnformatted = splitted[2].Trim().Split(' ')[0];
            // Commas become dots before the invariant parse, so 1,5 reads as 1.5.
            slopeUnformatted = slopeUnformatted.Replace(',', '.');
            double slope = 0;
            if (slopeUnformatted.TryParseInvariant(out slope))
            {
                data.Slope = slope;
            }
        };

        v.SelectDiameter += () =>
        {
            string? textStringFromSelection = cadMgr.GetTextString();
            if (textStringFromSelection is null)
                return;
            // Possibly take the text value in format xxx/MAT, so we can automatically parse diameter and material in once.
            string[] textSeparated = textStringFromSelection.Trim().Split(' ');
            textStringFromSelection = textSeparated[0];
            int newDia = 0;
            if (int.TryParse(textStringFromSelection, out newDia))
            {
                data.Diameter = newDia;
            }
            // The second word becomes the material only while none has been set, and without the
            // G102 check the other handlers use. "250 STZ" sets 250 and, the first time only, STZ.
            if (textSeparated.Length > 1 && !data.IsMaterialSet)
            {
                data.Material = textSeparated[1];
            }
        };
        v.SelectMaterial += () =>
        {
            string? textStringFromSelection = cadMgr.GetTextString();
            if (textStringFromSelection is null)
                return;
            string[] diameterMaterial = textStringFromSelection.Trim().Split(' ');
            // With two or more words the second is the material, as in "300 B"; a single word is
            // taken whole.
            string material = (diameterMaterial.Length > 1 ? diameterMaterial[1] : diameterMaterial[0]).Trim();
            if (G102.Instance[material] is not null) data.Material = material;
        };
        v.SelectSlope += () =>
        {
            string? textStringFromSelection = cadMgr.GetTextString();
            if (textStringFromSelection is null)
                return;
            string slopeUnformatted = textStringFromSelection.Trim();
            slopeUnformatted = slopeUnformatted.Replace(',', '.');
            double slope = 0;
            // Only the first word is parsed, after comma replacement, so "2,5 %" gives 2.5.
            if (slopeUnformatted.Split(' ')[0].TryParseInvariant(out slope))
            {
                data.Slope = slope;
            }
        };
        v.Apply += () =>
        {
            // The static flag is cleared before Close so that Start returns the data.
            canceled = false;
            ((Form)v).Close();
        };
        v.Cancel += () => ((Form)v).Close();
    }
}
