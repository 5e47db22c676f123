/*
 * Stores the column groups of every view in one XML file, with one Section element per section and
 * subsection. Save reads the whole file, rebuilds only its own Section, and writes the file back.
 * Load finds the matching Section and rebuilds each Group into the collection, merging in the
 * program's current columns. Both methods log failures and do not pass them on.
 */
using System;
using System.Xml;

namespace Inventory.Model.ColumnsGroups;

class GroupsXML
{
    public static void Save(ColumnGroupsManager columnsManager)
    {
        try
        {
            // The file holds the sections of all views, so it is loaded first, and sections other
            // than this one are kept.
            string xmlPath = ProjectManager.FileInventaryColumnGroups;
            var doc = new XmlDocument();
            // With no resolver, external resources referenced by the file are not fetched while
            // loading.
            doc.XmlResolver = null;
            var fileExists = true;
            try
            {
                doc.Load(xmlPath);
            }
            catch (Exception) { fileExists = false; } //file not found, etc..

            // When loading fails, a fresh GroupCollection root is created, and doc.Save later
            // writes the file at xmlPath from it.
            if (!fileExists)
            {
                var rootCreate = doc.CreateElement("GroupCollection");
                doc.AppendChild(rootCreate);
            }
            //<Section Name="Stamm\Zustand\etc..">            
            var xmlSection = doc.CreateElement("Section");
            xmlSection.SetAttribute("Section", columnsManager.SectionName);
            if (!string.IsNullOrEmpty(columnsManager.SubSectionName))
                xmlSection.SetAttribute("Subsection", columnsManager.SubSectionName);

            //<Selected>Group1<Selected>
            var selectedGroupNode = doc.CreateElement("Selected");
            // Without a current group, Selected is written empty, and Load then falls back to the
            // first group.
            selectedGroupNode.InnerText = columnsManager.CurrentGroup?.Name ?? "";
            xmlSection.AppendChild(selectedGroupNode);

            //<Group Name="Group1">
            //    <Column Visible="true">Name</Column>
            //    <Column Visible="false" Fixed="1">ID</Column>
            foreach (var group in columnsManager.ColumnGroups.Groups)
            {
                var xmlGroup = CreateSingleGroupXml(group, doc);
                xmlSection.AppendChild(xmlGroup);
            }

            // Replacing the whole Section drops groups deleted in memory since the last save and
            // leaves other sections untouched.
            var existing = FindSection(doc.FirstChild, columnsManager.SectionName, columnsManager.SubSectionName);
            if (existing != null)
                doc.FirstChild.ReplaceChild(xmlSection, existing);
            else
                doc.FirstChild.AppendChild(xmlSection);

            doc.Save(xmlPath);

        }
        catch (Exception e)
        {
            MyLog.MyTraceSource.Error(
                            $"Unable to save groups to xml! {e}");
        }
    }

    private static XmlNode? FindSection(XmlNode root, string section, string? subsection)
    {
        // GetAttribute returns an empty string for an absent attribute. For example, section
        // "Stamm" with no subsection matches <Section Section="Stamm"> but not one that also has
        // Subsection="A".
        foreach (XmlNode node in root.SelectNodes("Section"))
        {
            if (node is not XmlElement element || element.GetAttribute("Section") != (section ?? ""))
                continue;
            // With no subsection requested, only a section with that name and no Subsection
            // attribute matches.
            if (element.GetAttribute("Subsection") == (subsection ?? ""))
                return node;
        }
        return null;
    }

    private static XmlElement CreateSingleGroupXml(ColumnGroup group, XmlDocument doc)
    {
        var xml = doc.CreateElement("Group");
        xml.SetAttribute("Name", group.Name);
        foreach (var col in group.Columns)
        {
            var c = doc.CreateElement("Column");
            // bool.ToString gives "True" or "False"; CreateSingleGroup lowercases the value before
            // comparing, so both read back.
            c.SetAttribute("Visible", col.Displayed.ToString());
            if (col.IsFixed)
                c.SetAttribute("Fixed", "");
            c.InnerText = col.Name;
            xml.AppendChild(c);
        }
        return xml;
    }

