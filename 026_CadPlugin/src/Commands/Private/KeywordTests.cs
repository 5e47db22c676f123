/*
 * Shows a keyword prompt with two keywords, a default and free-text input allowed, then writes the
 * prompt status and the returned string to the debug output.
 */
using System.Diagnostics;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

namespace CadPlugin.Commands.Private {
    class KeywordTests {
        public static void TestKeyword() {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            var options = new PromptKeywordOptions("Message: ");
            options.Keywords.Add("First 123");
            options.Keywords.Add("Second");
            options.Keywords.Default = "First 123";
            options.AppendKeywordsToMessage = true;
            // With arbitrary input on, typed text that matches no keyword is still returned in
            // StringResult instead of being rejected.
            options.AllowArbitraryInput = true;

            var res = ed.GetKeywords(options);

            Debug.WriteLine(res.Status);
            Debug.WriteLine(res.StringResult);
        }
    }
}
