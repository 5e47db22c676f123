/*
 * Collects grid settings from the user, then fills the drawing with a rectangular grid of points
 * in which every grid position holds several coincident point entities. Run asks in turn for rows,
 * columns, spacing, duplicate count and start point, and stops silently if any prompt is
 * cancelled. Only after every prompt succeeds are the answers stored in the static fields. Those
 * fields are shared by all instances, so the next run offers the last accepted values as defaults.
 * GenerateDuplicatePoints then creates all points in one transaction, and Run reports the product
 * of the three counts.
 */
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.Geometry;

namespace CadPlugin.PointGeneration;

class Generator
{
    /// <summary>
    /// Static, so these defaults survive between runs for the life of the process rather than per
    /// Generator instance.
    /// </summary>
    private static int RowCount = 100;
    private static int ColumnCount = 100;
    private static double Distance = 0.5;
    private static int DuplicateCount = 3;

    // Starting point
    static double StartX = 0;
    static double StartY = 0;
    static double StartZ = 0;

    private Document doc;

    public Generator(Document doc)
    {
        this.doc = doc;
    }

    public void Run()
    {
        // The same options object is reused for all three integer prompts; only Message and
        // DefaultValue are changed before each call.
        var pio = new PromptIntegerOptions("Total rows:");
        pio.DefaultValue = RowCount;
        var value = doc.Editor.GetInteger(pio);
        if (value.Status != PromptStatus.OK) return;
        int rowCount = value.Value;

        pio.Message = "Total columns:";
        pio.DefaultValue = ColumnCount;
        value = doc.Editor.GetInteger(pio);
        if (value.Status != PromptStatus.OK) return;
        int columnCount = value.Value;

        var pdo = new PromptDoubleOptions("Points offset (xy):");
        pdo.DefaultValue = Distance;
        var resultDouble = doc.Editor.GetDouble(pdo);
        if (resultDouble.Status != PromptStatus.OK) return;
        double distance = resultDouble.Value;

        pio.Message = "Duplicate points count:";
        pio.DefaultValue = DuplicateCount;
        value = doc.Editor.GetInteger(pio);
        if (value.Status != PromptStatus.OK) return;
        int duplicates = value.Value;

        var ppo = new PromptPointOptions("Start point:");
        // The base point is set from the previous start point, which is the origin on the first
        // run.
        ppo.BasePoint = new Point3d(StartX, StartY, StartZ);
        var pqr = doc.Editor.GetPoint(ppo);
        if (pqr.Status != PromptStatus.OK) return;
        double startX = pqr.Value.X;
        double startY = pqr.Value.Y;
        double startZ = pqr.Value.Z;

        // Saved only here, after the last prompt, so cancelling part way leaves the previous
        // defaults intact.
        RowCount = rowCount;
        ColumnCount = columnCount;
        Distance = distance;
        DuplicateCount = duplicates;
        StartX = startX;
        StartY = startY;
        StartZ = startZ;

        GenerateDuplicatePoints(rowCount, columnCount, distance, duplicates, startX, startY, startZ);

        // With the default answers this is 100 * 100 * 3 = 30000.
        int totalGeneratedPoints = rowCount * columnCount * duplicates;
        string message = $"Total points generated: {totalGeneratedPoints}";
        doc.Editor.WriteMessage(message + "\n");
    }

    public void GenerateDuplicatePoints(int rowCount, int columnCount, double distance, int duplicates, double startX, double startY, double startZ)
    {
        // Zero or negative counts make the loops run zero times, so no points are created.
        using (TransactionWrapper tw = doc.StartTransaction())
        {
            // Loop through X-axis
            for (int i = 0; i < rowCount; i++)
            {
                // Loop through Y-axis
                for (int j = 0; j < columnCount; j++)
                {
                    // Point at the current position (X, Y)
                    Point3d point = new Point3d(startX + (i * distance), startY + (j * distance), startZ);

                    // Generate multiple instances of the point
                    for (int k = 0; k < duplicates; k++)
                    {
                        // Each pass of k creates a separate DBPoint at the identical position.
                        DBPoint dbPoint = tw.CreateEntity<DBPoint>();
                        dbPoint.Position = point;
                    }
                }
            }
            // Commit is called once after the whole grid is built, so all points are written in a
            // single transaction.
            tw.Commit();
        }
    }
}
