/*
 * Builds a grid of labelled drawing-option combinations and lays the labels out as MText rows in
 * the active CAD document, as a visual check of inventory drawing options. Test first requires
 * inventory drawing data. It then fills three SingleSpaceData records (2D, 3D, Visual 3D) with
 * option lists from createOpts, one list entry per column. For each enabled space and colouring
 * mode, the local drawSpace uses two transactions: the first writes a header and labels while
 * shifting every block entity left once per column, and the second shifts everything back right
 * and up so the rows stack. The captured option locals and totalHorizontalMove are shared state
 * that these steps change in a fixed order.
 */
using System;
using System.Collections.Generic;
using Bricscad.EditorInput;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Inventory.CAD;
using CadPlugin.Inventories.View;
using SelectDrawingOptionsTypes = CadPlugin.Inventories.View.SelectDrawingOptionsTypes;
using System.Linq;
using CadPlugin.Common;
using Application = Bricscad.ApplicationServices.Application;

namespace CadPlugin.Tests.Inventories
{
    /// <summary>
    /// Has only static members: Test draws labels into the active document and signals failure only
    /// by throwing when no inventory data is found.
    /// </summary>
    internal class InventoryDrawerGeometry_Test
    {
        /// <summary>
        /// Holds one space's option columns, with one list per object colouring mode; each tuple
        /// pairs a text label with the options it describes, and a null tuple marks an empty
        /// column.
        /// </summary>
        private class SingleSpaceData
        {
            /// <summary>
            /// Display name shown as the first line of every row header drawn for this space.
            /// </summary>
            public string Space;
            /// <summary>
            /// Each list is indexed by column; drawSpace places entry i at x = -3 + 15*i, so lists
            /// of different spaces line up where they share positions.
            /// </summary>
            public List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>> MainDefault;
            public List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>> MainEntwaess;
            public List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>> MainOwner;
        }

        public static void Test()
        {

            // db and doc both come from the active document; every transaction below writes into
            // it.
            var db = Application.DocumentManager.MdiActiveDocument.Database;

            var doc = Application.DocumentManager.MdiActiveDocument;

            Editor editor = doc.Editor;


            DisplayData inventory_data = null;
            // The ref argument receives the drawing data; a null result stops the test before
            // anything is drawn.
            Commands.InventoryCommands.GetDrawingDataFromInventory(doc, ref inventory_data);

            if (inventory_data == null)
            {
                throw new Exception("Testing InventoryManager failed!");
            }

            var opts = new SelectDrawingOptionsTypes.SelectedDrawingOptions()
            {
                DrawType = SelectDrawingOptionsTypes.DrawView.View2d,
                DrawSingleLine = false,
                DrawAdditionalLines = SelectDrawingOptionsTypes.AdditionalPipeLinetype.None,
                ColorOfObjects = SelectDrawingOptionsTypes.ObjectColors.None,
                DrawDamageSource = SelectDrawingOptionsTypes.DrawDamage.All,
                DrawObjectWithHighestDamageClass = false,
            };
            // Three slots in draw order: index 0 is 2D, 1 is 3D, 2 is Visual 3D; doUseSpace is
            // indexed the same way.
            var XtraSpace = new SingleSpaceData[3];
            var XtraSets = new List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>>[3];

           // Shared option state: createOptionRows and the Visual 3D block both assign these
           // captured locals and pass their current values to createOpts, so each row is the
           // previous one with only the reassigned settings changed.
           var spaceT = "2d";
            var single_line = false;
            string add_lines = "none";
            var continuous = false;
            string main = "default";
            string damage = "all";
            var high_pipe = false;

            var sdm = new SingleSpaceData(){ Space = "2D"};
            XtraSpace[0] = sdm;

            
            
            // Produces 25 rows for one space and main colour. It resets every setting first, so
            // earlier calls leave no trace. Then, under each additional-line style, it sweeps the
            // damage filter and the highest-damage flag.
            Func<string, string, List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>>> createOptionRows = (spaceName, mainType)=>
            {
                var ret = new List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>>();
                spaceT = spaceName;
                single_line = false;
                add_lines = "none";
                continuous = false;
                main = mainType;
                damage = "all";
                high_pipe = false;
                // Row 0 uses all defaults with the given space and main colour; for example, for
                // ("2d","default") the label reads center_line: no, add_lines: None, status: All,
                // pipe_dmg_color: False.
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));


