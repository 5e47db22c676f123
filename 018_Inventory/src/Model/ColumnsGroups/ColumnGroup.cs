using Inventory;

namespace Inventory.Model.ColumnsGroups;

internal class ColumnGroup
{
    /// <summary>
    /// Name of the grouping.
    /// Try not using symbols that are not allowed in file name, as group names are persisted.
    /// </summary>
    public string Name { get; set; } = "[default]";

    public IEnumerable<Column> Columns => columns;

    /// <summary>
    /// Initial configuration.
    /// All columns displayed.
    /// All columns left unfixed.
    /// Columns are reordered to match columnNames.
    /// </summary>
    /// <param name="columnNames">Column order.</param>
    public void Initialize(IEnumerable<string> columnNames)
    {
        // Appends without clearing, so calling it twice duplicates every column.
        foreach (var name in columnNames)
            columns.Add(new Column() { Name = name, Displayed = true, IsFixed = false });
    }

    /// <summary>
    /// Only columns with names in collecion will be displayed.
    /// </summary>
    public void SetVisibleColumn(IEnumerable<string> columnNames)
    {
        var names = new HashSet<string>(columnNames);
        foreach (var col in columns)
        {
            // Every column not named is hidden; an empty list hides all columns.
            col.Displayed = names.Contains(col.Name);
        }

    }


    /// <summary>
    /// Like SetVisibleColumn: names not listed lose their fixed flag.
    /// </summary>
    public void SetFixedColumn(IEnumerable<string> columnNames) {
        var names = new HashSet<string>(columnNames);
        foreach (var col in columns)
        {
            col.IsFixed = names.Contains(col.Name);
        }
    }

    /// <summary>
    /// Order columns as specified in the list.
    /// </summary>
    public void ReorderColumns(IEnumerable<string> newColumnOrder)
    {
        int count = columns.Count;
        var targetOrder = new HashSet<string>(newColumnOrder);

        var missingColumns = new List<Column>();
        foreach (var c in columns)
            if (!targetOrder.Contains(c.Name)) missingColumns.Add(c);

        // ToDictionary throws on duplicate names already in the group.
        var dict = columns.ToDictionary(x => x.Name, x => x);
        columns.Clear();
        // A name not in the group throws KeyNotFoundException; a repeated name adds the column
        // twice and trips the count check below.
        foreach (var name in newColumnOrder)
            columns.Add(dict[name]);

        // add missing left-over columns at the end
        if (missingColumns.Count > 0)
            columns.AddRange(missingColumns);

        // columns lost or got duplicated, internal error
        if (columns.Count != count)
        {
            MyLog.MyTraceSource.Warning("Number of columns is corrupted. All columns: " + string.Join(", ", columns.Select(x => x.Name)));
            throw new MyExceptions.DuplicateElementException("Number of columns in a group is corrupted.");
        }
        targetOrder.Clear();
        dict.Clear();
    }

    List<Column> columns = new List<Column>();
}
