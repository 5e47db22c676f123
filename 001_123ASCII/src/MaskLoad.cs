/*
 * Reads a mask XML file into a new MaskController, in the layout MaskSave writes. It reads the
 * three coordinate columns and the block path, then the import type. For block masks it reads
 * either one group from "single" or a grouping column and group list from "grouped". Line
 * connection settings are read only when a "lineconnection" element exists. XmlException,
 * ArgumentException and FileNotFoundException are rethrown as XmlException with the same message.
 * Other exceptions, such as a NullReferenceException from a missing required element or a
 * FormatException from a bad number, are rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace _123ASCII
{
    //class that handles loading of MASK files.
    public class MaskLoad
    {
        //loads the mask file from filepath, returns data in mask.
        public static MaskController LoadMask(string file)
        {
            // Thrown before the try block, so this exception is not converted to an XmlException.
            if (string.IsNullOrEmpty(file)) throw new ArgumentNullException("Invalid file name!");
            try
            {
                //new mask.
                MaskController mask = new MaskController();

                //load the mask file.
                string innerText = "";
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(file);
                XmlElement root = doc.DocumentElement;
                if (root == null || root.Name != "mask") throw new XmlException("Root element <mask> not found!");
                XmlElement rootChildElement = root;

                //xcoord
                rootChildElement = root["xcoordinatecolumn"];
                innerText = rootChildElement.InnerText;
                // int.Parse uses the current culture, which Program.Main sets to the invariant
                // culture.
                mask.XCoordinate = int.Parse(innerText);
                // Only the first character is tested, so "true" or "t" sets the flag and "false"
                // clears it. A missing attribute gives an empty string and leaves the value
                // MaskController started with.
                string isZero = rootChildElement.GetAttribute("is0");
                if (isZero.Length > 0)
                    mask.XIs0 = isZero[0] == 't';

                //ycoord
                rootChildElement = root["ycoordinatecolumn"];
                innerText = rootChildElement.InnerText;
                mask.YCoordinate = int.Parse(innerText);
                isZero = rootChildElement.GetAttribute("is0");
                if (isZero.Length > 0)
                    mask.YIs0 = isZero[0] == 't';

                //zcoord
                rootChildElement = root["zcoordinatecolumn"];
                innerText = rootChildElement.InnerText;
                mask.ZCoordinate = int.Parse(innerText);
                isZero = rootChildElement.GetAttribute("is0");
                if (isZero.Length > 0)
                    mask.ZIs0 = isZero[0] == 't';



                //block path
                rootChildElement = root["blockpath"];
                mask.BlockPath = rootChildElement.InnerText;

                //import type
                rootChildElement = root["importtype"];
                innerText = rootChildElement.InnerText;
                // Any value other than "point" counts as a block mask; MaskSave writes "grouptype"
                // for blocks.
                if (innerText == "point")
                {
                    mask.Type = MaskType.POINT;
                }
                else
                {
                    mask.Type = MaskType.BLOCK;

                    //group type
                    rootChildElement = root["grouptype"];
                    innerText = rootChildElement.InnerText;
                    // Only the exact strings "single" and "grouped" are accepted; any other value
                    // aborts the load.
                    if (innerText == "single")
                    {
                        //single.
                        mask.GroupBlock = BlockGoup.SINGLE;
                        mask.SetSingleGroup(ReadGroup(root["single"]["group"]));
                    }
                    else if (innerText == "grouped")
                    {
                        //multiple.
                        mask.GroupBlock = BlockGoup.MULTIPLE;

                        // The "grouplist" element that MaskSave also writes here is not read;
                        // group names come from each group's name attribute.
                        XmlElement subroot = root["grouped"];

                        //grouping column
                        mask.SelectedGroupingColumn = int.Parse(subroot["groupingcolumn"].InnerText);

                        //read all groups
                        List<Group> list = new List<Group>();
                        var groupsNode = subroot["groups"];
                        foreach (XmlElement groupElement in groupsNode.ChildNodes)
                        {
                            // Any other child element under "groups" aborts the whole load, unlike
                            // "linegroups" below, where unknown children are skipped.
                            if (groupElement.Name != "group") throw new XmlException("Non Group element found at Grouped!");
                            list.Add(ReadGroup(groupElement));
                        }

                        mask.Groups = list;

                    }
                    else throw new XmlException("Error with grouping!");
                }

                //line
                var lineConnectionElement = root["lineconnection"];
                // When this element is absent, LineConnectionSettings keeps the values
                // MaskController gave it.
                if (lineConnectionElement != null)
                {
                    mask.LineConnectionSettings.PointNameColumnIndex = int.Parse(lineConnectionElement["pointnamecolumn"].InnerText);
                    mask.LineConnectionSettings.ConnectionPointColumnIndex = int.Parse(lineConnectionElement["connectionpointcolumn"].InnerText);
                    mask.LineConnectionSettings.Linetype = lineConnectionElement["linetype"].InnerText;
                    LineConnectionObject lineObject = LineConnectionObject.LINE;
                    // Only the first letter is matched: "line" gives 'l', "2dpolyline" gives '2'
                    // and "3dpolyline" gives '3'. Any other first character keeps LINE.
                    switch (lineConnectionElement["lineobject"].InnerText[0])
                    {
                        case 'l':
                            lineObject = LineConnectionObject.LINE;
                            break;
                        case '2':
                            lineObject = LineConnectionObject.POLYLINE_2D;
                            break;
                        case '3':
                            lineObject = LineConnectionObject.POLYLINE_3D;
                            break;
                    }
                    mask.LineConnectionSettings.ConnectionObject = lineObject;
                    mask.LineConnectionSettings.Layer = lineConnectionElement["layer"].InnerText;

                    //line groups
                    var linegroupsElement = root["linegroups"];
                    // "linegroups" is looked up under the root, as a sibling of "lineconnection",
                    // and only when "lineconnection" exists.
                    if (linegroupsElement != null)
                    {
                        // Cleared first so the groups in the file replace any preset entries
                        // instead of adding to them.
                        mask.LineConnectionSettings.GroupsLayers.Clear();
                        // MaskSave writes linegroups only for masks that draw lines on the groups' layers.
                        mask.LineConnectionSettings.DrawOnSingleLayer = false;

                        foreach (XmlElement linegroupSubnode in linegroupsElement.ChildNodes)
                        {
                            // Unknown children are skipped rather than treated as errors.
                            if (linegroupSubnode.Name != "singlegroup")
                                continue;

                            string blockName = linegroupSubnode["name"].InnerText;
                            string layerName = linegroupSubnode["layer"].InnerText;

                            mask.LineConnectionSettings.GroupsLayers.Add(blockName, layerName);
                        }
                    }
                }



                return mask;
            }
            catch (Exception ex)
            {
                // FileNotFoundException is listed separately because it does not derive from
                // ArgumentException.
                if (ex is XmlException || ex is ArgumentException || ex is System.IO.FileNotFoundException)
                    throw new XmlException(ex.Message);
                else
                    throw;
            }
        }

        //reads a group item
        private static Group ReadGroup(XmlElement groupElement)
        {
            //new group with group name.
            Group newGroup = new Group(groupElement.GetAttribute("name"));

            //block name
            newGroup.BlockName = groupElement["blockname"].InnerText;

            //layer name
            newGroup.Layer = groupElement["layer"].InnerText;

            //attribute name list # and list of attributes
            XmlElement subroot = groupElement["attributesnamelist"];
            // The name list is used only for its count, as the list capacity; the attributes
            // themselves come from "attributes".
            int numOfAttr = subroot.ChildNodes.Count;
            subroot = groupElement["attributes"];
            List<MyAttribute> attributes = new List<MyAttribute>(numOfAttr);
            foreach (XmlElement attributeSubelement in subroot.ChildNodes)
            {
                if (attributeSubelement.Name != "singleattribute") throw new XmlException("Element under Attributes is not Singleattribute!");
                MyAttribute newAttribute = new MyAttribute(attributeSubelement.GetAttribute("name"));
                // The two flags use different spellings, matching MaskSave: draw is compared with
                // "true" and fixedval with "t".
                newAttribute.DrawAttribute = attributeSubelement["draw"].InnerText == "true";
                newAttribute.Column = int.Parse(attributeSubelement["column"].InnerText);
                newAttribute.FixedValue = attributeSubelement["fixedval"].InnerText == "t";
                newAttribute.Value = attributeSubelement["value"].InnerText;
                newAttribute.Prefix = attributeSubelement["prefix"].InnerText;
                newAttribute.Sufix = attributeSubelement["sufix"].InnerText;

                try
                {
                    // "decimals" is optional. A missing element or a non-integer text is ignored,
                    // and DecimalPlaces keeps its initial value.
                    newAttribute.DecimalPlaces = int.Parse(attributeSubelement["decimals"].InnerText);
                }
                catch (Exception)
                { }


                attributes.Add(newAttribute);
            }
            newGroup.SetAttributes(attributes);

            return newGroup;
        }

    }
}
