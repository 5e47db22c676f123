/*
 * Reads and writes the hatch toolbar's stored settings through HatchToolbar.Default: the hatch
 * list, the single-hatch dialog's size and position, the buttons panel state, the CSV folder, the
 * prefix history, the chosen table columns and the sum-row flag. Each Save method sets one
 * property and calls Save at once, so each setter persists its value on its own. The Get and Load
 * methods read the property as it stands. Table columns pass through TableColumnsProxy, which
 * keeps the column type as an int, and come back as new TableColumn objects.
 */
using CadPlugin.HatchToolbars.Data.TableDatas;
using CadPlugin.Properties;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.HatchToolbars.Persistence
{
    class DataPersistence
    {
        public static void SaveHatchData(IEnumerable<SingleHatchData> data)
        {
            // ToList copies the sequence into a new list before it is stored, so a lazy query is
            // evaluated here, once.
            HatchToolbar.Default.HatchDataCollection = data.ToList();
            HatchToolbar.Default.Save();
        }
        
        public static List<SingleHatchData> GetHatchData()
        {
            // Any exception while reading the stored list is swallowed and reported as null, so
            // callers must be ready for a null result.
            try
            {
                return HatchToolbar.Default.HatchDataCollection;
            }
            catch
            {
                return null;
            }
        }

        public static void SaveSingleHatchDialogHeight(int height)
        {
            HatchToolbar.Default.SingleHatchDialogHeight = height;
            HatchToolbar.Default.Save();
        }

        public static int GetSingleHatchDialogHeight()
        {
            return HatchToolbar.Default.SingleHatchDialogHeight;
        }

        public static void SaveSingleHatchDialogWidth(int width)
        {
            HatchToolbar.Default.SingleHatchDialogWidth = width;
            HatchToolbar.Default.Save();
        }

        public static int GetSingleHatchDialogWidth()
        {
            return HatchToolbar.Default.SingleHatchDialogWidth;
        }

        public static void SaveSingleHatchDialogPositionX(int positionX)
        {
            HatchToolbar.Default.SingleHatchDialogPositionX = positionX;
            HatchToolbar.Default.Save();
        }

        public static int GetSingleHatchDialogPositionX()
        {
            return HatchToolbar.Default.SingleHatchDialogPositionX;
        }

        public static void SaveSingleHatchDialogPositionY(int positionY)
        {
            HatchToolbar.Default.SingleHatchDialogPositionY = positionY;
            HatchToolbar.Default.Save();
        }

        public static int GetSingleHatchDialogPositionY()
        {
            return HatchToolbar.Default.SingleHatchDialogPositionY;
        }

        public static void SaveButtonsPanelCollapsed(bool collapsed)
        {
            HatchToolbar.Default.ButtonsPanelCollapsed = collapsed;
            HatchToolbar.Default.Save();
        }

        public static bool LoadButtonsPanelCollapsed()
        {
            return HatchToolbar.Default.ButtonsPanelCollapsed;
        }

        public static void SaveCsvLocation(string dir)
        {
            HatchToolbar.Default.CsvSaveFolder = dir;
            HatchToolbar.Default.Save();
        }

        public static string LoadCsvLocation()
        {
            return HatchToolbar.Default.CsvSaveFolder;
        }

        public static List<string> GetPrefixHistory()
        {
            // Copies the stored StringCollection into a new list; with no stored history the
            // result is an empty list, never null.
            List<string> result = new List<string>();
            if (HatchToolbar.Default.UserPrefixHistory != null)
            {
                foreach (var item in HatchToolbar.Default.UserPrefixHistory)
                    result.Add(item);
            }
            return result;
        }

        public static void SavePrefixHistory(IList<string> collection)
        {
            // At most the first 20 entries are kept: with 25 prefixes, indexes 0 to 19 are stored
            // and the last five are dropped, so the caller's order decides which entries survive.
            var storageCollection = new System.Collections.Specialized.StringCollection();
            var count = collection.Count;
            if (count > 20)
                count = 20;
            for (int i = 0; i < count; i++)
                storageCollection.Add(collection[i]);
            HatchToolbar.Default.UserPrefixHistory = storageCollection;
            HatchToolbar.Default.Save();
        }

        public static void SaveTableColumns(IEnumerable<Data.TableDatas.TableColumn> columns)
        {
            // The ColumnType enum is saved as its int value and cast back in LoadTableColumns, so
            // renumbering ColumnType members would change what stored columns load as.
            var proxyCol = columns.Select(x => new TableColumnsProxy() { Name = x.Name, Id = x.ColumnId, Type = (int)x.Column }).ToList();
            HatchToolbar.Default.SelectedColumn = proxyCol;
            HatchToolbar.Default.Save();
        }

        public static List<Data.TableDatas.TableColumn> LoadTableColumns()
        {
            // When nothing is stored the result is an empty list, not null.
            if (HatchToolbar.Default.SelectedColumn == null)
                return new List<TableColumn>();

            var val = HatchToolbar.Default.SelectedColumn.Select(x => new Data.TableDatas.TableColumn(x.Id, (ColumnType)x.Type, x.Name)).ToList();
            return val;
        }

        public static void SaveShowTableSumRow(bool sumRow)
        {
            HatchToolbar.Default.ShowTableSumRow = sumRow;
            HatchToolbar.Default.Save();
        }

        public static bool LoadShowTableSumRow()
        {           
            return HatchToolbar.Default.ShowTableSumRow;
        }
    }

    /// <summary>
    /// Serializable record of one table column for the settings store; Id and Name copy the
    /// column's ColumnId and Name, and Type holds the ColumnType as an int.
    /// </summary>
    [System.Serializable]
    public class TableColumnsProxy
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public int Type { get; set; }
    }
}