    public static void Load(ColumnGroupCollection collection, string section, string? subsection = null)
    {
        try
        {
            string xmlPath = ProjectManager.FileInventaryColumnGroups;

            var doc = new XmlDocument();
            doc.XmlResolver = null;
            var fileExists = true;
            try
            {
                doc.Load(xmlPath);
            }
            catch (Exception) { fileExists = false; } //file not found, etc..

            // With no file or no matching section, the collection is left empty, and
            // ColumnGroupsManager.Load then creates the default group.
            if (fileExists)
            {
                // Navigate to the requested section name
                var sectionNode = FindSection(doc.FirstChild, section, subsection);
                if (sectionNode != null)
                {
                    var allGroupsNode = sectionNode.SelectNodes("Group");
                    foreach (XmlNode groupNode in allGroupsNode)
                    {
                        var group = CreateSingleGroup(groupNode);
                        // Columns the program gained after the groups were saved are added at the
                        // end, displayed, and the program's fixed columns hold, as for a new group.
                        group.Initialize(collection.DefaultColumnOrder.Except(group.Columns.Select(x => x.Name)).ToList());
                        // When the program has fixed columns, they replace the Fixed flags read
                        // from the file; otherwise the saved flags remain.
                        if (collection.FixedColumns?.Any() == true)
                            group.SetFixedColumn(collection.FixedColumns);
                        // A group already loaded under the same name, such as a duplicate in the
                        // file, is replaced by the later one.
                        if (!collection.IsNameAvailable(group.Name))
                            collection.RemoveGroup(group.Name);
                        collection.AddGroup(group);
                    }

                    var currentGroupName = sectionNode.SelectSingleNode("Selected")?.InnerText;
                    // A selected name that matches no group falls back to the first group. With no
                    // groups in the section, First throws and the catch below logs it.
                    if (!string.IsNullOrEmpty(currentGroupName) && !collection.IsNameAvailable(currentGroupName))
                        collection.SetCurrentGroup(currentGroupName);
                    else
                        collection.SetCurrentGroup(collection.Groups.First().Name);
                }
            }
        }
        catch (Exception ex)
        {
            // Groups added before a failure stay in the collection.
            MyLog.MyTraceSource.Error(
                $"Unable to load column groups from XML! Using default columns. {ex}");
        }
    }

    private static ColumnGroup CreateSingleGroup(XmlNode group)
    {
        ColumnGroup g = new ColumnGroup();

        // GetNamedItem returns null for an absent attribute, so a Group without Name or a Column
        // without Visible throws here. Load's catch then receives the exception.
        g.Name = group.Attributes.GetNamedItem("Name").InnerText;

        var xmlColumns = group.SelectNodes("Column");                                

        var colNames = new List<string>();
        var visibleNames = new List<string>();
        var fixedNames = new List<string>();
        foreach (XmlNode column in xmlColumns)
        {
            colNames.Add(column.InnerText);

            // Lowercasing lets the "True" written by Save match.
            var visible = column.Attributes.GetNamedItem("Visible").InnerText.ToLower();
            if (visible == "true")
                visibleNames.Add(column.InnerText);

            var fixedAttr = column.Attributes.GetNamedItem("Fixed");
            if (fixedAttr != null)
                fixedNames.Add(column.InnerText);
        }

        // Column order comes from the file; columns added to the program later are not in the
        // saved group, Load adds them.
        g.Initialize(colNames);
        // Initialize marks every column as shown and unfixed; these two calls then set the flags
        // from the lists.
        g.SetVisibleColumn(visibleNames);
        g.SetFixedColumn(fixedNames);

        return g;
    }

}
