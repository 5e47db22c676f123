/*
 * Keeps the named column groups of one view, the default column order and fixed columns that new
 * groups start from, and which group is current. InitializeDefaulOrder must run before either
 * AddGroup overload. The name overload builds a group from DefaultColumnOrder, and the group
 * overload throws while that order is null. Both overloads reject a name that IsNameAvailable
 * reports as taken.
 */
namespace Inventory.Model.ColumnsGroups;

internal class ColumnGroupCollection
{
    public IEnumerable<ColumnGroup> Groups => ColumnGroups;

    /// <summary>
    /// Currently used group.
    /// </summary>
    public ColumnGroup CurrentGroup { get; private set; }

    public void SetCurrentGroup(string name)
    {
        // GetGroup returns null for an unknown name, so CurrentGroup becomes null in that case.
        CurrentGroup = GetGroup(name);
    }

    public IEnumerable<string> DefaultColumnOrder = null;
    public IEnumerable<string> FixedColumns = null;

    public void InitializeDefaulOrder(IEnumerable<string> columns, IEnumerable<string> fixedColumns)
    {
        // ToList takes a snapshot, so later changes to the caller's sequence do not alter the
        // default order; fixedColumns is stored as given.
        DefaultColumnOrder = columns.ToList();
        FixedColumns = fixedColumns;
    }

    public void AddGroup(string name)
    {
        if (!IsNameAvailable(name))
            throw new MyExceptions.DuplicateElementException($"Group with name {name} already exists!");

        var group = new ColumnGroup() { Name = name };
        group.Initialize(DefaultColumnOrder);
        if (FixedColumns?.Any() == true)
            group.SetFixedColumn(this.FixedColumns);
        ColumnGroups.Add(group);
    }

    public void AddGroup(ColumnGroup group)
    {
        if (this.DefaultColumnOrder == null)
            throw new MyExceptions.GeneralException("Default column order must be set before adding a group!");

        if (!IsNameAvailable(group.Name))
            throw new MyExceptions.DuplicateElementException($"Group with name {group.Name} already exists!");
        ColumnGroups.Add(group);
    }

    public void RemoveGroup(string name)
    {
        // A taken name means a group with it exists; an unknown name does nothing.
        if (!IsNameAvailable(name))
        {
            var group = ColumnGroups.FirstOrDefault(x => x.Name == name);
            if (group != null)
                ColumnGroups.Remove(group);
        }
    }

    public void RemoveGroup(ColumnGroup group)
    {
        ColumnGroups.Remove(group);
    }

    public ColumnGroup GetGroup(string groupName)
    {
        var g = ColumnGroups.FirstOrDefault(x => x.Name == groupName);
        return g;
    }

    private List<ColumnGroup> ColumnGroups { get; set; } = new List<ColumnGroup>();

    public bool IsNameAvailable(string name)
    {
        // String equality here is ordinal and case-sensitive, so "A" and "a" count as different
        // groups.
        return ColumnGroups.Where(x => x.Name == name).FirstOrDefault() == null;
    }

    public IEnumerable<string> GetGroupNames()
    {
        return ColumnGroups.Select(x => x.Name).ToList();
    }
}
