using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Interop.C123YardXRXLib;
using OBDEREL;
using Xunit;
using Application = Bricscad.ApplicationServices.Application;

namespace Tests.Obderel
{
    [Collection("CadHost")]
    public class ObderelTests
    {
        static string Session(params string[] lines)
        {
            var input = new Queue<string>(lines);
            var output = new StringWriter();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(C123Host.Commands).Assembly.Location });
                CadHost.Host.Run();
            }
            finally { Application.Output = Console.Out; }
            return output.ToString();
        }

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        /// <summary>Runs an entry point; act gets each dialog that comes up, with its depth (0 = the entry's).</summary>
        static bool Modal(Func<bool> entry, Action<Form, int> act)
        {
            var seen = new HashSet<Form>();
            EventHandler idle = (s, e) =>
            {
                var f = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);
                if (f == null || !seen.Add(f)) return;
                act(f, seen.Count - 1);
            };
            // the test answers the dialogs itself, not the host's command line
            var host = typeof(CadHost.Host).Assembly.GetType("CadHost.Dialogs").GetMethod("AnswerModal");
            var hostIdle = host == null ? null : (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), host);
            if (hostIdle != null) System.Windows.Forms.Application.Idle -= hostIdle;
            System.Windows.Forms.Application.Idle += idle;
            try { return entry(); }
            finally
            {
                System.Windows.Forms.Application.Idle -= idle;
                if (hostIdle != null && CadHost.Host.Commands.Any()) System.Windows.Forms.Application.Idle += hostIdle;
            }
        }

        [Fact]
        public void CrossSectionOptionsShowTheSectionAndStoreTheScale()
        {
            C123Yard.Clear();
            var output = Session("PLINE", "0,0", "100,0", "", "PLINE", "-10,100", "0,101", "10,99.5", "",
                "123AXIS", "35", "A1", "0", "123SECTION", "Cross", "Q50", "50", "36",
                "123QSOPT", "txtScaleFactor=2.5", "btnOk", "", "QUIT");
            Assert.True(output.Contains("Dialog \"Querschnitt Optionen - Q50\""), output);
            Assert.Contains("txtStation=50.000", output);
            Assert.Contains("123QSOPT: OK", output);
            Assert.Equal(2.5, C123Yard.Sections[0].ScaleFactor);
        }

        static C123Section QSect(double station, double width)
        {
            var s = new C123Section { AxisIndex = 0, QSStation = station, Description = "Q" + station };
            s.Areas.Add(new C123Area { Name = "AREA_0", AreaType = "Abtrag", Vertices = { new[] { 0.0, 0 }, new[] { width, 0 }, new[] { width, 1 }, new[] { 0.0, 1 } } });
            return s;
        }

        [Fact]
        public void QuantitySettlementSumsVolumesAndAssignsTheAccountPosition()
        {
            C123Yard.Clear();
            var a = new C123Axis { Name = "A1", Description = "Achse 1" };
            a.Points.Add(new double[] { 0, 0, 0 });
            a.Points.Add(new double[] { 100, 0, 0 });
            a.AccountPositions.Add(new C123AccountPos { Position = "01.01", Description = "Bodenabtrag" });
            C123Yard.Axes.Add(a);
            C123Yard.AreaTypes.Add("Abtrag");
            C123Yard.Sections.Add(QSect(0, 2));
            C123Yard.Sections.Add(QSect(10, 4));
            C123Yard.Sections.Add(QSect(30, 4));
            C123Yard.CurrentAxis = 0;
            string total = null;
            bool ok = Modal(() => new Co123GUI().Execute123QSELLING(), (f, depth) =>
            {
                var list = Field<ListView>(f, "_lstQSectAreas");
                Assert.Equal(3, list.Items.Count);
                // (2 + 4) / 2 * 10 + (4 + 4) / 2 * 20
                total = list.Items[2].SubItems[C123EllingQSectBase.COL_TOTAL_VOL].Text;
                Field<ComboBox>(f, "_cmbAreaPosition").SelectedIndex = 1;
                Field<CheckBox>(f, "_chkNegative").Checked = true;
                Field<Button>(f, "_btnOk").PerformClick();
            });
            Assert.True(ok);
            Assert.Equal("110.00", total);
            Assert.Equal(("Abtrag", (short)-1, 0.0), a.AccountPositions[0].AreaTypes.Single());
        }
    }
}
