/*
 * Writes a FormatData to disk as indented JSON with invariant culture, in the form FormatLoad
 * reads back. With no file name, a save dialog opens in the format directory, suggests a .fmt name
 * and asks before overwriting. A given file name is written directly and replaces any existing
 * file.
 */
using System.Windows.Controls;
using Newtonsoft.Json;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System.Globalization;
using _123ASCII.Models.LoadSave;

namespace _123ASCII.Models.LoadSave;

public class FormatSave
{
    public void Save(FormatData data, string? fileName = null)
    {
        string saveFilename = "";

        bool saveFile = false;
        if (fileName == null)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = "default ascii format.fmt";
            saveFileDialog.InitialDirectory = FileHandler.Instance.FormatDir;
            saveFileDialog.CheckFileExists = false;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;

            saveFileDialog.DefaultExt = "fmt";
            saveFileDialog.Filter = "ASCII format (*.fmt)|*.fmt";

            // ShowDialog returns a nullable bool; only true writes, so cancelling or closing the
            // dialog saves nothing.
            if (saveFileDialog.ShowDialog() == true)
            {
                saveFilename = saveFileDialog.FileName;
                saveFile = true;
            }
        }
        else
        {
            saveFilename = fileName;
            saveFile = true;
        }

        if(saveFile)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings {
                Culture = CultureInfo.InvariantCulture,
                Formatting = Formatting.Indented
            
            };

            string output = JsonConvert.SerializeObject(data, settings);

            File.WriteAllText(saveFilename, output);
        }
    }
}
