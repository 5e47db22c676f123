/*
 * Tests the module activation check of the WELBEBEXC manager. WithDialog runs the call while a
 * timer finds the modal ActivationView, hands it to a callback and always closes it, so the call
 * can return. The second test reaches the same dialog through the CAD host, with command-line
 * input fed from a queue and output caught in a StringWriter. The "CadHost" collection keeps these
 * tests from running in parallel with the other host tests.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.Manager
{
    [Collection("CadHost")]
    public class ManagerTests
    {
        // Runs the COM call; while its modal dialog is open, a timer reads it, enters a key,
        // clicks "activate" and closes it.
        static int WithDialog(System.Func<int> call, System.Action<Form> onDialog)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (_, __) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Name == "ActivationView");
                // The dialog is not open or not shown yet, so polling goes on every 200 ms.
                if (f == null || !f.Visible) return;
                timer.Stop();
                // The finally block closes the dialog even if the callback throws, so the call
                // returns and the test cannot hang.
                try { onDialog(f); } finally { f.Close(); }
            };
            timer.Start();
            return call();
        }

        static string Text(Form f, string name) => f.Controls.Find(name, true)[0].Text;

        [Fact]
        public void ModuleIsNotActivatedAndTheDialogRefusesAKey()
        {
            var manager = new WELBEBEXCManager.WELBEBEXCManager();
            string[] days = null;
            string info = null;
            int result = WithDialog(() => manager.IsModuleActivated(52, 0), f =>
            {
                // Reads labelDays1 to labelDays8 before the offline key is tried.
                days = Enumerable.Range(1, 8).Select(i => Text(f, "labelDays" + i)).ToArray();
                var tabs = (TabControl)f.Controls.Find("tabControlActivation", true)[0];
                tabs.SelectedTab = (TabPage)tabs.Controls.Find("tabPageOffline", false)[0];
                f.Controls.Find("textBoxActivation", true)[0].Text = "ABC123";
                ((Button)f.Controls.Find("buttonActivateOffline", true)[0]).PerformClick();
                info = Text(f, "labelOfflineInfo");
            });

            Assert.Equal(1, result);
            Assert.All(days, d => Assert.Equal("*", d));
            Assert.Equal("Not active!", info);
            Assert.Equal(0, manager.GetCurrentVersion());
        }

        [Fact]
        public void TheApplicationAsksForAModuleAndGetsNotActivatedAfterTheRefusedKey()
        {
            // ReadLine takes these lines in order and returns null once the queue is empty.
            var input = new System.Collections.Generic.Queue<string>(new[] { "123MODULE", "52", "3", "textBoxActivation=ABC123", "buttonActivateOffline", "*", "QUIT" });
            var output = new System.IO.StringWriter();
            Bricscad.ApplicationServices.Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Bricscad.ApplicationServices.Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(C123Host.Commands).Assembly.Location });
                CadHost.Host.Run();
            }
            finally { Bricscad.ApplicationServices.Application.Output = System.Console.Out; }
            Assert.Contains("Dialog \"TALNORIO Aktivierung\"", output.ToString());
            Assert.Contains("Module 3: 1", output.ToString());
        }
    }
}
