namespace Inventory.Model.ColumnsGroups;

/// <summary>
/// A facade class.
/// Everything relevant to column groups on a view.
/// Load somewhere and bind to view.
/// </summary>
internal class ColumnGroupsManager
{
    /// <summary>
    /// Replaced by each Load; null until Load runs, so CurrentGroup and the name queries throw
    /// before it.
    /// </summary>
    public ColumnGroupCollection ColumnGroups; //the model - binds GUI and persistence

    public string? SubSectionName { get; set; } = null;

    public ColumnGroup CurrentGroup => ColumnGroups.CurrentGroup;

    /// <summary>
    /// Name of the Groups manager section (form). May be used to determine the section
    /// of GUI this tab controls.
    /// </summary>
    public string SectionName { get; set; }

    /// <summary>
    /// Only dynamic columns should be added as argument.
    /// Fixed columns are columns that wil be displayed always and 
    /// that means not subject to user changes and hide or other operations as persisting or loading from disk.
    /// They may be placed anywhere in the order just like any other column, and are displayed in it.
    /// </summary>
    /// <param name="section">Name of the section to load groups table for.</param>
    public void Load(IEnumerable<string> allColumns, IEnumerable<string> fixedColumns, string section, string? subsection = null)
    {
        SectionName = section;
        SubSectionName = subsection;

        ColumnGroups = new ColumnGroupCollection();
        ColumnGroups.InitializeDefaulOrder(allColumns, fixedColumns);

        // load column groups data from disk
        GroupsPersistence.LoadFor(ColumnGroups, section, subsection);

        // no group - create default
        if (!ColumnGroups.Groups.Any())
        {
            var group = new ColumnGroup();
            group.Initialize(allColumns);
            if (fixedColumns?.Any() == true)
                group.SetFixedColumn(fixedColumns);
            // The default group is named "[default]" through ColumnGroup's initializer.
            ColumnGroups.AddGroup(group);
        }

        // no current group display the first one
        if (CurrentGroup == null)
        {
            // Groups is not empty here because a default was added above.
            ColumnGroups.SetCurrentGroup(ColumnGroups.Groups.First().Name);
        }
    }

    /// <summary>
    /// Persist column group config.
    /// </summary>
    public void Save()
    {
        GroupsPersistence.Save(this);
    }

    /// <summary>
    /// These queries use the current group's order, which may differ from the default order.
    /// </summary>
    public IEnumerable<string> FixedColumnNames()
    {
        return CurrentGroup.Columns
            .Where(x => x.IsFixed)
            .Select(x => x.Name);
    }

    public IEnumerable<string> VisibleColumnNames()
    {
        return CurrentGroup.Columns
            .Where(x => x.Displayed)
            .Select(x => x.Name);
    }

    public IEnumerable<string> InvisibleColumnNames()
    {
        return CurrentGroup.Columns
            .Where(x => x.Displayed == false)
            .Select(x => x.Name);
    }

}
