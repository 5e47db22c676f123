/*
 * Holds the bindable state behind the file preparation window. Every property raises change
 * notifications through the Notify base. SetFromData and GetData convert between these fields and
 * a stored FormatData. A FormatData's single Value field maps to CustomFormat or to SplitString,
 * depending on the divider.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;

namespace _123ASCII.Views.FilePreparationModels
{
    public class FilePreparationModel : Notify
    {
        /// <summary>
        /// Sentinel entry meaning no format file is selected. It is the first entry of FileFormats.
        /// </summary>
        public const string UnsetFormatFile = "-";

        #region Backing fields
        private string _selectedFormatFile = UnsetFormatFile;

        private string _fileName;
        private string _fileContent = "";

        private bool _skipFirstLine;
        private ColumnDivider _selectedDivider = ColumnDivider.BlankSpace;

        private bool _createPointNumbers = false;
        private int _startPointNumber = 1;

        /// <summary>
        /// Column start indexes as text joined by ", ", for example "0, 5, 12". It is used only
        /// with the CustomFormat divider.
        /// </summary>
        private string _customFormat = "";
        /// <summary>
        /// The split character used by the CustomCharacter divider. It defaults to a comma.
        /// </summary>
        private string _splitString = ",";

        /// <summary>
        /// The preview content: plain Runs for data rows and green Runs for comment rows.
        /// </summary>
        private IEnumerable<TextElement> _processedText;
        private string _commentCharacters = "";

        private bool _canContinue = false;
        private bool _canInsertDecimal = false;
        #endregion

        /// <summary>
        /// Raised by SetFromData so a listener can apply the divider. When loading from data,
        /// SelectedDivider itself is not assigned in this class.
        /// </summary>
        public event Action<ColumnDivider> ChangeDivider;

        public string FileName {
            get => _fileName;
            set
            {
                _fileName = value;
                OnPropertyChanged(nameof(FileName));
            }
        }
        public string FileContent
        {
            get => _fileContent;
            set
            {
                _fileContent = value;
                OnPropertyChanged(nameof(FileContent));
            }
        }
        public IEnumerable<TextElement> ProcessedText
        {
            get { return _processedText; }
            set {
                _processedText = value;
                OnPropertyChanged(nameof(ProcessedText));
            }
        }
        public bool SkipFirstLine
        {
            get { return _skipFirstLine; }
            set
            {
                _skipFirstLine = value;
                OnPropertyChanged(nameof(SkipFirstLine));
            }
        }
        /// <summary>
        /// The controller listens for this property and loads the named format file when it
        /// changes, or resets the fields when it is set to "-".
        /// </summary>
        public string SelectedFormatFile
        {
            get { return _selectedFormatFile; }
            set
            {
                _selectedFormatFile = value;
                OnPropertyChanged(nameof(SelectedFormatFile));
            }
        }

        public ColumnDivider SelectedDivider
        {
            get { return _selectedDivider; }
            set
            {
                _selectedDivider = value;
                OnPropertyChanged(nameof(SelectedDivider));
            }
        }
        public bool CreatePointNumbers
        {
            get { return _createPointNumbers; }
            set
            {
                _createPointNumbers = value;
                OnPropertyChanged(nameof(CreatePointNumbers));
            }
        }
        public int StartPointNumber
        {
            get { return _startPointNumber; }
            set
            {
                _startPointNumber = value;
                OnPropertyChanged(nameof(StartPointNumber));
            }
        }
        public string CustomFormat
        {
            get { return _customFormat; }
            set
            {
                _customFormat = value;
                OnPropertyChanged(nameof(CustomFormat));
            }
        }
        public string SplitString
        {
            get { return _splitString; }
            set
            {
                _splitString = value;
                OnPropertyChanged(nameof(SplitString));
            }
        }
        public string CommentCharacters
        {
            get { return _commentCharacters; }
            set
            {
                _commentCharacters = value;
                OnPropertyChanged(nameof(CommentCharacters));
            }
        }

        /// <summary>
        /// Set true only after the source has been formatted without error, and set false when
        /// formatting fails.
        /// </summary>
        public bool CanInsertDecimal
        {
            get { return _canInsertDecimal; }
            set
            {
                _canInsertDecimal = value;
                OnPropertyChanged(nameof(CanInsertDecimal));
            }
        }

        public bool CanContinue
        {
            get { return _canContinue; }
            set
            {
                _canContinue = value;
                OnPropertyChanged(nameof(CanContinue));
            }
        }

        #region List values
        /// <summary>
        /// The controller appends the supported format names after the sentinel. The list itself is
        /// get-only, but its contents can change.
        /// </summary>
        public List<string> FileFormats { get; } = new List<string>() { UnsetFormatFile };
        #endregion

        public FilePreparationModel()
        {
            // Nothing is subscribed yet at this point, so this first selection triggers no format
            // load.
            SelectedFormatFile = FileFormats[0];
        }

        public void SetFromData(Models.LoadSave.FormatData? data = null)
        {
            // With no data, every field returns to its default, and the divider is both set and
            // announced.
            if(data == null)
            {
                SkipFirstLine = false;
                CommentCharacters = "";
                CreatePointNumbers = false;
                StartPointNumber = 1;
                SelectedDivider = ColumnDivider.BlankSpace;
                ChangeDivider?.Invoke(SelectedDivider);
                CustomFormat = "";
                SplitString = ",";
            }
            else
            {
                SkipFirstLine = data.IgnoreFirstLine;
                CommentCharacters = data.Comment;
                CreatePointNumbers = data.CreatePointNumbers;
                StartPointNumber = data.StartPointIndex;
                // Only the event carries the loaded divider. Value goes only to the field that
                // matches the divider, and the other field keeps its previous text.
                ChangeDivider?.Invoke(data.Divider);
                switch(data.Divider)
                {
                    case ColumnDivider.CustomFormat:
                        CustomFormat = data.Value; break;
                    case ColumnDivider.CustomCharacter:
                        SplitString = data.Value; break;
                }
            }
        }

        /// <summary>
        /// Builds a FormatData from the current fields. Value is filled only for the two custom
        /// dividers. For example, CustomCharacter with SplitString ";" gives Value ";".
        /// </summary>
        public Models.LoadSave.FormatData GetData()
        {
            Models.LoadSave.FormatData data = new Models.LoadSave.FormatData()
            {
                IgnoreFirstLine = SkipFirstLine,
                Comment = CommentCharacters,
                CreatePointNumbers = CreatePointNumbers,
                StartPointIndex = StartPointNumber,
                Divider = SelectedDivider
            };
            switch (SelectedDivider)
            {
                case ColumnDivider.CustomFormat:
                    data.Value = CustomFormat; break;
                case ColumnDivider.CustomCharacter:
                    data.Value = SplitString; break;
            }
            return data;
        }
    }
}
