/*
 * Shows one row of text as a separate ContentControl for each character, each bound to an
 * IndexedCharacter, so the user can mark column boundaries with the mouse. Hover, click and leave
 * events pass the character or its index to model.Manager, which holds the column state.
 * RefreshMainLine rebuilds the characters and then updates the column index text. The model is the
 * DataContext cast to ManualColumnModel, so it must be set before any handler or refresh runs.
 */
using _123ASCII.Views.ManualColumnModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace _123ASCII.Views
{
    /// <summary>
    /// Interaction logic for ManualColumnWindow.xaml
    /// </summary>
    public partial class ManualColumnWindow : Window
    {
        //Properties
        ManualColumnModel model => (ManualColumnModel)this.DataContext;

        //Constructor
        public ManualColumnWindow()
        {
            InitializeComponent();
        }

        //Methods
        public void RefreshMainLine(int startIndex = -1)
        {
            // -1 and 0 both mean rebuilding the whole row.
            if (startIndex == -1)
                startIndex = 0;

            //remove old items
            if (startIndex > 0)
                mainPanel.Children.RemoveRange(startIndex, mainPanel.Children.Count - startIndex);
            else
                mainPanel.Children.Clear();

            for (int i = startIndex; i < model.Row.Characters.Count; i++)
            {
                var character = model.Row.Characters[i];
                ContentControl item = new ContentControl();
                item.DataContext = character;
                mainPanel.Children.Add(item);
            }

            //update columns
            model.ColumnIndexes = string.Join(", ", model.Manager.GetColumnIndexes());
        }


        private void item_MouseEnter(object sender, MouseEventArgs e)
        {
            FrameworkElement item = (FrameworkElement)sender;
            // Works only for items whose DataContext is an IndexedCharacter, as the items created
            // in RefreshMainLine are.
            IndexedCharacter character = (IndexedCharacter)item.DataContext;
            model.Manager.MouseEnter(character.Index);
        }

        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement item = (FrameworkElement)sender;
            IndexedCharacter character = (IndexedCharacter)item.DataContext;
            model.Manager.ToggleColumn(character);
        }

        private void container_MouseLeave(object sender, MouseEventArgs e)
        {
            model.Manager.MouseLeave();
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void reset_Click(object sender, RoutedEventArgs e)
        {
            // Clears the columns in the manager only; the row shown is not rebuilt here.
            model.Manager.ResetColumns();
        }
    }
}
