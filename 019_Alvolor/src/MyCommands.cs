using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Colors;
using Alvolor.Hatches;

[assembly: CommandClass(typeof(Alvolor.MyCommands))]

namespace Alvolor
{
    /// <summary>
    /// The module's commands: traffic islands between two road axes, and restricted-area hatches
    /// inside a closed polyline. Each points Helper at the active document first, because the
    /// dialogs and the drawing helpers use it and not the document directly.
    /// </summary>
    public class MyCommands
    {
        /// <summary>
        /// Opens the island dialog; the island it leaves behind draws itself (in its own
        /// transactions).
        /// </summary>
        [CommandMethod("123Island")]
        public void CommandIsland()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Helper.editor = doc.Editor;
            Helper.database = doc.Database;

            RoadWidthDialog dialog = new RoadWidthDialog();
            dialog.ShowDialog();

            // Cancel or closing the window leaves island null.
            if (dialog.island == null)
                return;

            // The islands draw on these layers by name (their fills and hatches make their own).
            Helper.CreateAndAssignALayer("123_Knoten_Inseln", Color.FromRgb(0, 0, 0));
            Helper.CreateAndAssignALayer("torvolio_Knoten_Inseln", Color.FromRgb(0, 0, 0));
            dialog.island.CreateIsland();
        }

        /// <summary>
        /// Asks for the hatch parameters, then for a closed polyline, and stripes its inside.
        /// </summary>
        [CommandMethod("123Hatches")]
        public void CommandHatches()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Helper.editor = doc.Editor;
            Helper.database = doc.Database;

            HatchesDialog dialog = new HatchesDialog(doc.Editor);
            dialog.ShowDialog();
            if (!dialog.isConfirmed)
                return;

            PromptEntityOptions peo = new PromptEntityOptions("\nGeschlossene Polylinie wählen: ");
            peo.SetRejectMessage("\nGewähltes Objekt ist keine Polylinie!");
            peo.AddAllowedClass(typeof(Polyline), true);
            PromptEntityResult per = doc.Editor.GetEntity(peo);
            if (per.Status != PromptStatus.OK)
                return;

            // The dialog gives the angle in degrees, the hatches keep radians.
            LargeCustomHatches hatches = new LargeCustomHatches(doc.Database)
            {
                BoundarySpace = dialog.BoundarySpace,
                DistanceBetweenLines = dialog.DistanceBetweenLines,
                LineThickness = dialog.LineThickness,
                MinimumLineLenght = dialog.MinimumLineLenght,
                VectorOfDirection = dialog.ReferenceVector,
                angleOfHatch = Helper.DegreeToRad(dialog.Angle)
            };

            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                hatches.LoadFromPolyline((Polyline)tr.GetObject(per.ObjectId, OpenMode.ForRead));
                tr.Commit();
            }

            hatches.CalculateAndDraw();
        }
    }
}
