/*
 * Runs the import of a coordinate file from start to end. The user picks a file, which loads
 * behind a modal waiting dialog, and then chooses how lines split into columns in the preparation
 * window with a live preview. On OK, the formatted controller is returned. State is shared between
 * the handlers: asciiController is created on each load and is used by every handler, and
 * decimalPlaces carries per-column decimal counts between format loading, decimal insertion,
 * saving and every re-apply. Each apply formats the source again, then inserts decimal points and,
 * on request, redraws the preview.
 */
using _123ASCII.Models;
using _123ASCII.Models.LoadSave;
using _123ASCII.Views.ManualColumnModels;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace _123ASCII.Views.FilePreparationModels
{
    public class FilePreparationController
    {
        private FilePreparationWindow window;
        private FilePreparationModel model;
        private _123ASCIIController asciiController;
        /// <summary>
        /// Per-column decimal counts. The value is null until a format file provides them or the
        /// user inserts them. It is saved with the format and reapplied after each successful
        /// apply.
        /// </summary>
        private int[] decimalPlaces;

        public _123ASCIIController? Start()
        {
            // A cancelled dialog gives null, getContent then returns null, and Start returns null.
            string? fileName = selectCoordinateFile();

            ProcessedFile content = getContent(fileName);
            if (content == null) return null;

            SourceFileProcessor processor = new SourceFileProcessor();
            processor.Process(content);
            
            model = new FilePreparationModel
            {
                FileName = fileName,
                FileContent = content.Data
            };
            model.FileFormats.AddRange(FileHandler.Instance.GetSupportedFormats());

            window = new FilePreparationWindow();
            window.DataContext = model;

            // The lambda calls the handler with its default argument, so every Apply click also
            // refreshes the preview.
            window.ApplyClicked += () => Window_ApplyClicked();
            window.InsertDecimalPointsClicked += Window_InsertDecimalPointsClicked;
            window.ChangeFormatClicked += Window_ChangeFormatClicked;
            window.SaveFormatClicked += Window_SaveFormatClicked;
            // SetFromData raises ChangeDivider instead of setting the divider itself. The window
            // is the only place that applies it.
            model.ChangeDivider += (d) =>
                window.ChangeDivider(d);
            model.PropertyChanged += Model_PropertyChanged;

            // A format attached to the processed content is applied before the dialog opens. The
            // formatting runs without a preview, the stored decimal places are inserted, and then
            // the preview is drawn.
            if(content.Format != null)
            {
                try
                {
                    model.SetFromData(content.Format);
                    // decimalPlaces is assigned only after this call, so the apply's own insertion
                    // step still sees the earlier value, which is null on a first load. The stored
                    // places are then inserted exactly once, on the next line.
                    Window_ApplyClicked(false);

                    decimalPlaces = content.Format.DecimalPlaces;
                    asciiController.InsertDecimalPoints(decimalPlaces);

                    DisplayFormattedColumns();
                }
                catch(Exception e)
                {
                    // Any failure during auto-loading leaves a warning only, and the window still
                    // opens so the user can set the format by hand.
                    string message = "Unable to auto-load file.";
                    MessageBox.Show(
                            message,
                            "",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning
                        );
                }
            }

            // ShowDialog returns a nullable bool, and only an explicit true counts as acceptance.
            bool acceptedFormat = window.ShowDialog() == true;

            if (!acceptedFormat) return null;

            // Numbering is added after acceptance, to the table that the last apply produced.
            if (model.CreatePointNumbers) asciiController.AddRowNumbering(model.StartPointNumber);
            return asciiController;
        }

        private ProcessedFile? getContent(string? fileName)
        {
            if (fileName == null) return null;

            ProcessedFile? content = null;
            try
            {
                string c = loadContent(fileName);
                content = new ProcessedFile
                {
                    Data = c,
                    FileName = fileName
                };

                // An empty result, including one left empty by a swallowed load error in
                // loadContent, is thrown here so the catch below reports it and returns null.
                if (string.IsNullOrEmpty(c)) throw new InvalidDataException("Data could not be loaded.");
            }
            catch(Exception e)
            {
                string message = "Error occured with opening the file.";
                // This second assignment replaces the first, so the German text plus the exception
                // message is what is shown.
                message = "Probleme beim Öffnen der Datei.";
                message += "\n" + e.Message;
                MessageBox.Show(
                        message,
                        "",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                    );
                return null;
            }
            return content;
        }

        private string loadContent(string fileName)
        {
            // A fresh controller is made on every load, and all later handlers work on this
            // instance.
            asciiController = new _123ASCIIController();

            string text = "";

            Waiting waiting = new Waiting();
            // Loading runs on a worker thread only after the modal dialog is shown. Closing the
            // dialog ends ShowDialog below, so the method returns only once loading has finished.
            waiting.Shown += async (_,__) =>
            {
                try
                {
                    await Task.Run(() => text = asciiController.LoadNewSourceFile(fileName));
                }
                catch (Exception e) { }
                waiting.Close();
            };
            waiting.ShowDialog();
            return text;
        }

        private void Window_SaveFormatClicked()
        {
            FormatData data = model.GetData();
            // The divider settings come from the model, but the decimal counts are kept here, so
            // they are added before saving.
            data.DecimalPlaces = decimalPlaces;

            FormatSave formatSave = new FormatSave();
            formatSave.Save(data, null);
        }

        private void Window_ChangeFormatClicked()
        {
            ManualColumnController controller = new ManualColumnController();
            string? firstRow = asciiController.FindFirstValidRow(model.CommentCharacters);
            // With no row to split there is nothing to edit, so the column editor is not opened.
            if (string.IsNullOrEmpty(firstRow))
            {
                MessageBox.Show("No valid lines in file!");
                return;
            }

            int[] currentIndexes = null;
            // CustomFormat holds column start indexes joined by ", ". For example, "0, 5, 12"
            // becomes [0, 5, 12], which preselects those boundaries in the editor. The same
            // separator is written back below.
            if(!string.IsNullOrEmpty(model.CustomFormat)) currentIndexes = model.CustomFormat.Trim().Split(new[] { ", " }, StringSplitOptions.None).Select(x => int.Parse(x)).ToArray();

            int[] indexes = controller.Start(firstRow, currentIndexes);
            // Null means the editor was cancelled, and the existing format is kept.
            if (indexes == null) return;

            currentIndexes = indexes;
            model.CustomFormat = string.Join(", ", currentIndexes);
        }

        private void Model_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of the selected format file is handled. The "-" entry or null resets
            // the fields to their defaults without formatting again. A real file is loaded, its
            // decimal counts are taken over, and the source is formatted and previewed again.
            if (e.PropertyName == nameof(model.SelectedFormatFile))
            {
                if (model.SelectedFormatFile == null || model.SelectedFormatFile == FilePreparationModel.UnsetFormatFile)
                {
                    model.SetFromData();
                }
                else
                {
                    string? file = FileHandler.Instance.GetFileForFormat(model.SelectedFormatFile);
                    FormatData data = new FormatLoad().Load(file);

                    model.SetFromData(data);
                    decimalPlaces = data.DecimalPlaces;

                    Window_ApplyClicked();
                }
            }
        }

        private string? selectCoordinateFile()
        {
            string? lastFile = FileHandler.Instance.GetLastUsedInputFile();

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            string filter = "Coordinate files (*.xyz, *.txt, *.csv, *.gsi)|*.xyz;*.txt;*.csv;*.gsi|All files (*.*)|*.*";

            openFileDialog.Filter = filter;
            // The last used file is preselected, and the dialog opens in that file's folder.
            if (!string.IsNullOrWhiteSpace(lastFile))
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(lastFile);
                openFileDialog.FileName = lastFile;
            }

            bool isFileSelected = openFileDialog.ShowDialog() == true;
            return isFileSelected ? openFileDialog.FileName : null;
        }

        private void Window_InsertDecimalPointsClicked()
        {
            // Decimal insertion needs a formatted table, so it does nothing before the first
            // successful apply.
            if (!asciiController.FileFormatted) return;

            // Null means the user cancelled. Otherwise the new counts are stored, and the apply
            // below formats again and inserts them in its UI-thread step.
            int[] places =  DecimalPointInsertion.InsertDecimalPoints(asciiController, decimalPlaces);
            if (places == null) return;

            decimalPlaces = places;
            Window_ApplyClicked();
        }

        private void Window_ApplyClicked(bool displayFormattedColumn = true)
        {
            Waiting window = new Waiting();
            window.Shown += async (@_, __) =>
            {
                try
                {
                    await Task.Run(() =>
                    {
                        string w = "";
                        // Only custom dividers need a value: the split character or the ",
                        // "-joined index list. Every other divider passes "".
                        switch (model.SelectedDivider)
                        {
                            case ColumnDivider.CustomCharacter:
                                w = model.SplitString;
                                break;
                            case ColumnDivider.CustomFormat:
                                w = model.CustomFormat;
                                break;
                        }

                        PatternColumnFormat pattern = new PatternColumnFormat(model.SelectedDivider,
                            w,
                            model.CommentCharacters, model.SkipFirstLine);
                        asciiController.FormatSourceFile(pattern);

                        // Set only when formatting did not throw. Exceptions are reported below.
                        model.CanContinue = true;
                        model.CanInsertDecimal = true;
                    });
                }
                catch (Exception e)
                {
                    model.CanContinue = false;
                    model.CanInsertDecimal = false;
                    window.Close();
                    MessageBox.Show(
                            "Error occured with formatting the file.\n" + e.Message,
                            "",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error
                        );
                    return;
                }
                // Code after the await runs back on the UI thread, which the Run elements built by
                // DisplayFormattedColumns need. Decimal insertion and preview run only when
                // formatting succeeded.
                window.Close();
                // Null or empty counts mean there is nothing to insert.
                if ((decimalPlaces?.Length ?? 0) > 0) asciiController.InsertDecimalPoints(decimalPlaces);
                if (displayFormattedColumn) DisplayFormattedColumns();
            };
            window.ShowDialog();
        }

        private void DisplayFormattedColumns()
        {
            // The preview shows at most the first 300 rows. With 1000 rows, min is 300, and "..."
            // is appended after row 299.
            int maxLoad = 300;
            List<List<string>> table = asciiController.GetTable();

            int min = table.Count > maxLoad ? maxLoad : table.Count;
            List<bool> comments = asciiController.GetCommentMask();

            List<TextElement> list = new List<TextElement> { };
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < min; i++)
            {
                bool isComment = comments[i];
                List<string> row = table[i];

                // Comment rows are shown in green as their cells joined with no separator. The
                // pending data text is flushed first so the lines keep their file order.
                if (isComment)
                {
                    checkBuilder();
                    list.Add(new Run(string.Join("", row) + "\n") {
                        Foreground = Brushes.Green
                    });
                }
                else
                {
                    // Consecutive data rows gather into one plain Run with cells split by "  |  ",
                    // which keeps the element count low.
                    builder.Append(string.Join("  |  ", row));
                    builder.Append('\n');
                    if (i + 1 == min && min < table.Count) builder.Append("...");
                }
            }
            checkBuilder();
            model.ProcessedText = list;


            // Turns any pending data text into a Run and empties the builder. It is called before
            // each comment Run and once at the end.
            void checkBuilder()
            {
                if(builder.Length > 0)
                {
                    list.Add(new Run(builder.ToString()));
                    builder.Clear();
                }
            }
        }
    }
}
