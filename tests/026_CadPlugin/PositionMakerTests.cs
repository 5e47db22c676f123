using System.IO;
using System.Linq;
using System.Xml.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using static Tests.LoaderBricscad.CadPluginTests;

namespace Tests.LoaderBricscad
{
    [Collection("CadHost")]
    public class PositionMakerTests
    {
        /// <summary>A D81 tender: group 01.01 with 12.5 m of trench at 45.50 and shafts (St) at 1200.00; with a
        /// foreign position, 02.01.0030 at 999.99 follows, under the group 02 that the file does not declare.</summary>
        static string D81File(bool foreignPosition = false)
        {
            // Every D81 record is one line padded to 80 characters.
            string L(string s) => s.PadRight(80);
            // Record 21 is a position: group code, 4-digit number, 13 blanks, quantity
            // right-aligned in 11 characters, then unit in 9. The quantity has three implied
            // decimals, so "12500" is 12.500.
            string Pos(string p, string q, string u, string g = "0101") => L("21" + g + p + new string(' ', 13) + q.PadLeft(11) + u.PadRight(9));
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".d81");
            // Record 11 declares group 01.01 and 12 is its title. Each position is followed by its
            // text (25) and its price (22), which has two implied decimals: "4550" is 45.50 and
            // "120000" is 1200.00.
            var lines = new[] { L("01" + "Kanalbau".PadRight(40) + "01.02.26"), L("02Musterprojekt"), L("03Stadt Musterhausen"), L("04Tiefbau GmbH"), L("08EUR"), L("110101"), L("12Erdarbeiten"),
                Pos("0010", "12500", "m"), L("25Graben ausheben"), L("22" + new string(' ', 10) + "4550".PadLeft(11)),
                Pos("0020", "0", "St"), L("25Schacht setzen"), L("22" + new string(' ', 10) + "120000".PadLeft(11)) };
            if (foreignPosition)
                lines = lines.Concat(new[] { Pos("0030", "1000", "m", "0201"), L("25Fremde Position"), L("22" + new string(' ', 10) + "99999".PadLeft(11)) }).ToArray();
            // The records are written in ISO-8859-1 with CRLF after every line, including the
            // last.
            File.WriteAllText(file, string.Join("\r\n", lines) + "\r\n", System.Text.Encoding.GetEncoding("iso-8859-1"));
            return file;
        }

        /// <summary>
        /// Single throws when the id is missing or repeated, so each lookup also checks that the id
        /// is unique.
        /// </summary>
        static XElement Position(XDocument xml, string id) => xml.Descendants("PositionData").Single(p => (string)p.Attribute("id") == id);

        [Fact]
        public void QuantitiesOfSelectedObjectsAreExportedWithTheImportedPositions()
        {
            // The five entities get handles 35 to 39 in drawing order: open polyline, line, closed
            // polyline, point, circle. The selections below refer to those handles.
            var xmlFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // Length: the open polyline and the line (the closed polyline is filtered out); count: points and circles.
            Session("PLINE", "0,0", "10,0", "", "LINE", "0,5", "3,9", "", "PLINE", "20,0", "30,0", "30,10", "C", "POINT", "1,1", "CIRCLE", "5,5", "1",
                "123PositionMaker", "buttonImportD8X", D81File(), "dataGridViewSegments=2,Position", "buttonSelectObjects", "35 36 37",
                "dataGridViewSegments=3,Position", "buttonSelectObjects", "35 38 39", "buttonExportXML", xmlFile, "");
            var xml = XDocument.Load(xmlFile);
            Assert.Equal(new[] { "Musterprojekt", "Stadt Musterhausen", "Tiefbau GmbH" },
                new[] { "ProjectName", "PurchaserName", "CompanyName" }.Select(n => (string)xml.Descendants(n).Single()));
            Assert.Equal(new[] { "15.00000", "682.50000" }, new[] { (string)Position(xml, "01.01.0010").Element("Quantity"), (string)Position(xml, "01.01.0010").Element("TotalPrice") });
            // The point and the circle count 2, and polyline 35 is not counted. 2 × 1200.00 =
            // 2400.00.
            Assert.Equal(new[] { "2.00000", "2400.00000" }, new[] { (string)Position(xml, "01.01.0020").Element("Quantity"), (string)Position(xml, "01.01.0020").Element("TotalPrice") });
        }

