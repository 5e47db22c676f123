/*
 * Writes exported lines to a text file, either at a given path or at one the user picks in a save
 * dialog. A single Exporter is created lazily and shared through GetExporter.
 */
using System.Text;

namespace BlockExportLib
{
    internal class Exporter
    {
        public virtual String FileName
        {
            get; private set;
        }

        /// <summary>
        /// Appends CRLF after every line, including the last. Write failures are shown in a message
        /// box instead of being rethrown.
        /// </summary>
        public virtual void SaveData (string fileName, List<string> data)
        {
            if (data == null)
                throw new NullReferenceException();

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < data.Count; i++)
                sb.Append(data[i] + "\r\n");

            try
            {
                System.IO.File.WriteAllText(fileName, sb.ToString());
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Error occured, file not saved! \r\n" + e.Message);
            }
 
        }
        /// <summary>
        /// Saves only when the user confirms the dialog. FileName keeps the last chosen path.
        /// </summary>
        public virtual void SaveData(List<string> data)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();

            saveFileDialog.Filter = "Text file (*.txt)|*.txt|All files |*.*";
            saveFileDialog.OverwritePrompt = true;
            // Show the dialog and get result.
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FileName = saveFileDialog.FileName;
                SaveData(FileName, data);
            }
            
        }

        private static Exporter _myExporter;
        public static Exporter GetExporter 
        {
            get
            {
                // Created on first access and then reused by every caller.
                if (_myExporter == null)
                    _myExporter = new Exporter();
                return _myExporter;
            }
        }

    }


}
