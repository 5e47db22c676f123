/*
 * Holds the loaded text file and the table built from it, and applies the edits the dialogs
 * request to that table. LoadNewSourceFile comes first. FormatSourceFile then has the formatter
 * fill Table and sets the formatted flag, and row numbering and the first-valid-row lookup throw
 * until that flag is set. The formatter's comment mask is indexed in step with Table, so it needs
 * an entry per table row. The numbering, decimal-point and grouping methods skip rows flagged as
 * comments.
 */
using GlobalConfig;
using Newtonsoft.Json;
using _123ASCII.ASCII;
using System.IO.Ports;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ListView;
using Newtonsoft.Json.Linq;
using Path = System.IO.Path;
using System.Text;
using System.Windows.Documents;
using System.Windows;

namespace _123ASCII
{
    public class _123ASCIIController
    {
        /// <summary>
        /// Invoked after each formatting pass once Table is filled; the null check allows no
        /// subscriber.
        /// </summary>
        public EmtpyDelegate FormattingFinishedEvent;

        /// <summary>
        /// GetTable hands out this same list, so edits made here are what the dialogs see.
        /// </summary>
        List<List<string>> Table; //All the rows of numbers (not comments) as list of string lists


        public LineConnectionData LineData { get; private set; }
        private static char _unusedCharacter = ' ';


        CoordinateFileLoad loadedFile;
        LinesFormatter linesFormatter;

        bool fileLoaded = false;
        bool fileFormatted = false;

        public _123ASCIIController()
        {
            LineData = new LineConnectionData();
            loadedFile = new CoordinateFileLoad();
            linesFormatter = new LinesFormatter();
        }

        public bool FileLoaded
        {
            get { return fileLoaded; }
            private set { fileLoaded = value; }
        }

        public bool FileFormatted
        {
            get { return fileFormatted; }
            private set { fileFormatted = value; }
        }

        string[] LoadedRows
        {
            get { return loadedFile.AllLines; }
        }

        public virtual List<List<string>> GetTable()
        {
            return Table;
        }

        public virtual List<bool> GetCommentMask()
        {
            return linesFormatter.CommentsRowFlags;
        }

        public void SetLineData(LineConnectionData data)
        {
            LineData = data;
        }

        public int TotalNumberOfRows
        {
            get { return loadedFile.TotalLines; }
        }

        public int TotalNumberOfComments
        {
            get { return linesFormatter.NumberOfCommentLines; }
        }

        public int TotalNumberOfBlankRows
        {
            get { return linesFormatter.NumberOfBlankRows; }
        }

        public int MaxNumberOfColumns
        {
            get { return linesFormatter.MaximumColumnsInRow; }
        }

        public string LoadNewSourceFile(string fileName = null)
        {
            // Cleared first, so a failed load leaves FileLoaded false and returns an empty string.
            fileLoaded = false;
            if (!loadedFile.LoadFile(fileName))
                return "";

            StringBuilder sb = new StringBuilder();
            foreach (string row in LoadedRows)
                sb.AppendLine(row);

            fileLoaded = true;
            return sb.ToString();
        }

        public string FindFirstValidRow(string commentPattern)
        {
            return linesFormatter.FindFirstValidRow(commentPattern, LoadedRows);
        }

        public List<string> FindFirstValidRow()
        {
            if (!fileFormatted)
                throw (new Exception("Unable to add rows to unformatted data."));

            return linesFormatter.GetFirstValidRow(Table);
        }

        public bool FormatSourceFile(PatternColumnFormat pattern)
        {            
            linesFormatter.FormatSourceFile(pattern, LoadedRows, ref Table);
            fileFormatted = true;

            FormattingFinishedEvent?.Invoke();
            return true;
        }

        public void AddRowNumbering(int startVal)
        {
            if (!fileFormatted)
                throw (new Exception("Unable to add rows to unformatted data."));

            //Determine full table width
            int maxCols = 0;
            foreach (List<string> list in Table)
                if (list.Count > maxCols)
                    maxCols = list.Count;


            int rowNr = startVal;
            // The column count grows by one for the number column, so MaxNumberOfColumns and the
            // decimal-point dialog include it.
            linesFormatter.MaximumColumnsInRow = maxCols + 1;

            //Adjust the shorter rows to all be the same length
            //Add the row number to the last column
            for (int i = 0; i < Table.Count; i++)
            {
                List<string> row = Table[i];
                if(!GetCommentMask()[i])
                {
                    // Short rows are padded so the number lands in the same column; with maxCols 3
                    // and rowNr 5, row [a, b] becomes [a, b, "", 5]. Comment rows get no padding
                    // or number, and numbering continues across them without a gap.
                    while (row.Count < maxCols)
                        row.Add("");

                    row.Add(rowNr.ToString());
                    rowNr++;
                }                
            }            
        }

        #region Gui Calls

        public void InsertDecimalPoints(int[] indexes)
        {
            string errorMessage = "";
            for(int i = 0; i<Table.Count; i++)
            {
                List<string> row = Table[i];
                if (GetCommentMask()[i]) continue; //Do not adjust comments

                for (int j = 0; j<row.Count; j++)
                {
                    // indexes has one entry per dialog column; later cells are left unchanged.
                    if (j >= indexes.Length)
                        break; //Out of range, end inner loop

                    if (indexes[j] <= 0) continue; //this column gets no decimal point insertion

                    try
                    {
                        // Insert throws when the index exceeds the value length, as with index 4
                        // on "123". Such cells are listed by 0-based table row and 1-based column
                        // and shown in one message after the loop.
                        row[j] = row[j].Insert(indexes[j], ".");
                    }
                    catch (Exception ex)
                    {
                        errorMessage += "Row: " + i + " and column " + (j + 1) + "\r\n";
                        continue; //Skip a value that is too short, go to next column
                    }
                }
            }

            if (errorMessage != "")
                System.Windows.Forms.MessageBox.Show("Punktanzahl undefiniert: " + errorMessage, "", 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// Collects the distinct values of one 0-based column over the data rows; a row too short
        /// to have that column adds an empty string.
        /// </summary>
        public List<string> GetGroupsOnColumn(int column)
        {
            Dictionary<string, bool> groups = new Dictionary<string, bool>();

            for(int i = 0; i<Table.Count; i++)
            {
                List<string> row = Table[i];
                if (GetCommentMask()[i]) continue; //Do not add comment group tag

                if(row.Count <= column)
                {
                    if (!groups.ContainsKey(""))
                        groups.Add("", true);
                    continue;
                }

                if (!groups.ContainsKey(row[column]))
                    groups.Add(row[column], true);
            }

            return groups.Keys.ToList<string>();
        }
        #endregion
       
    }
}
