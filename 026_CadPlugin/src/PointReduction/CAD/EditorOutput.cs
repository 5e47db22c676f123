/*
 * Sends test output text to the command line of the given CAD document's editor, which is captured
 * once at construction.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

namespace CadPlugin.PointReduction.CAD
{
    class EditorOutput : PerformanceTesting.ITestOutput
    {
        Editor editor;

        public EditorOutput(Document doc)
        {
            editor = doc.Editor;
        }

        public void Write(string s)
        {
            editor.WriteMessage(s);
        }
    }
}
