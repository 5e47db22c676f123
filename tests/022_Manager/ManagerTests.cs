using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.Manager
{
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
                if (f == null || !f.Visible) return;
                timer.Stop();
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
    }
}
