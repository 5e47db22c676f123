/*
 * Passes column groups between the model and the XML store. LoadFor fills a collection for a
 * section and subsection, Save writes the manager's groups, and each call logs the section.
 */
namespace Inventory.Model.ColumnsGroups;

class GroupsPersistence
{
    public static void LoadFor(ColumnGroupCollection collection, string section, string? subsection = null)
    {
        GroupsXML.Load(collection, section, subsection);
        MyLog.MyTraceSource.Information($"Loaded groups for section:\"{section}\\{subsection}\"");
    }

    public static void Save(ColumnGroupsManager mgr)
    {
        MyLog.MyTraceSource.Information($"Loaded groups for section:\"{mgr.SectionName}\\{mgr.SubSectionName}\"");
        GroupsXML.Save(mgr);
    }
}