        /// <summary>A block "POS" with the position number and quantity attributes the position reader looks for.</summary>
        static void AddPositionBlock(Database db)
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                // The session inserts the block by this name.
                var btr = new BlockTableRecord { Name = "POS" };
                bt.Add(btr);
                tr.AddNewlyCreatedDBObject(btr, true);
                // The session answers the attribute prompts in this order: position number first,
                // then quantity.
                foreach (var (tag, y) in new[] { ("POS-NR", 0.0), ("QUANTITY", -1.0) })
                {
                    var def = new AttributeDefinition { Tag = tag, Position = new Point3d(0, y, 0) };
                    btr.AppendEntity(def);
                    tr.AddNewlyCreatedDBObject(def, true);
                }
                // Without Commit the new block is discarded when the transaction is disposed.
                tr.Commit();
            }
        }

        [Fact]
        public void QuantitiesAreReadFromThePositionBlocks()
        {
            var xmlFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // Two blocks for 0020 add up to 2 + 1.5 = 3.5. 0099 is not in the tender, so its 7 is
            // not exported.
            Session(AddPositionBlock, "@", "INSERT", "POS", "0,0", "", "", "01.01.0020", "2", "INSERT", "POS", "5,0", "", "", "01.01.0020", "1.5",
                "INSERT", "POS", "9,0", "", "", "01.01.0099", "7",
                "123PositionMaker", "buttonImportD8X", D81File(), "buttonReadFromDwg", "buttonExportXML", xmlFile, "");
            var xml = XDocument.Load(xmlFile);
            Assert.Equal("3.50000", (string)Position(xml, "01.01.0020").Element("Quantity"));
            // 0010 has no block, so its quantity stays zero.
            Assert.Equal("0.00000", (string)Position(xml, "01.01.0010").Element("Quantity"));
        }

        [Fact]
        public void APositionUnderAnUndeclaredGroupIsSkippedWithItsRows()
        {
            var xmlFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // The price record after the skipped position must not overwrite 0020's price of
            // 1200.00.
            Session("123PositionMaker", "buttonImportD8X", D81File(true), "buttonExportXML", xmlFile, "");
            var xml = XDocument.Load(xmlFile);
            Assert.Equal(new[] { "01.01.0010", "01.01.0020" }, xml.Descendants("PositionData").Select(p => (string)p.Attribute("id")));
            Assert.Equal("1200.00000", (string)Position(xml, "01.01.0020").Element("UnitPrice"));
        }

        [Fact]
        public void CreatedPositionsAndTheirGroupAreExported()
        {
            var xmlFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // Two new groups give the ids 01.01.0001 and 02.01.0001. The edited row gets price 10
            // × quantity 3 = 30. G1 takes the position of row 1 of the list of all positions.
            Session("123PositionMaker", "buttonCreatePositions", "buttonNewGroup", "buttonNewGroup", "dataGridViewSegments=2,Title,Aushub",
                "dataGridViewSegments=2,Unit,m", "dataGridViewSegments=2,UnitPrice,10", "dataGridViewSegments=2,Quantity,3", "",
                "buttonManageGroups", "textBoxNewGroupName=G1", "dataGridViewAllPositions=1,Position", "buttonAdd", "buttonOk", "buttonExportXML", xmlFile, "");
            var xml = XDocument.Load(xmlFile);
            Assert.Equal(new[] { "01.01.0001", "02.01.0001" }, xml.Descendants("PositionData").Select(p => (string)p.Attribute("id")));
            Assert.Equal(new[] { "Aushub", "m", "30.00000" }, new[] { (string)Position(xml, "01.01.0001").Parent.Element("Title"),
                (string)Position(xml, "01.01.0001").Element("Unit"), (string)Position(xml, "01.01.0001").Element("TotalPrice") });
            // The group's leaf elements are its name, then the ids of its positions.
            Assert.Equal(new[] { "G1", "02.01.0001" }, xml.Descendants("Group").Single().Descendants().Where(e => !e.HasElements).Select(e => e.Value));
        }

        [Fact]
        public void AGroupConfirmedAgainWhenEditedIsExportedOnce()
        {
            var xmlFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // Confirming the edit of G1 again must not add a second group of the same name.
            Session("123PositionMaker", "buttonCreatePositions", "buttonNewGroup", "", "buttonManageGroups", "textBoxNewGroupName=G1", "dataGridViewAllPositions=0,Position", "buttonAdd", "buttonOk",
                "buttonManageGroups", "checkBoxEditExistingGroup=true", "buttonOk", "buttonExportXML", xmlFile, "");
            Assert.Equal(new[] { "G1" }, XDocument.Load(xmlFile).Descendants("Group").Select(g => (string)g.Element("Name")));
        }
    }
}
