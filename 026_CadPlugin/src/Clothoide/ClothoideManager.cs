/*
 * Two entry points draw a clothoide at the origin with no rotation through a new ClothoideDrawer:
 * DrawCLI reads R1, R2 and A from the command line, while DrawFixed uses built-in values. Neither
 * keeps the CurrentClothoide that Redraw returns.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Clothoide;
using Teigha.Geometry;

namespace CadPlugin.Clothoide
{
    class ClothoideManager
    {
        public static void DrawCLI(Document doc) {
            Editor ed = doc.Editor;

            ed.WriteMessage("Drawing basic Clothoide. Enter parameters (R1 > R2):");
            PromptDoubleResult r1 = ed.GetDouble("Enter start Radius (R1) (type 0 for INF):");
            // Any status other than OK, such as a cancelled prompt, ends the command without
            // drawing; the next two prompts work the same way.
            if (r1.Status != PromptStatus.OK)
                return;

            double x1 = r1.Value;

            r1 = ed.GetDouble("Enter end Radius (R2):");
            if (r1.Status != PromptStatus.OK)
                return;

            double x2 = r1.Value;

            r1 = ed.GetDouble("Enter A:");
            if (r1.Status != PromptStatus.OK)
                return;

            double A = r1.Value;

            ClothoideParameters param = new ClothoideParameters(x1, x2, A, new Point2d(0, 0), 0);
            ClothoideDrawer drawer = new ClothoideDrawer();
            drawer.Redraw(param, null);
        }

        public static void DrawFixed(Document doc) {
            double R1 = 245.445, R2 = 43.3, A = 33.404;
            ClothoideParameters param = new ClothoideParameters(R1, R2, A, new Point2d(0, 0), 0);
            ClothoideDrawer drawer = new ClothoideDrawer();
            drawer.Redraw(param, null);
        }
    }

}