                single_line = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));


                // Row 2 uses s_width lines with the continuous linetype; single_line stays true
                // from row 1, and continuous is not reset again in this lambda, so rows 2 to 24
                // all use it.
                add_lines = "s_width";
                continuous = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));


                damage = "h_station";
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));



                damage = "h_pipe";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));


                // damage and high_pipe are not reset here, so row 7 carries h_pipe with high_pipe
                // true from the previous row.
                single_line = false;
                add_lines = "double";
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                single_line = true;
                damage = "all";
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_station";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));



                damage = "h_pipe";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));


                // Rows 13 to 16 use d_fill with all and h_station, each with high_pipe off and
                // then on; single_line is false for these four only.
                single_line = false;
                add_lines = "d_fill";
                damage = "all";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_station";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));



                single_line = true;
                damage = "h_pipe";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));



                // Rows 19 to 24 use d_full with single_line still true and cover all three damage
                // filters with high_pipe off and on.
                add_lines = "d_full";
                damage = "all";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_station";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                damage = "h_pipe";
                high_pipe = false;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
                high_pipe = true;
                ret.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));


                // Returns 25 rows; the 2D default list's count also sets the column mask length
                // below.
                return ret;

            };

            XtraSpace[0].MainDefault = createOptionRows("2d", "default");
            XtraSpace[0].MainEntwaess = createOptionRows("2d", "entwaess");
            XtraSpace[0].MainOwner = createOptionRows("2d", "owner");



             sdm = new SingleSpaceData() { Space = "3D"};
            XtraSpace[1] = sdm;
            XtraSpace[1].MainDefault = createOptionRows("3d", "default");
            XtraSpace[1].MainEntwaess = createOptionRows("3d", "entwaess");
            XtraSpace[1].MainOwner = createOptionRows("3d", "owner");

            sdm = new SingleSpaceData(){ Space = "Visual 3D"};
            XtraSpace[2] = sdm;
            // The Visual 3D lists are built by hand and reset the captured locals first, because
            // after the last createOptionRows call those locals still hold the final d_full and
            // h_pipe values.
            spaceT = "v3d";
                single_line = false;
                add_lines = "none";
                continuous = false;
                main = "default";
                damage = "all";
                high_pipe = false;
            var vis_list = new List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>>();
            (sdm.MainDefault) = vis_list;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            // The two nulls fill positions 1 and 2, so the damage variants land in columns 3 to 6,
            // the same columns where the 2D and 3D lists first vary the damage source and the
            // highest-damage flag. Each Visual 3D list has 7 entries.
            vis_list.Add(null);
            vis_list.Add(null);
            damage = "h_station";
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            damage = "h_pipe";
            high_pipe = false;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));

            // single_line, add_lines and continuous are unchanged from the reset above, so this
            // list differs from the default list only in main colour.
            main = "entwaess";
            damage = "all";
            high_pipe = false;
            vis_list = new List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>>();
            (sdm.MainEntwaess) = vis_list;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            vis_list.Add(null);
            vis_list.Add(null);
            damage = "h_station";
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            damage = "h_pipe";
            high_pipe = false;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));

            // The owner list mirrors the two before it but maps to ObjectColors.Owner.
            main = "owner";
            damage = "all";
            high_pipe = false;
            vis_list = new List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>>();
            (sdm.MainOwner) = vis_list;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            vis_list.Add(null);
            vis_list.Add(null);
            damage = "h_station";
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            damage = "h_pipe";
            high_pipe = false;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));
            high_pipe = true;
            vis_list.Add(createOpts(spaceT, single_line, add_lines, continuous, main, damage, high_pipe));


            // Every list is indexed into this mask by column, so no list may be longer than 25;
            // the 7-entry Visual 3D lists use only the first 7 slots.
            bool[] drawColumnMask = new bool[XtraSpace[0].MainDefault.Count];
            int[] noBarrelbodyIndices = [];
            // With an empty index array every column is enabled; otherwise only the listed column
            // indices would be set true in an otherwise false mask.
            if (noBarrelbodyIndices.Length == 0)
            {
                drawColumnMask = Enumerable.Repeat(true, drawColumnMask.Length).ToArray();
            }
            else
            {
                for (int rowIndex = 0; rowIndex < noBarrelbodyIndices.Length; rowIndex++)
                {
                    var columnIndex = noBarrelbodyIndices[rowIndex];
                    drawColumnMask[columnIndex] = true;
                }
            }

            // These switches choose which spaces and colouring modes get a row; with owner turned
            // off, six rows are drawn: default and Entwaess for each of the three spaces.
            bool[] doUseSpace = { true, true, true };
            bool doUseDefault = true;
            bool doUseEntwaess = true;
            bool doUseOwner = true;

            
            doUseOwner = false;

            // Each column shifts everything 15 units left, and each finished row is lifted 20
            // units; the header sits one third of a row above the labels.
            Vector3d verticalTranslate = new Vector3d(0, 20, 0);
            Vector3d horizontalTranslate = new Vector3d(-15, 0, 0);
            Matrix3d translate = Matrix3d.Displacement(horizontalTranslate);

            // Accumulates the current row's total leftward shift so the second transaction can
            // undo it exactly; drawSpace resets it after each row.
            Vector3d totalHorizontalMove = new Vector3d();
            for (int spaceIndex = 0; spaceIndex < XtraSpace.Length; spaceIndex++)
            {
                if (doUseSpace[spaceIndex] == false) continue;
                SingleSpaceData cSpace = XtraSpace[spaceIndex];
                // Draws one row in two committed transactions. The first places each new label at
                // the fixed point (-3,-3) and then moves every entity in the block 15 units left,
                // so earlier columns end further left. The second moves everything right by the
                // accumulated total and up by 20. This leaves column i at x = -3 + 15*i and pushes
                // all earlier rows up.
                void drawSpace(SingleSpaceData cSpace, List<Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>> list, string rowHeader)
                {
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {

                        TransactionData trData = new TransactionData(doc, trans);
                        var header = trans.CreateEntity<MText>(trData.Btr);
                        header.Contents = cSpace.Space+MText.LineBreak.ToUpper() + rowHeader;
                        header.TextHeight = 0.5;
                        // The header starts at (-3,-3)+(-15,0)+(0,20/3) = (-18, about 3.67). After
                        // n left shifts and the final right shift, it ends at x = -18, y about
                        // 23.67, one column left of the first label.
                        header.Location = new Point3d(-3, -3, 0).Add(horizontalTranslate).Add(verticalTranslate/3);

                        for (int index = 0; index < list.Count; index++)
                        {
                            var tuple = list[index];
                            // Null or masked entries create no label, but the shift below still
                            // runs, so they leave an empty column.
                            if(tuple is not null && drawColumnMask[index])
                            {
                                var t = trans.CreateEntity<MText>(trData.Btr);
                                t.Contents = tuple.Item1;
                                t.TextHeight = 0.5;
                                t.Location = new Point3d(-3, -3, 0);
                            }

                            // This loop visits every entity in trData.Btr, not just those created
                            // in this call, so the header, earlier labels and earlier rows all
                            // move together; objects that are not entities are skipped.
                            foreach (var entry in trData.Btr)
                            {
                                var ent = trans.GetObject(entry, OpenMode.ForWrite) as Entity;
                                if (ent == null)
                                {
                                    continue;
                                }

                                ent.TransformBy(translate);
                            }

                            // For a 25-column list this reaches (-375,0,0); for a 7-entry Visual
                            // 3D list it reaches (-105,0,0).
                            totalHorizontalMove = totalHorizontalMove.Add(horizontalTranslate);
                        }


                        trans.Commit();
                    }

                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        TransactionData trData = new TransactionData(doc, trans);

                        // The displacement is -total + vertical, for example (375,20,0) for 25
                        // columns: label 2, left at -3-15*23 = -348, comes back to x = 27 at y =
                        // 17.
                        Matrix3d translateBack = Matrix3d.Displacement(totalHorizontalMove.Negate().Add(verticalTranslate));
                        foreach (var entry in trData.Btr)
                        {
                            var ent = trans.GetObject(entry, OpenMode.ForWrite) as Entity;
                            if (ent == null)
                            {
                                continue;
                            }
                            ent.TransformBy(translateBack);
                        }
                        // Reset so the next drawSpace call starts its own count.
                        totalHorizontalMove = new Vector3d();
                        trans.Commit();
                    }
                }
                // Rows are drawn in the order default, Entwaess, Owner. Each new row lands at y =
                // 17 and pushes earlier rows up by 20, so the first row drawn ends highest.
                if (doUseDefault) drawSpace(cSpace, cSpace.MainDefault, "default");
                if(doUseEntwaess) drawSpace(cSpace, cSpace.MainEntwaess, "Entwaess");
                if (doUseOwner) drawSpace(cSpace, cSpace.MainOwner, "Owner");
            }

        }


        /// <summary>
        /// Builds one option set plus a multi-line label describing it. Unrecognised keys for
        /// space, additional_lines or dmg leave the defaults set in the initialiser below. Any
        /// main_color other than "entwaess" or "owner" gives ObjectColors.None. The label lists
        /// center_line, add_lines, status and pipe_dmg_color, each ending with a line break.
        /// </summary>
        static Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions> createOpts(string space = "2d",
                        bool center_line_pipe = false, string additional_lines = "none",
                        bool continuous = false, string main_color = "default", 
                        string dmg = "all", bool damage_line = false)
        {
            // A new options instance is made on every call, so no two tuples share one options
            // object.
            var opts = new SelectDrawingOptionsTypes.SelectedDrawingOptions()
            {
                DrawType = SelectDrawingOptionsTypes.DrawView.View2d,
                DrawSingleLine = false,
                DrawAdditionalLines = SelectDrawingOptionsTypes.AdditionalPipeLinetype.None,
                ColorOfObjects = SelectDrawingOptionsTypes.ObjectColors.None,
                DrawDamageSource = SelectDrawingOptionsTypes.DrawDamage.All,
                DrawObjectWithHighestDamageClass = false,
            };

            switch (space)
            {
                case "2d": 
                    opts.DrawType = SelectDrawingOptionsTypes.DrawView.View2d;break;
                case "3d":
                    opts.DrawType = SelectDrawingOptionsTypes.DrawView.View3d;break;
                case "v3d":
                    opts.DrawType = SelectDrawingOptionsTypes.DrawView.ViewVisual3d;break;
            }

            // center_line_pipe maps straight to DrawSingleLine and appears as yes or no in the
            // label.
            opts.DrawSingleLine = center_line_pipe;
            

                    switch (additional_lines)
                    {
                        case "none":opts.DrawAdditionalLines = SelectDrawingOptionsTypes.AdditionalPipeLinetype.None;
                            break;
                        case "s_width":
                            opts.DrawAdditionalLines = SelectDrawingOptionsTypes.AdditionalPipeLinetype.SingleLineWidthWidth;
                            break;
                        case "double":
                            opts.DrawAdditionalLines = SelectDrawingOptionsTypes.AdditionalPipeLinetype.Double;
                            break;
                        case "d_fill":
                            opts.DrawAdditionalLines = SelectDrawingOptionsTypes.AdditionalPipeLinetype.DoubleFilledMiddle;
                            break;
                        case "d_full":
                            opts.DrawAdditionalLines = SelectDrawingOptionsTypes.AdditionalPipeLinetype.DoubleFilledAll;
                            break;
                    }

            // continuous is set on the options but not written into the label.
            opts.UseOnlyContinuousLinetype = continuous;

            opts.ColorOfObjects = SelectDrawingOptionsTypes.ObjectColors.None;
            // entwaess maps to Status colouring, so the Entwaess row header corresponds to
            // ObjectColors.Status.
            if (main_color=="entwaess")
                opts.ColorOfObjects = SelectDrawingOptionsTypes.ObjectColors.Status;
            if (main_color=="owner") 
            {
                        opts.ColorOfObjects = SelectDrawingOptionsTypes.ObjectColors.Owner;
            }

                    switch (dmg)
                    {
                        case "all":
                            opts.DrawDamageSource = SelectDrawingOptionsTypes.DrawDamage.All;
                            break;
                        case "h_pipe":
                            opts.DrawDamageSource = SelectDrawingOptionsTypes.DrawDamage.HighestPipeClassOnly;
                            break;
                        case "h_station":
                            opts.DrawDamageSource = SelectDrawingOptionsTypes.DrawDamage.HighestStationClassOnly;
                            break;
                        // This case is accepted here, but Test never passes "selected".
                        case "selected":
                            opts.DrawDamageSource = SelectDrawingOptionsTypes.DrawDamage.SelectedClasses;
                            break;
                    }

                    // damage_line becomes DrawObjectWithHighestDamageClass, printed as True or
                    // False under pipe_dmg_color.
                    opts.DrawObjectWithHighestDamageClass = damage_line;
                
            // Uses the same upper-cased MText line break as the row headers, so each setting sits
            // on its own text line.
            string align = MText.LineBreak.ToUpper();
            string newEntDesc = "";
            newEntDesc += "center_line: " + (opts.DrawSingleLine ? "yes" : "no") + align;
            // Enum names come from ToString; for example, s_width prints as SingleLineWidthWidth.
            newEntDesc += "add_lines: " + opts.DrawAdditionalLines.ToString() + align;

                newEntDesc += "status: " + opts.DrawDamageSource.ToString() + align;
                    newEntDesc += "pipe_dmg_color: " + opts.DrawObjectWithHighestDamageClass.ToString() + align;

                    return new Tuple<string, SelectDrawingOptionsTypes.SelectedDrawingOptions>(newEntDesc, opts);

        }
    }
}
