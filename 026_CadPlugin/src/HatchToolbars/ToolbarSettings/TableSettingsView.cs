using System.Linq;
using CadPlugin.HatchToolbars.Data;
using CadPlugin.HatchToolbars.Data.TableDatas;
using CadPlugin.HatchToolbars.Persistence;

namespace CadPlugin.HatchToolbars.ToolbarSettings
{
    /// <summary>The settings new area tables are made with: the saved columns (the area when none is saved) and the sum row.</summary>
    static class TableSettingsManager
    {
        public static TableSettings TableSettings
        {
            get
            {
                var settings = new TableSettings { ShowSumRow = DataPersistence.LoadShowTableSumRow() };
                var columns = DataPersistence.LoadTableColumns();
                if (columns.Count == 0)
                    columns.Add(new TableColumn(new ColumnIdGenerator().GetNextName(), ColumnType.Area, ColumnsForm.ColumnNames[ColumnType.Area]));
                foreach (var c in columns)
                    settings.Columns.Add(c);
                return settings;
            }
        }
    }

    static class TableSettingsView
    {
        /// <summary>Lets the user choose the columns and the sum row of new tables and saves them.</summary>
        public static void ShowTable()
        {
            var current = TableSettingsManager.TableSettings;
            if (!ColumnsForm.Show(current.Columns.Select(x => x.Column), current.ShowSumRow, out var chosen, out var sumRow))
                return;
            var ids = new ColumnIdGenerator();
            DataPersistence.SaveTableColumns(chosen.Select(x => new TableColumn(ids.GetNextName(), x, ColumnsForm.ColumnNames[x])));
            DataPersistence.SaveShowTableSumRow(sumRow);
        }
    }
}
