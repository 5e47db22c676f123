/*
 * Connects the main window to one positions model. It places the tree and unit panels, and it
 * handles the view's create, import, export and price commands. Every handler that replaces or
 * changes the model calls FileLoaded, which points the tree, the header bindings, the per-position
 * CAD buttons and the total at the current data. The description box is shared: two flags decide
 * whether its edits go to the project or to the selected segment. The tree is disabled while the
 * project description is shown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CadPlugin.PositionMaker.Models;
using CadPlugin.PositionMaker.Models.Importing;
using CadPlugin.PositionMaker.Models.CadInterface;
using CadPlugin.PositionMaker.Views.MainView;
using CadPlugin.PositionMaker.Views.TreeSegmentDisplay;
using CadPlugin.PositionMaker.Views.UnitAssociationControl;
using Inventory.Positions;

namespace CadPlugin.PositionMaker.Views.MainView
{

    internal class MainController
    {
        IMainView view;
        /// <summary>
        /// Current model. The create and import handlers replace it as a whole, so anything holding
        /// the old instance stays stale until FileLoaded runs.
        /// </summary>
        PositionsManager data;
        TreeSegmentDisplayController treeController;
        UnitAssociationController unitsController;
        /// <summary>
        /// When true, the description box edits data.ProjectDescription instead of the selected
        /// segment.
        /// </summary>
        bool showProjectDescription = false;
        /// <summary>
        /// Set while the selection handler writes into the description box, so
        /// Description_TextChanged does not copy that text back into a segment.
        /// </summary>
        bool selectedObjectChanging = false;
        public event Action<SelectObjectsEventArgs>? SelectObjects;

        /// <summary>
        /// Segment text saved when the box switches to the project description, and restored when
        /// it switches back.
        /// </summary>
        string lastDescription = "";

        public MainController(IMainView view)
        {
            this.view = view;
            ((Form)view).Height = 600;
            data = new PositionsManager();
            TreeSegmentDisplayView treeview = new TreeSegmentDisplayView();
            treeview.Dock = DockStyle.Fill;
            view.PanelTreeSegment.Controls.Add(treeview);
            treeController = new TreeSegmentDisplayController(treeview, data, true);
            treeController.SelectedSegmentChanged += () =>
            {
                // The box is cleared and disabled first, so with no selection it stays empty and
                // read-only.
                selectedObjectChanging = true;
                view.Description.Text = "";
                view.Description.Enabled = false;

                if (treeController.SelectedSegment != null)
                {
                    Segment seg = treeController.SelectedSegment;
                    if (seg != null)
                    {
                        view.Description.Enabled = true;
                        view.Description.Text = seg.Description;
                    }
                }
                selectedObjectChanging = false;
            };

            // Every data change in the tree recalculates the displayed total.
            treeController.DataChanged += (e) => UpdateTotalSum();
            treeController.SegmentUnitChanged += (e) => {
                treeController.SetPositionsWhichHaveButton(PositionCanGetDataFromCad, e);
            };

            UnitAssociationView unitview = new UnitAssociationView();
            unitview.Dock = DockStyle.Fill;
            view.PanelUnits.Controls.Add(unitview);
            unitsController = new UnitAssociationController(unitview);
            // Changing an association can make unit texts known or unknown, so the CAD buttons are
            // recomputed for all positions.
            unitsController.AssociationChanged += (() => {
                treeController.SetPositionsWhichHaveButton(PositionCanGetDataFromCad);
            });
            treeController.SetPositionsWhichHaveButton(PositionCanGetDataFromCad);
            view.ReadPositionFromDwg += (() => treeController.ReadSelectedPositionsQuantity());
            treeController.SelectPositionObjects += (position) =>
            {
                CadObjectGroup? group = null;
                // The position's unit text is mapped through the user's associations to a CAD
                // object group. A result other than Count, Length, Area or Volume leaves group
                // null, and the handler returns without raising SelectObjects.
                switch (unitsController.UnitAssociations.GetUnit(position.UnitOfMeasurement))
                {
                    case Unit.Count: group = CadObjectGroup.Count; break;
                    case Unit.Length: group = CadObjectGroup.Length; break;
                    case Unit.Area: group = CadObjectGroup.Area; break;
                    case Unit.Volume: group = CadObjectGroup.Volume; break;
                }
                if (!group.HasValue) return;

                SelectObjectsEventArgs args = new SelectObjectsEventArgs(group.Value);
                SelectObjects?.Invoke(args);
                // The quantity is overwritten with whatever TotalSum the SelectObjects subscriber
                // left in args.
                position.Quantity = args.TotalSum;
            };
            view.CreatePositionClick += () =>
            {
                PositionDefinitionView wind = new PositionDefinitionView();
                // Passing existing segments lets the dialog start from the current structure
                // instead of an empty one.
                if (data != null && data.FirstSegmentsCollection.Any()) wind.InitializeWithExistingData(data);
                // Wenn als DialogResult Ok zurückgegeben wird, positión structure abspeichern.
                if (wind.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's manager becomes the model, and FileLoaded rebinds everything to
                    // it.
                    data = wind.manager;
                    FileLoaded();
                }
            };

            view.ExportXML += () =>
            {
                SaveFileDialog savedialog = new SaveFileDialog();
                savedialog.FileName = "test.xml";
                savedialog.Filter = "XML file (*.xml)|*.xml";

                // Wenn als Dialogergebnis OK angegeben wird, die Positionen abspeichern
                if (savedialog.ShowDialog() == DialogResult.OK)
                {
                    ExportXml.SaveFile(data, savedialog.FileName);
                }
            };

            view.ImportXML += () =>
            {
                OpenFileDialog opendialog = new OpenFileDialog();

                opendialog.CheckFileExists = true;
                opendialog.Filter = "TALNORIO position xml (*.xml)|*xml";

                if (opendialog.ShowDialog() == DialogResult.OK)
                {
                    // Unchecking first returns the box to segment mode and re-enables the tree
                    // before the model is swapped.
                    view.ShowProjectDescription.Checked = false;
                    try
                    {
                        PositionsManager? newdata = ImportXml.LoadFromFile(opendialog.FileName);
                        // A null result keeps the current model. Any exception is only logged, so
                        // the user sees no message.
                        if (newdata != null)
                        {
                            data = newdata;
                            FileLoaded();
                        }
                    }
                    catch (Exception ex)
                    {
                        MyLog.MyTraceSource.Error($"Import XML error: {ex.Message}");
                    }
                }
            };

            view.ImportD8X += () =>
            {
                OpenFileDialog opendialog = new OpenFileDialog();
                opendialog.CheckFileExists = true;
                opendialog.Filter = "d8X file (*.d80;*.d81;*.d82;*.d83)|*.d80;*.d81;*.d82;*.d83";
                if (opendialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        view.ShowProjectDescription.Checked = false;
                        // Only D8xFormatException is caught here. Other exceptions leave this
                        // handler.
                        PositionsManager? newdata = D8X.LoadFromFile(opendialog.FileName);
                        data = newdata;
                        FileLoaded();
                    }
                    catch (D8xFormatException ex)
                    {
                        MyLog.MyTraceSource.Error($"Import D8X error: {ex.Message}");
                    }
                }
            };
            view.ImportPrices += () =>
            {
                // Prices are applied to existing positions, so without any top-level segments a
                // warning is shown and no file dialog opens.
                if (!data.FirstSegmentsCollection.Any()) 
                {
                    string message = "Please first load/create positions, before loading pricing file.";
                    message = "Bitte zunächst die Positionen erstellen!";
                    MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                }
                else
                {
                    OpenFileDialog opendialog = new OpenFileDialog();
                    opendialog.CheckFileExists = true;
                    opendialog.Filter = "Comma separated file (*.csv)|*.csv";
                    if (opendialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                    {
                            view.ShowProjectDescription.Checked = false;
                            // The CSV is applied to the current model in place. FileLoaded then
                            // refreshes the tree and the total.
                            ImportPrice.ImportPriceFromCsvFile(data, opendialog.FileName);
                        FileLoaded();
                    }
                        catch (CSVFormatException ex)
                        {
                            MyLog.MyTraceSource.Error($"Import CSV file error: {ex.Message}");
                        }
                    }
                }
            };

            view.ShowProjectDescription.CheckedChanged += (_, e) =>
            {
                showProjectDescription = view.ShowProjectDescription.Checked;
                if (showProjectDescription)
                {
                    // The selected segment's text is saved before the box shows the project
                    // description, so unchecking restores it.
                    lastDescription = view.Description.Text;
                    view.Description.Text = data.ProjectDescription;
                }
                else
                    view.Description.Text = lastDescription;
                // Disabling the tree prevents the selection from changing while the box edits the
                // project text.
                treeController.Enabled = !showProjectDescription;
            };

            view.ManageGroups += (() =>
            {
                Views.GroupManagerForm.GroupManagerController.StartGroupManager(data);
            });
            
            // The bindings are set up before the TextChanged handler is attached and before the
            // first total is computed.
            InitializeBindings();
            // write description text back to the project or the selected segment
            view.Description.TextChanged += Description_TextChanged;
            view.Description.Enabled = false;
            Initialize();
            UpdateTotalSum();
            view.ShowProjectDescription.Checked = false;
        }


        /// <summary>
        /// Must run after every change of data. The tree gets the new source first, then the header
        /// bindings, the button rules and the total.
        /// </summary>
        private void FileLoaded()
        {
            treeController.SetNewDataSource(data);
            InitializeBindings();
            treeController.SetPositionsWhichHaveButton(PositionCanGetDataFromCad);
            UpdateTotalSum();
        }

        /// <summary>
        /// A position offers reading from CAD only when its unit text maps to a unit other than
        /// Unknown.
        /// </summary>
        bool PositionCanGetDataFromCad(SegmentData data) => unitsController.UnitAssociations.GetUnit(data.UnitOfMeasurement) != Unit.Unknown;
        void UpdateTotalSum()
        {
            // The total is the sum of GetTotalPrice over the top-level segments only.
            double TotalSum = data.FirstSegmentsCollection.Sum(x => x.GetTotalPrice());
            string retStr = TotalSum.ToStringInvariant(2, true);
            // The separators are swapped through ';' as a placeholder. For example, "1,234.50"
            // becomes "1,234;50", then "1.234;50", then "1.234,50".
            retStr = retStr.Replace('.', ';');
            retStr = retStr.Replace(',', '.');
            retStr = retStr.Replace(';', ',');
            // The comparison ignores case. A null Currency matches neither value, so no symbol is
            // added.
            if (data.Currency?.ToLower() == "eur" || data.Currency?.ToLower() == "euro")
                retStr += " €";
            view.TotalSum = retStr;
        }

        private void InitializeBindings()
        {
            // Reset so that text from the previous model's segment is not restored later.
            lastDescription = "";

            // Existing bindings are removed first, because WinForms throws when a second binding
            // is added for the same control property.
            view.ServiceInfo.DataBindings.Clear();
            view.ProjektName.DataBindings.Clear();
            view.Purchaser.DataBindings.Clear();
            view.Company.DataBindings.Clear();
            view.Currency.DataBindings.Clear();
            view.Date.DataBindings.Clear();

            view.ServiceInfo.DataBindings.Add("Text", data, "ServiceInfo");
            view.ProjektName.DataBindings.Add("Text", data, "ProjectName");
            view.Purchaser.DataBindings.Add("Text", data, "PurchaserName");
            view.Company.DataBindings.Add("Text", data, "CompanyName");
            Binding cur = new Binding("Text", data, "Currency");
            // OnPropertyChanged writes each edit to data.Currency at once, and BindingComplete
            // then recomputes the total so the euro sign follows the typing.
            cur.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            cur.FormattingEnabled = true;
            cur.BindingComplete += (_, e) =>
            {
                UpdateTotalSum();
            };
            view.Currency.DataBindings.Add(cur);
            view.Date.DataBindings.Add("Value", data, "ProjectDate");
        }

        private void Description_TextChanged(object? sender, EventArgs e)
        {
            // Ignores text that the selection handler set programmatically.
            if (selectedObjectChanging) return;
            // Edits go to the project description while the checkbox is on, and otherwise to the
            // selected segment.
            if (showProjectDescription)
            {
                data.ProjectDescription = view.Description.Text;
            }
            else
            {
                Segment seg = treeController.SelectedSegment;
                // With no segment selected, the edited text is not stored anywhere.
                if (seg == null)
                    return;
                seg.Description = view.Description.Text;
            }
        }

        private void Initialize()
        {
        }

    }
}
