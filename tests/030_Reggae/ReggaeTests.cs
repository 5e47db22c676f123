/*
 * Tests the settings model. FileData is loaded from an XML definition by ReggaeXml, and
 * RegistryManager moves its values to and from the current user's registry. The registry tests
 * write real keys after Installation.Make, and saved values stay there for later loads.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Reggae.Models;
using Reggae.Models.ImportExports;
using Reggae.Models.MyRegistry;
using Xunit;

namespace Tests.Reggae
{
    public class ReggaeTests
    {
        /// <summary>
        /// The definition file expected next to the test binaries.
        /// </summary>
        static readonly string Definition = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reggae.xml");

        [Fact]
        public void SettingsFileWrittenAndReadBackIsTheSame()
        {
            // Loads the definition, saves it to a temp file and loads that file again; Equals then
            // compares both loads.
            FileData data = new ReggaeXml().Load(Definition);
            string file = Path.GetTempFileName();
            new ReggaeXml().Save(data, file);

            FileData back = new ReggaeXml().Load(file);

            // Makes sure an empty definition cannot pass the comparison trivially.
            Assert.NotEmpty(data.GetAllProperties());
            Assert.True(data.Equals(back));
            File.Delete(file);
        }

        [Fact]
        public void ChangedValueIsSavedToTheRegistryAndLoadedBack()
        {
            Installation.Make();
            // LoadFile reads from the target path, which is given with a trailing slash. Force
            // runs only if LoadFile returned true, because && short-circuits.
            var defaults = new C123Defs.C123Execute(new C123Defs.COutputBase());
            defaults.SetTargetPath(Path.GetDirectoryName(Definition) + "/");
            Assert.True(defaults.LoadFile() && defaults.Force());

            var registry = new RegistryManager();
            FileData data = new ReggaeXml().Load(Definition);
            registry.LoadValuesFromRegistry(data);
            // Takes the first visible int and double. The int is raised by one so the value being
            // saved differs from the stored one.
            SingleProperty p = data.GetAllProperties().First(x => x.Visible && x.Type == SupportedType.Int);
            SingleProperty d = data.GetAllProperties().First(x => x.Visible && x.Type == SupportedType.Double);
            p.Value = (int.Parse(p.Value) + 1).ToString();
            Assert.True(data.HasChanges);
            registry.SaveChangedValuesToRegistry(data);
            Assert.False(data.HasChanges);

            // A fresh load, so the compared value can only come from the registry.
            FileData back = new ReggaeXml().Load(Definition);
            registry.LoadValuesFromRegistry(back);
            // Matched by name and section key, because property objects differ between loads.
            SingleProperty q = back.GetAllProperties().First(x => x.Name == p.Name && x.Parent.Key == p.Parent.Key);
            Assert.Equal(p.Value, q.Value);
            // Ints are stored as DWord under the section's key.
            Assert.Equal(RegistryValueKind.DWord, Registry.CurrentUser.OpenSubKey(@"Software\talnorio\" + p.Parent.Key).GetValueKind(p.Name));
            // C123Defs writes doubles with seven decimals; they are read back rounded to two.
            Assert.Equal(double.Parse(d.DefaultValue).ToString("0.00"), d.Value);
        }

        [Fact]
        public void MissingSectionIsLoadedAndParentChangeSavedAfterChildReverts()
        {
            Installation.Make();
            // Removes the test key, without error if it is absent, so the section starts out
            // missing.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\talnorio\ReggaeTest", false);
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<reggae version=\"1\"><section key=\"ReggaeTest\"><name>A</name><header/><help/>"
                + "<input type=\"int\" name=\"a\" default=\"1\">a</input><section key=\"ReggaeTest\"><name>B</name><header/><help/>"
                + "<input type=\"int\" name=\"b\" default=\"1\">b</input></section></section></reggae>");
            var registry = new RegistryManager();
            FileData data = new ReggaeXml().Load(file);
            registry.LoadValuesFromRegistry(data);
            // The first save writes the loaded values of the new section.
            registry.SaveChangedValuesToRegistry(data);

            SingleProperty[] p = data.GetAllProperties().ToArray();
            // The parent value changes to 2. The child is changed and then set back to 1, so only
            // the parent differs, and that change must still be saved.
            p[0].Value = "2";
            p[1].Value = "2";
            p[1].Value = "1";
            registry.SaveChangedValuesToRegistry(data);

            FileData back = new ReggaeXml().Load(file);
            registry.LoadValuesFromRegistry(back);
            // The first property is a, from the outer section.
            Assert.Equal("2", back.GetAllProperties().First().Value);
            File.Delete(file);
        }

        [Fact]
        public void HiddenSettingNeverCountsAsChanged()
        {
            FileData data = new ReggaeXml().Load(Definition);
            // The value is changed on a property that is not visible.
            SingleProperty hidden = data.GetAllProperties().First(x => !x.Visible && x.Type == SupportedType.Int);
            hidden.Value = "42";
            Assert.False(hidden.IsRegistryDifferent);
            Assert.False(data.HasChanges);
        }

        [Fact]
        public void LayerValueWithoutNumericColorIsRejected()
        {
            SingleProperty layer = new ReggaeXml().Load(Definition).GetAllProperties().First(x => x.Type == SupportedType.Layer);
            // A layer value is name|color with a numeric color. A non-number or a missing | throws
            // FormatException.
            Assert.Throws<FormatException>(() => layer.Value = "Walls|red");
            Assert.Throws<FormatException>(() => layer.Value = "Walls");
            layer.Value = "Walls|3";
            Assert.Equal("Walls|3", layer.Value);
        }
    }
}
