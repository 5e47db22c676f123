/*
 * Code-behind for the file preparation window. The Apply, insert-decimals, change-format and
 * save-format buttons only raise parameterless events, so the actual work lives with whoever
 * subscribes. Focusing a divider's text box selects its radio button. The processed text is
 * rebuilt from the RichTextBox's DataContext, and scrolling one view moves the formatted view to
 * the same vertical offset. OK and Cancel set DialogResult, which ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using _123ASCII.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace _123ASCII.Views
{
    public partial class FilePreparationWindow : Window
    {
        //Events
        public event Action ApplyClicked;
        public event Action InsertDecimalPointsClicked;
        public event Action ChangeFormatClicked;
        public event Action SaveFormatClicked;

        public FilePreparationWindow()
        {
            InitializeComponent();
        }

        public void ChangeDivider(ColumnDivider divider)
        {
            // ColumnDivider values not listed here leave the radio buttons unchanged.
            switch (divider)
            {
                case ColumnDivider.CustomFormat:
                    radioButtonFormat.IsChecked = true;
                    break;
                case ColumnDivider.BlankSpace:
                    radioButtonBlank.IsChecked = true;
                    break;
                case ColumnDivider.CustomCharacter:
                    radioButtonCustom.IsChecked = true;
                    break;
            }
        }

        #region Event handlers

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        private void apply_Click(object sender, RoutedEventArgs e)
        {
            //invoke
            ApplyClicked?.Invoke();
        }

        private void insertDecimals_Click(object sender, RoutedEventArgs e)
        {
            InsertDecimalPointsClicked?.Invoke();
        }

        private void pointNumber_Checked(object sender, RoutedEventArgs e)
        {
            startPointNumber.Focus();
        }

        private void textBoxCustom_Focus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focusing the custom-character box selects its radio button, so typing a divider also
            // chooses it.
            radioButtonCustom.IsChecked = true;
        }

        private void textBoxFormat_Focus(object sender, KeyboardFocusChangedEventArgs e)
        {
            radioButtonFormat.IsChecked = true;
        }

        private void processedText_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            RichTextBox textBox = (RichTextBox)sender;
            // A DataContext that is not a sequence of TextElements shows as one empty run.
            var textElements = (textBox.DataContext as IEnumerable<TextElement>) ?? new Run[1] { new Run("") };
            // Old blocks are cleared first, so each change shows a single paragraph instead of
            // adding another one.
            textBox.Document.Blocks.Clear();
            Paragraph paragraph = new Paragraph();
            paragraph.Inlines.AddRange(textElements);
            textBox.Document.Blocks.Add(paragraph);
        }

        private void text_Scroll(object sender, ScrollEventArgs e)
        {
            if (sender == scrollViewer)
            {
            }
        }

        private void text_Scroll1(object sender, ScrollChangedEventArgs e)
        {
            // Keeps the formatted text at the same vertical position as the view being scrolled.
            textBoxFileformatted.ScrollToVerticalOffset(e.VerticalOffset);
        }

        private void changeFormat_Click(object sender, RoutedEventArgs e)
        {
            // The format option is selected before the event is raised, so it is already chosen
            // when the handler runs.
            radioButtonFormat.IsChecked = true; 
            ChangeFormatClicked?.Invoke();
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            // This value becomes the result of ShowDialog for the caller.
            DialogResult = true;
            Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void saveFormat_Click(object sender, RoutedEventArgs e)
        {
            SaveFormatClicked?.Invoke();
        }
        #endregion
    }
}
