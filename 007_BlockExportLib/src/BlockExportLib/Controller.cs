/*
 * Provides the single public entry point that forwards column setup, row data, formatting settings
 * and export requests to the shared DataHolder and Exporter instances. The instance is created
 * lazily through GetController. Initialize must be called before any other method, since that is
 * where the DataHolder reference is assigned. Rows are added as object lists, columns are then
 * reordered or excluded, and the formatted lines are either previewed, returned or written to a
 * user-chosen file.
 */
namespace BlockExportLib
{
    public class Controller
    {
        private static Controller _singleton;

        internal virtual short DecimalPlaces { set; get; }
        private static Controller _Controller
        {
            get;
            set;
        }

        internal virtual Exporter _Exporter
        {
            set; get;
        }

        internal virtual DataHolder _DataHolder
        {
            set; get;
        }

        /// <summary>
        /// Resets the shared DataHolder. Earlier rows are dropped, and every column is exported in
        /// the order given here.
        /// </summary>
        public virtual void Initialize(List<string> columns)
        {
            _DataHolder = DataHolder.GetDataHolder;
            _DataHolder.Initialize(columns);
        }

        private Controller()
        {

        }


        public static Controller GetController
        {

            get
            {

                if (_singleton == null)
                    _singleton = new Controller();
                return _singleton;
            }

        }

        public virtual void AddNewDataRow(List<Object> elements)
        {
            _DataHolder.AddRow(elements);
        }


        public void SetColumnsAndExportValues(string[] names, bool[] values)
        {
            _DataHolder.SetColumnsIndexes(names, values);
        }



        public virtual List<string> GetColumnNames()
        {
            return _DataHolder.GetColumnNames();
        }


        public virtual ValuePair<string, string>[] GetOneRowDisplayData()
        {
            return _DataHolder.GetOneBlockForDisplay();

        }

        public virtual void SetNumberOfDecimalPlaces(int value)
        {
            _DataHolder.decimaPlaces = (short)value;
        }


        public virtual void SetSeparator(string value)
        {
            // A null separator falls back to a single space.
            value = value ?? " ";
            ColumnSeparator s = new ColumnSeparator(value);
            _DataHolder.Separator = s;
        }

        public string GetOneRowExportPreview()
        {
            // Takes the first formatted line, so First throws when there are no rows or no
            // exported column.
            string str = _DataHolder.GetDataForExport(1).First();
            return str;
        }

        public ColumnSeparator GetSeparator() => _DataHolder.Separator;
        public virtual void SaveFile()
        {
            List<string> s = _DataHolder.GetDataForExport();
            Exporter.GetExporter.SaveData(s);
        }

        public List<string> GetDataForSave() 
        {
            return _DataHolder.GetDataForExport();
        }
    }
}
