/*
 * Stores rows of cells under named columns and turns them into fixed-width text lines or a display
 * preview. DataHolder is a lazily created singleton whose Initialize must run first. The row,
 * reorder and output methods check this and throw ObjectNotInitializedException otherwise. Each
 * column carries a position value, either its export slot or -1 to leave it out, and both
 * GetDataForExport and GetOneBlockForDisplay use it to order and filter cells. Export makes two
 * passes over the rows: first it measures the widest value per column, then it formats each cell
 * to that width and joins the cells with the separator.
 */
using System.Text;

namespace BlockExportLib
{

    /// <summary>
    /// Mutable key/value holder. Its constructor is internal, so code outside the library only
    /// receives instances created here.
    /// </summary>
    public class ValuePair<T, P>
    {
        public T Key { get; set; }
        public P Value { get; set; }


        internal ValuePair(T key, P value)
        {
            this.Key = key;
            this.Value = value;
        }

    }


    internal class DataHolder
    {
        /// <summary>
        /// Digits after the decimal point for double cells. Initialize sets it to 2, and it also
        /// adds to the measured width of double columns.
        /// </summary>
        internal short decimaPlaces;
        private bool _initialized;

        private ColumnSeparator _separator;
        internal ColumnSeparator Separator
        {
            get { return _separator; }
            // Assigning null keeps the current separator.
            set { _separator = value ?? _separator; }
        }

        /// <summary>
        /// Value is the column's output position, or -1 when the column is excluded. The array
        /// index is the column's cell index in the stored rows.
        /// </summary>
        private ValuePair<string, int>[] _FieldNamesAndExportValue; // new order of cells/ information what are export candidates  
    
        private List<Block> _blocks;

        private static DataHolder _myDataHolder;
        public static DataHolder GetDataHolder
        {
            get
            {
                if (_myDataHolder == null)
                    _myDataHolder = new DataHolder();
                return _myDataHolder;
            }

        }

        private DataHolder()
        {
            _initialized = false;
        }

        /// <summary>
        /// Sets _initialized before SetColumnNames, which would otherwise throw from its own check.
        /// Calling it again discards all stored rows and resets the decimal places and separator.
        /// </summary>
        public void Initialize(List<string> columnNames)
        {

            _initialized = true;
            SetColumnNames(columnNames);
            decimaPlaces = 2;
            _blocks = new List<Block>();
            _separator = new ColumnSeparator(",");
        }

        public List<string> GetColumnNames()
        {
            List<string> l = new List<string>(_FieldNamesAndExportValue.Length);
            foreach(var e in _FieldNamesAndExportValue)
                l.Add(e.Key);
            return l;
        }

        private void CheckInitialized()
        {
            if (!_initialized)
                throw new ObjectNotInitializedException();
        }

        private void SetColumnNames(List<string> names)
        {
            CheckInitialized();
            _FieldNamesAndExportValue = new ValuePair<string, int>[names.Count];
            int i = 0;
            foreach (string n in names)
            {
                // Each column starts with its own index as its position, so by default every
                // column is exported in the original order.
                _FieldNamesAndExportValue[i] = new ValuePair<string, int>(n, i);
                i++;
            }
        }

        /// <summary>
        /// For each given name, finds the matching column and sets its position to the name's index
        /// in columnNames when its mask entry is true, or to -1 otherwise. Unknown names are
        /// skipped, and unlisted columns keep their previous position. exportMask needs at least as
        /// many entries as columnNames. Example: columns A,B,C with names C,A,B and mask
        /// true,false,true give C=0, A=-1, B=2.
        /// </summary>
        public virtual void SetColumnsIndexes(String[] columnNames, bool[] exportMask)
        {

            CheckInitialized(); 

            for (int i = 0; i < columnNames.Length; i++)
            {
                foreach (ValuePair<string, int> v in _FieldNamesAndExportValue)
                {
                    if (v.Key == columnNames[i])
                    {
                        if (exportMask[i])
                            v.Value = i;
                        else
                            v.Value = -1;
                        // A name only updates the first column with that key.
                        break;
                    }
                }
            }
        }

        public virtual void AddRow(List<Object> elements)
        {


            CheckInitialized();
            
            Block b = new Block();
            // ToArray copies the list, so later changes to the caller's list do not alter the
            // stored row.
            b.Cells = elements.ToArray();
            _blocks.Add(b);

        }

