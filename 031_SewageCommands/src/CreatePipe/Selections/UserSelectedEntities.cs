/*
 * Asks the user to pick the block references that define one pipe run, in a fixed order. The start
 * shaft is picked only on the first iteration. RAP-A and RAP-E are picked only when the shaft has
 * an inner slope, and the end shaft is always picked. Without an inner slope, the outgoing point
 * becomes the start shaft and the incoming point the end shaft. A missed pick throws
 * GeneralException, which is caught, logged as a warning and turned into false. IDs chosen before
 * the cancellation stay set.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using static SewageCommands.MyCommands;
using MyExceptions;
using MyLog;

namespace SewageCommands.CreatePipe.Selections;
internal class UserSelectedEntities
{
    public ObjectId StartShaftId { get; set; } = ObjectId.Null;
    public ObjectId EndShaftId { get; set; } = ObjectId.Null;
    public ObjectId PipeOutId { get; set; } = ObjectId.Null;
    public ObjectId PipeInId { get; set; } = ObjectId.Null;

    public bool PerformSelection(Document doc, bool isFirstIteration, ShaftInnerSlope pipeSystem)
    {
        bool isOk = true;
        try
        {
            ObjectId? entityId;
            using var tooltip = new UserSelectionTooltip1(doc.Editor);
            string txt;

            // On later iterations StartShaftId is not prompted and keeps whatever value it already
            // holds.
            if (isFirstIteration)
            {
                // Select start shaft
                txt = "Wähle Start-Schacht:";
                tooltip.DisplayedText = txt;
                tooltip.ShowTooltip();
                // A null result from selectBlockReference counts as a canceled pick.
                entityId = selectBlockReference(doc, txt, true);
                tooltip.HideTooltip();
                if (entityId != null)
                    StartShaftId = (ObjectId)entityId;
                else
                {
                    MyTraceSource.Information("Start shaft not selected");
                    throw new GeneralException("Start shaft selection canceled");
                }
            }

            //If we have both pipe sections - select it
            if (pipeSystem == ShaftInnerSlope.Exists)
            {
                // Select pipe out
                txt = "Wähle RAP-A:";
                tooltip.DisplayedText = txt;
                tooltip.ShowTooltip();
                entityId = selectBlockReference(doc, txt, true);
                tooltip.HideTooltip();
                if (entityId != null)
                    PipeOutId = (ObjectId)entityId;
                else
                {
                    MyTraceSource.Information("Pipe out not selected");
                    throw new GeneralException("Pipe out selection canceled");
                }
            }
            else
                PipeOutId = StartShaftId;

            if (pipeSystem == ShaftInnerSlope.Exists)
            {
                // Select pipe in
                txt = "Wähle RAP-E: ";
                tooltip.DisplayedText = txt;
                tooltip.ShowTooltip();
                entityId = selectBlockReference(doc, txt, true);
                tooltip.HideTooltip();
                if (entityId != null)
                    PipeInId = (ObjectId)entityId;
                else
                {
                    MyTraceSource.Information("Pipe in not selected");
                    throw new GeneralException("Pipe in selection canceled");
                }
            }

            // Select end shaft
            txt = "Wähle End-Schacht: ";
            tooltip.DisplayedText = txt;
            tooltip.ShowTooltip();
            entityId = selectBlockReference(doc, txt, true);
            tooltip.HideTooltip();
            if (entityId != null)
                EndShaftId = (ObjectId)entityId;
            else
            {
                MyTraceSource.Information("End shaft not selected");
                throw new GeneralException("End shaft selection canceled");
            }

            // This runs only after the end shaft is chosen, so the incoming point takes that
            // shaft's ID.
            if (pipeSystem == ShaftInnerSlope.NoInnerSlope)
                PipeInId = EndShaftId;
        }
        catch (GeneralException ex)
        {
            isOk = false;
            MyTraceSource.Warning(ex.ToString());
        }

        return isOk;
    }

}
