/*
 * Writes a MaskController as indented UTF-16 XML in the layout MaskLoad reads. It writes the
 * coordinate columns with their is0 flags, the block path and the import type. Block masks always
 * get a "single" group, and grouped masks also get the grouping column, a name list and every
 * group. Line connection data is written only when exportLineConnection is true, and the per-group
 * layers only when the lines are not drawn on a single layer. The using block disposes the writer,
 * which closes the file after the root element is ended.
 */
using System;
using System.Text;
using System.Xml;

namespace _123ASCII
{
    internal class MaskSave
    {
        public static void SaveToFile(string filePath, MaskController mask, bool exportLineConnection)
        {
            // Creates or overwrites the file; Encoding.Unicode is UTF-16 little-endian.
            using (XmlTextWriter file = new XmlTextWriter(filePath, Encoding.Unicode))
            {
                /*
                * A mask has the following structure:
                * . xcoordinatecolumn
                * . ycoordinatecolumn
                * . zcoordinatecolumn
                * . blockpath
                * . importtype
                * . grouptype
                * . single
                *   . group
                * . grouped
                *   . groupingcolumn
                *   . grouplist
                *     . item
                *     . item
                *   . groups
                *     . group
                *     . group.
                * . lineconnection
                *   . pointnamecolumn
                *   . connectionpointcolumn
                *   . linetype
                *   . lineobject
                *   . layer
                * . linegroups
                *   . singlegroup
                */

                file.Indentation = 1;
                file.IndentChar = '\t';
                // Each nesting level is indented by one tab.
                file.Formatting = System.Xml.Formatting.Indented;

                file.WriteStartElement("mask");


                //indexes
                file.WriteStartElement("xcoordinatecolumn");
                // MaskLoad reads only the first letter of this attribute, comparing it with 't'.
                file.WriteAttributeString("is0", mask.XIs0 ? "true" : "false");
                file.WriteString(mask.XCoordinate.ToString());
                file.WriteEndElement();

                file.WriteStartElement("ycoordinatecolumn");
                file.WriteAttributeString("is0", mask.YIs0 ? "true" : "false");
                file.WriteString(mask.YCoordinate.ToString());
                file.WriteEndElement();

                file.WriteStartElement("zcoordinatecolumn");
                file.WriteAttributeString("is0", mask.ZIs0 ? "true" : "false");
                file.WriteString(mask.ZCoordinate.ToString());
                file.WriteEndElement();

                //path to block file
                file.WriteElementString("blockpath", mask.BlockPath);


                // Block masks are written as "grouptype"; MaskLoad treats any value other than
                // "point" as a block.
                file.WriteElementString("importtype", mask.Type == MaskType.POINT ? "point" : "grouptype");
                if (mask.Type == MaskType.BLOCK)
                {
                    // Any GroupBlock value other than SINGLE is written as "grouped".
                    file.WriteElementString("grouptype", mask.GroupBlock == BlockGoup.SINGLE ? "single" : "grouped");
                    file.WriteStartElement("single");
                    // The single group is written for every block mask, even a grouped one;
                    // MaskLoad reads it only when grouptype is "single".
                    writeGroupXML(file, mask.GetSingleGroup());
                    file.WriteEndElement();

                    if (mask.GroupBlock == BlockGoup.MULTIPLE)
                    {//multiple

                        file.WriteStartElement("grouped");
                        file.WriteElementString("groupingcolumn", mask.SelectedGroupingColumn.ToString());

                        // The name list repeats the group names; MaskLoad does not read it and
                        // takes the names from each group's name attribute.
                        file.WriteStartElement("grouplist");
                        foreach (var group in mask.Groups)
                            file.WriteElementString("item", group.GroupName);
                        file.WriteEndElement();
                        file.WriteStartElement("groups");
                        foreach (var group in mask.Groups)
                            writeGroupXML(file, group);
                        file.WriteEndElement(); // groups
                        file.WriteEndElement(); // grouped
                    }
                }

                // When false, no line connection data is written, and MaskLoad leaves those
                // settings at their defaults on load.
                if (exportLineConnection)
                {
                    file.WriteStartElement("lineconnection");
                    file.WriteElementString("pointnamecolumn", mask.LineConnectionSettings.PointNameColumnIndex.ToString());
                    file.WriteElementString("connectionpointcolumn", mask.LineConnectionSettings.ConnectionPointColumnIndex.ToString());
                    file.WriteElementString("linetype", mask.LineConnectionSettings.Linetype.ToString());
                    // Stays empty for an enum value not listed below.
                    string lineObject = "";
                    switch (mask.LineConnectionSettings.ConnectionObject)
                    {
                        case LineConnectionObject.LINE:
                            lineObject = "line";
                            break;
                        case LineConnectionObject.POLYLINE_2D:
                            lineObject = "2dpolyline";
                            break;
                        case LineConnectionObject.POLYLINE_3D:
                            lineObject = "3dpolyline";
                            break;
                    }
                    file.WriteElementString("lineobject", lineObject);
                    file.WriteElementString("layer", mask.LineConnectionSettings.Layer);
                    file.WriteEndElement(); //lineconnection



                    // "linegroups" is written after "lineconnection" is closed, so it sits
                    // directly under "mask", where MaskLoad looks for it. Its presence makes
                    // MaskLoad set DrawOnSingleLayer to false.
                    if (!mask.LineConnectionSettings.DrawOnSingleLayer)
                    {
                        file.WriteStartElement("linegroups");
                        foreach (var item in mask.LineConnectionSettings.GroupsLayers)
                        {
                            file.WriteStartElement("singlegroup");
                            file.WriteElementString("name", item.Key);
                            file.WriteElementString("layer", item.Value);
                            file.WriteEndElement();
                        }
                        file.WriteEndElement();
                    }
                }

                file.WriteEndElement();//mask
            }
        }

        //single group
        private static void writeGroupXML(System.Xml.XmlWriter writer, Group group)
        {
            writer.WriteStartElement("group");
            writer.WriteAttributeString("name", group.GroupName);

            writer.WriteElementString("blockname", group.BlockName);

            string layerName = group.Layer;
            // A layer named "Column 0", with or without surrounding spaces, is stored as "0".
            if (layerName.Trim() == "Column 0")
                layerName = "0";
            writer.WriteElementString("layer", layerName);

            // MaskLoad uses this list only for its item count.
            writer.WriteStartElement("attributesnamelist");
            foreach (MyAttribute attr in group.GetAttributes())
                writer.WriteElementString("item", attr.Name);

            writer.WriteEndElement();//attributesnamelist

            writer.WriteStartElement("attributes");

            foreach (MyAttribute attribute in group.GetAttributes())
            {
                writer.WriteStartElement("singleattribute");
                writer.WriteAttributeString("name", attribute.Name);
                writer.WriteElementString("draw", attribute.DrawAttribute ? "true" : "false");
                writer.WriteElementString("column", attribute.Column.ToString());
                // Written as "t" or "f", unlike draw, because MaskLoad compares fixedval with "t".
                writer.WriteElementString("fixedval", attribute.FixedValue ? "t" : "f");
                writer.WriteElementString("value", attribute.Value);
                writer.WriteElementString("prefix", attribute.Prefix);
                writer.WriteElementString("sufix", attribute.Sufix);
                // Written as an integer, which MaskLoad parses and ignores if it is invalid.
                writer.WriteElementString("decimals", attribute.DecimalPlaces.ToString());

                writer.WriteEndElement();//singleattribute
            }

            writer.WriteEndElement();//attributes
            writer.WriteEndElement();//group
        }
    }
}