        /// <summary>
        /// numberOfRows limits only the rows scanned for widths. The formatting loop below runs
        /// over every stored row, and the preview takes just the first line.
        /// </summary>
        public virtual List<String> GetDataForExport(int ? numberOfRows = null)
        {
            CheckInitialized();
 
            int width = _FieldNamesAndExportValue.Length;
            int[] maxWdith = new int[width];
            Array.Clear(maxWdith,0,width);
            int cnt = 0;
            foreach (Block b in _blocks)
            {
                if(numberOfRows.HasValue)
                {
                    if (cnt >= (int)numberOfRows)
                        break;
                }
                cnt++;
                for (int i = 0; i < b.Cells.Length; i++)
                {
 
                    // Excluded columns are neither measured nor type-checked.
                    if (_FieldNamesAndExportValue[i].Value < 0)
                    {
                        continue;
                    }
                    else if (b[i] is Int32)
                    {
                        int val = (int)b[i];
                        int lenght = val.ToString().Length;
                        if (maxWdith[i] < lenght)
                            maxWdith[i] = lenght;
                    }
                    else if (b[i] is Double)
                    {
                        double val = (double)b[i];
                        // The width counts integer digits, the point and the decimals. For
                        // example, 12.345 with 2 decimals gives 2 + 1 + 2 = 5, matching "12.35".
                        int lenght = ((int)val).ToString().Length + 1 + decimaPlaces;
                        if (maxWdith[i] < lenght)
                            maxWdith[i] = lenght;
                    }
                    else if (b[i] is string)
                    {
                        string val = (string)b[i];
                        int lenght = val.Length;
                        if (maxWdith[i] < lenght)
                            maxWdith[i] = lenght;
                    }
                    else throw new ObjectTypeNotSupportedException();

                }
            }

            ColumnWidthFormatter[] cwf = new ColumnWidthFormatter[width];

            // Formatters exist only for exported columns and are right-aligned. Excluded slots
            // stay null but are never read, because indexLoop leaves them out.
            for (int i = 0; i < width; i++)
                if(_FieldNamesAndExportValue[i].Value >=0)
                    cwf[i] = new ColumnWidthFormatter((short)maxWdith[i],decimaPlaces, Aligment.RIGHT);
            
            List<string> ls = new List<string>();

            StringBuilder sb = null;

            string columnSeprator = _separator.GetSeparator();
            
            // now let's get order of cell values from _FieldNamesAndExportValue
            List<int> indexLoop = new List<int>();
            // Builds indexLoop as the cell indexes in output order by scanning positions 0 to
            // width-1. With the earlier example it yields C then B, and position 1 is skipped
            // because no column holds it.
            for(int i = 0; i < width; i++)
            {
                for (int j = 0; j < width; j++)
                    if(_FieldNamesAndExportValue[j].Value == i )
                    {
                        indexLoop.Add(j);
                        break;
                    }
            }

            foreach (Block b in _blocks)
            {
                // With no exported columns the result is an empty list.
                if (indexLoop.Count == 0)
                    return new List<string>();

                sb = new StringBuilder();
                foreach (var i in indexLoop)
                {
                    string valToExport = String.Empty;
                    if (b[i] is Int32)
                    {
                        int val = (int)b[i];
                        valToExport = cwf[i].FormatInt(val);
                    }
                    else if (b[i] is Double)
                    {
                        double val = (double)b[i];
                        valToExport = cwf[i].FormatReal(val);
                    }
                    else if (b[i] is string)
                    {
                        valToExport = cwf[i].FormatString((string)b[i]);
                    }
                   
                    // The separator goes between cells but not after the cell in the last output
                    // slot.
                    sb.Append(valToExport + (indexLoop.Last() == i ? "" : columnSeprator));
                }

                ls.Add(sb.ToString());
            }
            return ls;
        }

        /// <summary>
        /// Pairs each column name with the first row's value as text, using invariant culture for
        /// doubles. It then orders the pairs by export position and drops excluded columns. With no
        /// rows the result is an empty array.
        /// </summary>
        public virtual ValuePair<string, string>[] GetOneBlockForDisplay()
        {
            CheckInitialized();

            //set data
            ValuePair<string, string>[] data = new ValuePair<string, string>[_FieldNamesAndExportValue.Length];
            Block ? block = null;
            if (_blocks.Count > 0)
            {
                block = _blocks[0];
                for (int i = 0; i < _FieldNamesAndExportValue.Length; i++)
                {
                    string blockVal = block.HasValue ? block.Value[i] is double ? ((double)block.Value[i]).ToString(System.Globalization.CultureInfo.InvariantCulture) : block.Value[i].ToString() : "";
                    data[i] = new ValuePair<string, string>(_FieldNamesAndExportValue[i].Key, blockVal);
                }
            }

            // sort it according to the columns order and remove those that should not be exported 
            ValuePair<string, string>[] sortedData = new ValuePair<string, string>[_FieldNamesAndExportValue.Length];
            // Counts exported columns that hold data, i.e. those with a non-negative position.
            int noNonPositive = 0;
            for (int i = 0; i < _FieldNamesAndExportValue.Length; i++)
                if (_FieldNamesAndExportValue[i].Value >= 0)
                {
                    // Placing each pair by its position leaves null gaps for positions no column
                    // holds, and the next loop compacts them.
                    sortedData[_FieldNamesAndExportValue[i].Value] = data[i];
                    if (data[i] != null)
                        noNonPositive++;
                }

            //let's create the result of uniform length (without any null values(those are from the columns that should not be exported)
            data = new ValuePair<string, string>[noNonPositive];
            int noMoved = 0;
            for (int i = 0; i < _FieldNamesAndExportValue.Length; i++)
            {
                if (sortedData[i] != null)
                {
                    data[noMoved] = sortedData[i];
                    noMoved++;
                    // Stops early once every counted pair has been copied.
                    if (noMoved == noNonPositive)
                        break;
                }
            }

            return data;
        }
    }


    public class ValueOutOfRangeException : Exception
    {
        private static string _message = "Value is out of range!";
        public ValueOutOfRangeException() : base(_message) { }

        public ValueOutOfRangeException(string message) : base(message) { }
    }

    public class ObjectNotInitializedException : Exception
    {
        public ObjectNotInitializedException() : base("Object is not initialized!") { }
    }

    public class ObjectTypeNotSupportedException : Exception
    {
        public ObjectTypeNotSupportedException() : base("Object type is not supported!") { }
    }

    public class NoDataException : Exception
    {
        public NoDataException() : base("Object type is not supported!") { }
    }
}
