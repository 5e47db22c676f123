/*
 * Form that raises the AddDocuments, ChangeDocumentsDirectory and RemoveDocuments events when its
 * buttons are clicked. It exposes the grid, the read-only path box and the info label so the
 * subscriber can fill them. Its own Ok button only closes the form.
 */
namespace Inventory.View.DocumentsForms
{
    public partial class DocumentsView : Form, IDocumentsView
    {
        public DocumentsView()
        {
            InitializeComponent();

            buttonChangeDirectory.Click += (_, __) => OnChangeDocumentsDirectory();
            buttonAdd.Click += (_, __) => OnAddDocuments();
            buttonRemove.Click += (_, __) => OnRemoveDocuments();
        }

        /// <summary>
        /// Returns the grid control itself, so rows are filled and read from outside this class.
        /// </summary>
        public DataGridView DGVMain => dataGridView;
        public event Action AddDocuments;
        public event Action ChangeDocumentsDirectory;
        public event Action RemoveDocuments;

        private void OnAddDocuments()
        {
            // The null-conditional invoke makes a click a no-op while no handler is subscribed.
            AddDocuments?.Invoke();
        }

        private void OnChangeDocumentsDirectory()
        {
            ChangeDocumentsDirectory?.Invoke();
        }

        private void OnRemoveDocuments()
        {
            RemoveDocuments?.Invoke();
        }


        public string DocumentsPath 
        {
            get => textBoxDocumentsPath.Text; 
            set => textBoxDocumentsPath.Text = value;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        public string ObjectData 
        { 
            set => labelObjectData.Text = value;
        }
    }
}
