/*
 * Lays out a grid of MText labels in the active drawing, with one label per combination of
 * Sanierung drawing options, so the combinations can be compared side by side. Test first loads
 * inventory display data and throws if none comes back. It then builds option lists per view type
 * (2D, 3D, Visual 3D) and colour mode through createOpts, which turns short string codes into a
 * SelectedDrawingOptions paired with a four-line description. A local cPrint delegate writes each
 * list as one row of labels: it shifts everything in td.Btr left once per column, then moves it
 * all back and up once per row. The option-building steps share captured locals, so the order of
 * these steps matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.Common;
using CadPlugin.Inventories.View;
using CadPlugin.Inventories.View.SelectDrawingOptionsTypes;
using Inventory.CAD;

namespace CadPlugin.Tests.Inventories
{
    class InventoryDrawerSanierung_Test
    {
        /// <summary>
        /// Needs an active document; every label the layout creates goes into td.Btr through a
        /// transaction on that document's database.
        /// </summary>
        public static void Test()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            DisplayData displayData = null;
            Commands.InventoryCommands.GetDrawingDataFromInventory(doc, ref displayData);
            // Acts as a precondition check: displayData is not read after this point, but a null
            // result stops the test before anything is drawn.
            if (displayData == null) throw new Exception("Testing InventoryManager failed!");

            SelectedDrawingOptions defaultSO = new SelectedDrawingOptions()
            {
                DrawType = DrawView.View2d,
                DrawSingleLine = false,
                DrawAdditionalLines = AdditionalPipeLinetype.None,
                ColorOfObjects = ObjectColors.None,
                DrawDamageSource = DrawDamage.All,
                DrawObjectWithHighestDamageClass = false
            };

            // Grid columns by index: 0 = 2D, 1 = 3D, 2 = Visual 3D; spacesToPrint uses the same
            // indexes.
            SingleSpaceData[] spaces_columns = new SingleSpaceData[3];
            List<Tuple<string, SelectedDrawingOptions>>[] spaces_rows = new List<Tuple<string, SelectedDrawingOptions>>[3];

            string spaceT = "2d";
            // Shared option state: createRow and the Visual 3D block below both assign these
            // locals and pass them to createOpts, so each entry inherits whatever the previous
            // steps left set.
            bool single_line = false; string add_lines = "none"; bool continuous = false; string main = "default"; string damage = "all"; bool high_pipe = false;

            SingleSpaceData cSpace = new SingleSpaceData();
            // Resets the shared state, then steps through 25 variants in a fixed order, with each
            // call changing one or two settings from the last. Because it captures and overwrites
            // the outer locals, they keep its final values after each call (single_line,
            // continuous and high_pipe true, add_lines d_full, damage h_pipe).
            Func<string, string, List<Tuple<string, SelectedDrawingOptions>>> createRow = delegate (string spaceName, string mainType)
            {
                List<Tuple<string, SelectedDrawingOptions>> result = new List<Tuple<string, SelectedDrawingOptions>>();
                spaceT = spaceName; single_line = false; add_lines = "none"; continuous = false; main = mainType; damage = "all"; high_pipe = false;
                // Column 0 has no center line, no additional lines and all damage; columns 1-6
                // then add the center line, then s_width with continuous linetype, then h_station,
                // h_station with high_pipe, h_pipe, and h_pipe with high_pipe.
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                single_line = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                add_lines = "s_width";
                continuous = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_station";
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_pipe"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));

                // Columns 7-12 use double lines; column 7 turns the center line off but keeps
                // h_pipe with high_pipe true from column 6.
                add_lines = "double"; single_line = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                single_line = true; damage = "all";
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_station"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_pipe"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));

                // Columns 13-18 use d_fill; continuous stays true from column 2 to the end of the
                // row.
                add_lines = "d_fill"; single_line = false; damage = "all"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_station"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                single_line = true; damage = "h_pipe"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                // Columns 19-24 use d_full, with the center line still on from column 17.
                add_lines = "d_full"; damage = "all"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_station"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_pipe"; high_pipe = false;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                result.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                return result;
            };
            // The 2D and 3D columns get the same sequence and differ only in DrawType, and the
            // three rows differ only in ColorOfObjects, so equal indexes compare the same
            // settings.
            spaces_columns[0] = new SingleSpaceData()
            {
                Space = "2D",
                MainDefault = createRow("2d", "default"),
                MainEntwaess = createRow("2d", "entwaess"),
                MainOwner = createRow("2d", "owner")
            };
            spaces_columns[1] = new SingleSpaceData()
            {
                Space = "3D",
                MainDefault = createRow("3d", "default"),
                MainEntwaess = createRow("3d", "entwaess"),
                MainOwner = createRow("3d", "owner")
            };
            // Visual 3D lists are built by hand with 7 entries each instead of through createRow.
            cSpace = new SingleSpaceData()
            {
                Space = "Visual 3D"
            };
            spaces_columns[2] = cSpace;

            // This reset is needed because the last createRow call left single_line, continuous
            // and high_pipe true and add_lines at d_full.
            spaceT = "v3d"; single_line = false; add_lines = "none"; continuous = false; main = "default"; damage = "all"; high_pipe = false;
            List<Tuple<string, SelectedDrawingOptions>> tmp = new List<Tuple<string, SelectedDrawingOptions>>();
            // The list is assigned before it is filled; the property holds the same list object,
            // so the Adds below still land in cSpace.MainDefault.
            cSpace.MainDefault = tmp;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            // Two null placeholders keep indexes 3-6 aligned with the h_station/h_pipe columns 3-6
            // of the 2D and 3D rows; cPrint draws no label for null but still advances a column,
            // which leaves a gap.
            tmp.Add(null); tmp.Add(null);
            damage = "h_station";
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            damage = "h_pipe"; high_pipe = false;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));

            // Only main and the damage settings change here; spaceT, single_line, add_lines and
            // continuous keep the v3d values from above.
            main = "entwaess"; damage = "all"; high_pipe = false;
            tmp = new List<Tuple<string, SelectedDrawingOptions>>();
            cSpace.MainEntwaess = tmp;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            tmp.Add(null); tmp.Add(null);
            damage = "h_station";
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            damage = "h_pipe"; high_pipe = false;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));

            main = "owner"; damage = "all"; high_pipe = false;
            tmp = new List<Tuple<string, SelectedDrawingOptions>>();
            cSpace.MainOwner = tmp;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            tmp.Add(null); tmp.Add(null);
            damage = "h_station";
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            damage = "h_pipe"; high_pipe = false;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            tmp.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));

            // The mask length comes from the first 2D list, which is 25. With no indexes listed,
            // every column is drawn. Otherwise only the listed indexes are true, and an index of
            // 25 or more throws IndexOutOfRangeException.
            bool[] drawColumnMask = new bool[spaces_columns[0].MainDefault.Count];
            int[] drawColumnIndexes = new int[0];
            if (drawColumnIndexes.Length == 0) drawColumnMask = Enumerable.Repeat(true, drawColumnMask.Length).ToArray();
            else foreach (int index in drawColumnIndexes) drawColumnMask[index] = true;

            bool[] spacesToPrint = new bool[spaces_columns.Length];
            spacesToPrint[0] = true;
            spacesToPrint[1] = true;
            spacesToPrint[2] = true;
            bool drawMainDefault = true, drawMainEntwaess = true, drawMainOwner = true;
            // Owner rows are switched off, so each space draws only its default and Entwaess rows.
            drawMainOwner = false;

            // Each column step moves everything 15 units left in X; each finished row is moved up
            // 20 units in Y.
            Vector3d verticalTranslate = new Vector3d(0, 20, 0), horizontalTranslate = new Vector3d(-15, 0, 0);

            var translate = Matrix3d.Displacement(horizontalTranslate);
            // Sums the horizontal shift applied during one row so cPrint's second transaction can
            // undo it; the value is shared across cPrint calls.
            var totalHorizontalMove = new Vector3d();
            for (int i = 0; i < spaces_columns.Length; i++)
            {
                if (!spacesToPrint[i]) continue;
                var space = spaces_columns[i];
                // Draws one row in two transactions. The first shifts every entity in td.Btr, not
                // only the new labels, left once per entry, so earlier labels end up further left.
                // The second moves everything back right by the total and up by 20, so each new
                // row starts at y = -3 and earlier rows sit above it.
                Action<SingleSpaceData, List<Tuple<string, SelectedDrawingOptions>>, string> cPrint = delegate (SingleSpaceData cSpace, List<Tuple<string, SelectedDrawingOptions>> list, string rowHeader)
                {
                    using (Transaction Transaction = db.TransactionManager.StartTransaction())
                    {
                        var td = new TransactionData(doc, Transaction);
                        MText text = Transaction.CreateEntity<MText>(td.Btr, null);
                        text.Contents = cSpace.Space + MText.LineBreak.ToUpper() + rowHeader;
                        text.TextHeight = 0.5;
                        // The header starts at (-3,-3)+(-15,0)+(0,20/3) ≈ (-18, 3.67). After the
                        // row it returns to x = -18, one column step left of column 0 at x = -3.
                        text.Location = new Point3d(-3, -3, 0).Add(horizontalTranslate).Add(verticalTranslate / 3);
                        for (int i = 0; i < list.Count; i++)
                        {
                            var options = list[i];
                            if (options != null && drawColumnMask[i])
                            {
                                // Each label is created at (-3,-3,0) before the shifts. After both
                                // transactions, label i ends at x = -3 + 15*i; for example, label
                                // 24 ends at x = 357.
                                text = Transaction.CreateEntity<MText>(td.Btr, null);
                                text.Contents = options.Item1;
                                text.TextHeight = 0.5;
                                text.Location = new Point3d(-3, -3, 0);
                            }
                            // This runs even for null or masked entries, so skipped columns still
                            // take up space.
                            foreach (var entityId in td.Btr)
                            {
                                var ent = Transaction.GetObject(entityId, OpenMode.ForWrite) as Entity;
                                if (ent == null) continue;
                                ent.TransformBy(translate);
                            }
                            // For a 25-entry row this reaches (-375, 0, 0); for a 7-entry Visual
                            // 3D row it reaches (-105, 0, 0).
                            totalHorizontalMove = totalHorizontalMove.Add(horizontalTranslate);

                        }

                        Transaction.Commit();
                    }
                    using (Transaction Transaction = db.TransactionManager.StartTransaction())
                    {
                        var td = new TransactionData(doc, Transaction);
                        // For an n-entry row the displacement is (+15n, 20, 0), for example (375,
                        // 20, 0) for 2D and 3D rows.
                        var translate_1 = Matrix3d.Displacement(totalHorizontalMove.Negate().Add(verticalTranslate));
                        foreach (var entityId in td.Btr)
                        {
                            var ent = Transaction.GetObject(entityId, OpenMode.ForWrite) as Entity;
                            if (ent == null) continue;
                            ent.TransformBy(translate_1);
                        }

                        // The reset makes the next row's first transaction count its shift from
                        // zero.
                        totalHorizontalMove = new Vector3d();
                        Transaction.Commit();
                    }
                };
                // Rows are drawn in the order default, Entwaess, Owner, and spaces in column
                // order; each row pushes earlier rows up, so the last row drawn ends lowest.
                if (drawMainDefault) cPrint(space, space.MainDefault, "default");
                if (drawMainEntwaess) cPrint(space, space.MainEntwaess, "Entwaess");
                if (drawMainOwner) cPrint(space, space.MainOwner, "Owner");
            }
        }

        /// <summary>
        /// One grid column: Space is the header text, and the three lists are the rows for colours
        /// None, Status and Owner, laid out in the same column order.
        /// </summary>
        class SingleSpaceData
        {
            public string Space;
            public List<Tuple<string, SelectedDrawingOptions>> MainDefault, MainEntwaess, MainOwner;
        }

        /// <summary>
        /// Starts from 2D, no additional lines, no colour and all damage, with the three Sanierung
        /// flags always on, then maps each string code onto the matching enum. An unrecognized code
        /// falls to the default case and keeps the starting value. Returns the options paired with
        /// a label that describes them.
        /// </summary>
        private static Tuple<string, SelectedDrawingOptions> createOpts(string space = "2d", bool center_line_pipe = false, string additional_lines = "none", bool continuous = false, string main_color = "default", string dmg = "all", bool damage_line = false)
        {
            SelectedDrawingOptions options = new SelectedDrawingOptions()
            {
                DrawType = DrawView.View2d,
                DrawSingleLine = false,
                DrawAdditionalLines = AdditionalPipeLinetype.None,
                ColorOfObjects = ObjectColors.None,
                DrawDamageSource = DrawDamage.All,
                DrawObjectWithHighestDamageClass = false,

                DrawOnlySanierung = true,
                DrawSanierungConcept = true,
                DrawSanierungProcedures = true
            };
            switch (space)
            {
                case "2d":
                    options.DrawType = DrawView.View2d;
                    break;
                case "3d":
                    options.DrawType = DrawView.View3d;
                    break;
                case "v3d":
                    options.DrawType = DrawView.ViewVisual3d;
                    break;
                default: break;
            }
            options.DrawSingleLine = center_line_pipe;
            switch (additional_lines)
            {
                case "none":
                    break;
                case "s_width":
                    options.DrawAdditionalLines = AdditionalPipeLinetype.SingleLineWidthWidth;
                    break;
                case "double":
                    options.DrawAdditionalLines = AdditionalPipeLinetype.Double;
                    break;
                case "d_fill":
                    options.DrawAdditionalLines = AdditionalPipeLinetype.DoubleFilledMiddle;
                    break;
                case "d_full":
                    options.DrawAdditionalLines = AdditionalPipeLinetype.DoubleFilledAll;
                    break;
                default: break;
            }
            options.UseOnlyContinuousLinetype = continuous;
            options.ColorOfObjects = ObjectColors.None;
            // Any main_color other than entwaess or owner keeps ObjectColors.None.
            if (main_color == "entwaess") options.ColorOfObjects = ObjectColors.Status;
            if (main_color == "owner") options.ColorOfObjects = ObjectColors.Owner;
            switch (dmg)
            {
                case "all":
                    options.DrawDamageSource = DrawDamage.All;
                    break;
                case "h_pipe":
                    options.DrawDamageSource = DrawDamage.HighestPipeClassOnly;
                    break;
                case "h_station":
                    options.DrawDamageSource = DrawDamage.HighestStationClassOnly;
                    break;
                // selected is mapped here, but no caller in this file passes it.
                case "selected":
                    options.DrawDamageSource = DrawDamage.SelectedClasses;
                    break;
                default: break;
            }
            options.DrawObjectWithHighestDamageClass = damage_line;

            // The label shows only the center line, the additional lines, the damage source and
            // the highest-damage flag; view type and colour come from the row header, and
            // continuous linetype is not shown.
            string brk = MText.LineBreak.ToUpper();
            string text = "";
            text += "center_line: " + (options.DrawSingleLine ? "yes" : "no") + brk;
            text += "add_lines: " + options.DrawAdditionalLines.ToString() + brk;
            text += "status: " + options.DrawDamageSource.ToString() + brk;
            text += "pipe_dmg_color: " + options.DrawObjectWithHighestDamageClass.ToString() + brk;

            return new Tuple<string, SelectedDrawingOptions>(text, options);
        }
    }
}
