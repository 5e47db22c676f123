using CadPlugin.LinetypeToolbars.Data.TableDatas;
using CadPlugin.Properties;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.LinetypeToolbars.Persistence
{
    /// <summary>
    /// Static wrapper over the LinetypeToolbar settings. Every Save method writes one setting and
    /// persists the whole settings store at once.
    /// </summary>
    class DataPersistence
    {
        public static void SaveLinetypeData(IEnumerable<SingleLinetypeData> data)
        {
            // The sequence is copied with ToList before it is stored, so a lazy query is run once
            // here rather than each time the settings are serialized.
            LinetypeToolbar.Default.LinetypeDataCollection = data.ToList();
            LinetypeToolbar.Default.Save();
        }
        
        public static List<SingleLinetypeData> GetLinetypeData()
        {
            // Reading the property may throw if the stored value cannot be restored. Callers then
            // get null instead of an exception and must handle null.
            try
            {
                return LinetypeToolbar.Default.LinetypeDataCollection;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Dialog size and position are stored as separate settings, and each setter saves on its
        /// own. Restoring a whole bounds rectangle therefore takes four saves.
        /// </summary>
        public static void SaveSingleLinetypeDialogHeight(int height)
        {
            LinetypeToolbar.Default.SingleLinetypeDialogHeight = height;
            LinetypeToolbar.Default.Save();
        }

        public static int GetSingleLinetypeDialogHeight()
        {
            return LinetypeToolbar.Default.SingleLinetypeDialogHeight;
        }

        public static void SaveSingleLinetypeDialogWidth(int width)
        {
            LinetypeToolbar.Default.SingleLinetypeDialogWidth = width;
            LinetypeToolbar.Default.Save();
        }

        public static int GetSingleLinetypeDialogWidth()
        {
            return LinetypeToolbar.Default.SingleLinetypeDialogWidth;
        }

        public static void SaveSingleLinetypeDialogPositionX(int positionX)
        {
            LinetypeToolbar.Default.SingleLinetypeDialogPositionX = positionX;
            LinetypeToolbar.Default.Save();
        }

        public static int GetSingleLinetypeDialogPositionX()
        {
            return LinetypeToolbar.Default.SingleLinetypeDialogPositionX;
        }

        public static void SaveSingleLinetypeDialogPositionY(int positionY)
        {
            LinetypeToolbar.Default.SingleLinetypeDialogPositionY = positionY;
            LinetypeToolbar.Default.Save();
        }

        public static int GetSingleLinetypeDialogPositionY()
        {
            return LinetypeToolbar.Default.SingleLinetypeDialogPositionY;
        }

        public static void SaveButtonsPanelCollapsed(bool collapsed)
        {
            LinetypeToolbar.Default.ButtonsPanelCollapsed = collapsed;
            LinetypeToolbar.Default.Save();
        }

        public static bool LoadButtonsPanelCollapsed()
        {
            return LinetypeToolbar.Default.ButtonsPanelCollapsed;
        }

        public static void SaveCsvLocation(string dir)
        {
            LinetypeToolbar.Default.CsvSaveFolder = dir;
            LinetypeToolbar.Default.Save();
        }

        public static string LoadCsvLocation()
        {
            return LinetypeToolbar.Default.CsvSaveFolder;
        }

        /// <summary>
        /// This always returns a new list, which is empty when no history was ever saved, so
        /// callers never see null.
        /// </summary>
        public static List<string> GetPrefixHistory()
        {
            List<string> result = new List<string>();
            if (LinetypeToolbar.Default.UserPrefixHistory != null)
            {
                foreach (var item in LinetypeToolbar.Default.UserPrefixHistory)
                    result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Only the first 20 entries are kept, in the caller's order. The list should be ordered
        /// with the most relevant entry first before it is passed in.
        /// </summary>
        public static void SavePrefixHistory(IList<string> collection)
        {
            var storageCollection = new System.Collections.Specialized.StringCollection();
            var count = collection.Count;
            if (count > 20)
                count = 20;
            for (int i = 0; i < count; i++)
                storageCollection.Add(collection[i]);
            LinetypeToolbar.Default.UserPrefixHistory = storageCollection;
            LinetypeToolbar.Default.Save();
        }

        public static void SaveTableColumns(IEnumerable<Data.TableDatas.TableColumn> columns)
        {
            // Columns are stored through a serializable proxy, with the enum kept as an int.
            // Reordering or renumbering ColumnType values would change which column a saved entry
            // restores to.
            var proxyCol = columns.Select(x => new TableColumnsProxy() { Name = x.Name, Id = x.ColumnId, Type = (int)x.Column }).ToList();
            LinetypeToolbar.Default.SelectedColumn = proxyCol;
            LinetypeToolbar.Default.Save();
        }

        public static List<Data.TableDatas.TableColumn> LoadTableColumns()
        {
            // A missing setting gives an empty list, so a first run shows no selected columns
            // instead of failing.
            if (LinetypeToolbar.Default.SelectedColumn == null)
                return new List<TableColumn>();

            var val = LinetypeToolbar.Default.SelectedColumn.Select(x => new Data.TableDatas.TableColumn(x.Id, (ColumnType)x.Type, x.Name)).ToList();
            return val;
        }

        public static void SaveShowTableSumRow(bool sumRow)
        {
            LinetypeToolbar.Default.ShowTableSumRow = sumRow;
            LinetypeToolbar.Default.Save();
        }

        public static bool LoadShowTableSumRow()
        {           
            return LinetypeToolbar.Default.ShowTableSumRow;
        }
    }

    /// <summary>
    /// Plain settable properties are used so that the settings serializer can rebuild the proxy.
    /// </summary>
    [System.Serializable]
    public class TableColumnsProxy
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public int Type { get; set; }
    }
}
