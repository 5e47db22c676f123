/*
 * Checks the export controller, a shared instance from GetController that each test sets up again
 * with Initialize. Rows are added and columns reordered and chosen; then the saved lines, the
 * one-row preview and the display data are compared.
 */
using System.Collections.Generic;
using BlockExportLib;
using Xunit;

namespace Tests.BlockExportLibTests
{
    public class BlockExportTests
    {
        [Fact]
        public void ChosenColumnsAreExportedPaddedInTheirNewOrder()
        {
            Controller c = Controller.GetController;
            c.Initialize(new List<string> { "NAME", "X", "COUNT" });
            c.AddNewDataRow(new List<object> { "S1", 12.5, 3 });
            c.AddNewDataRow(new List<object> { "SCHACHT2", 7.25, 10 });
            // X moves to the front and COUNT is not exported.
            c.SetColumnsAndExportValues(new[] { "X", "NAME", "COUNT" }, new[] { true, true, false });
            c.SetSeparator(";");
            c.SetNumberOfDecimalPlaces(3);

            List<string> lines = c.GetDataForSave();
            // Each value is right-aligned to the widest value in its column: SCHACHT2 has 8
            // characters, so S1 gets 6 spaces, and 12.500 has 6, so 7.250 gets one.
            Assert.Equal(new[] { "12.500;      S1", " 7.250;SCHACHT2" }, lines);
            // The preview measures the first row alone.
            Assert.Equal("12.500;S1", c.GetOneRowExportPreview());
            var first = c.GetOneRowDisplayData();
            Assert.Equal("X", first[0].Key);
            // Display data follows the new column order but shows the raw value, not three
            // decimals.
            Assert.Equal("12.5", first[0].Value);
        }

        [Fact]
        public void DisplayDataOfAnExportWithoutRowsIsEmpty()
        {
            Controller c = Controller.GetController;
            c.Initialize(new List<string> { "NAME", "X" });
            c.SetColumnsAndExportValues(new[] { "NAME", "X" }, new[] { true, true });
            // With no rows there is no first row to show.
            Assert.Empty(c.GetOneRowDisplayData());
        }
    }
}
