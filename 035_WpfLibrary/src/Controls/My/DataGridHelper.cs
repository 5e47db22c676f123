/*
 * Tracks whether a DataGrid is editing by listening to its begin-edit and end-edit events, and
 * while editing turns Enter into a commit of the pending edit. A separate bound column wraps each
 * cell in a ContentControl that shows the row item through a display or editing template, and the
 * column's binding can replace that content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace WpfLibrary.Controls.My
{
    public class DataGridEditManager
    {
        /// <summary>
        /// Set true by BeginningEdit and cleared by either CellEditEnding or RowEditEnding, so
        /// ending a cell edit clears it even while the row stays in edit.
        /// </summary>
        public bool IsInEditMode { get; private set; }
        DataGrid dataGrid { get; }

        public DataGridEditManager(DataGrid dataGrid)
        {
            this.dataGrid = dataGrid;

            dataGrid.BeginningEdit += DataGrid_BeginningEdit;
            dataGrid.CellEditEnding += DataGrid_CellEditEnding;
            dataGrid.RowEditEnding += DataGrid_RowEditEnding;

            dataGrid.PreviewKeyDown += DataGrid_PreviewKeyDown;
        }

        /// <summary>
        /// Subscribed to the tunneling PreviewKeyDown, so it sees Enter before the grid does;
        /// marking the key handled keeps the grid from also acting on it.
        /// </summary>
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!IsInEditMode)
                return;

            if (e.Key == Key.Enter)
            {
                dataGrid.CommitEdit();
                e.Handled = true;
            }
        }

        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            IsInEditMode = false;
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            IsInEditMode = false;
        }
            
        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            IsInEditMode = true;
        }
    }

    class DataGridTemplateColumnBinding : DataGridBoundColumn
    {
        public DataTemplate CellTemplate { get; set; }
        public DataTemplate CellEditingTemplate { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            return Generate(dataItem, CellTemplate);
        }
        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return Generate(dataItem, CellEditingTemplate);
        }

        /// <summary>
        /// The ContentControl inherits the cell's DataContext, so a set Binding resolves against
        /// the row item and overrides the Content assigned above; with Binding Path=Name the
        /// template receives the name instead of the whole item.
        /// </summary>
        private FrameworkElement Generate(object dataItem, DataTemplate template)
        {
            ContentControl elem = new ContentControl
            {
                ContentTemplate = template,
                Content = dataItem
            };

            if (Binding != null)
                BindingOperations.SetBinding(elem, ContentControl.ContentProperty, Binding);

            return elem;
        }
    }
}
