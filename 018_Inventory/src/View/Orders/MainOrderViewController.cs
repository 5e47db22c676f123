/*
 * Runs a modal editor for a renovation order over a set of sewer objects, keeping the shared
 * object model and the dialog in step. A static entry point creates the view and the controller.
 * The constructor sets up or reuses the order, gives each object a measure for it, and subscribes
 * to the view's events. From then on, changing the selected object rebuilds the measure list and
 * the damage station lists. Changing the selected measure rebinds the measure editor through a
 * facade. Station ranges for a measure are derived from the selected damage stations, or from all
 * inspected stations of the object. When the dialog closes, listeners are told that renovation
 * data changed.
 */
using Inventory.CAD;
using Inventory.View.Orders.DataProviders;
using Inventory.View.Orders.Models;
using Inventory.View.Orders.OrderData;
using Inventory.View.Orders.SanierungPositionsControls;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Auftrag = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.Auftrag;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;
using Isybau2015.Isybau2015.Sanierungs;
using MyUtilities.Forms.ComboBox2Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZustandsDataLoad.Model;
using ZustandsDataLoad.Model.Helpers;
using ZustandsDataLoad.Model.Zustandsklassifizierungs.Masterdata;
using ZustandsDataLoad.Model.Zustandsklassifizierungs.Processes;
using ZustandsDataLoad.View.CodeTableDisplayForm;

namespace Inventory.View.Orders
{
    /// <summary>
    /// Implements ICurrentData so the damage calculator and the positions controller, which both
    /// receive this instance, can read the current object, damage, measure and order from it.
    /// </summary>
    public class MainOrderViewController : ICurrentData
    {
        IMainOrderView view;

        SanierungPositionsController positionsController;
        DamageCalculatorFormManager damageManager;

        /// <summary>
        /// Opens the editor for a new order. The constructor wires itself to the view, so no
        /// reference to the controller is kept. ShowDialog blocks until the dialog closes, and only
        /// then is the renovation-changed notification raised, once for all edits.
        /// </summary>
        public static void Start(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv stamm, IEnumerable<Inventory.CAD.SingleObject> data)
        {
            MainOrderView f = new MainOrderView(); 

            new MainOrderViewController(f, stamm, data);

            f.ShowDialog();

            Manager.Instance.IsybauManager.InvokeSanierungChanged();
        }

        public static void StartWithExistingOrder(Auftrag order, IEnumerable<Inventory.CAD.SingleObject> objectsToAppend = null)
        {
            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv stamm = order.Parent;
            List<AbwassertechnischeAnlagen> abs = new List<AbwassertechnischeAnlagen>();

            // Collects every plant of the master data that has at least one measure tagged with
            // this order's identifier. Plants without a Sanierung are skipped through the
            // null-conditional comparison with true.
            abs = stamm.AbwassertechnischeAnlagen.Where(x => x.Sanierung?.Massnahmes.Any(x => x.Auftragskennung == order.Auftragskennung) == true).ToList();

            // Wraps each matching plant in a new SingleObject filled through UpdateAbwasser, so
            // the editor works on the same plant instances that the master data holds.
            List<Inventory.CAD.SingleObject> data = abs.Select(x => { Inventory.CAD.SingleObject insertMe = new Inventory.CAD.SingleObject(); insertMe.UpdateAbwasser(x, true); return insertMe; }).ToList();
            if (objectsToAppend != null)
                data.AddRange(objectsToAppend);

            MainOrderView f = new MainOrderView();

            new MainOrderViewController(f, order.Parent, data, order);

            f.ShowDialog();

            Manager.Instance.IsybauManager.InvokeSanierungChanged();
        }

        public event Action SelectedObjectChanged;
        public event Action SelectedDamageChanged;
        public event Action SelectedMassnahmeChanged;
        private SingleObject _SelectedObject;
        private Massnahme _SelectedMassnahme;

        /// <summary>
        /// Setting the object first recomputes SelectedObjectId and rebuilds the dependent view
        /// state through SelectedObjectSet, and only then raises SelectedObjectChanged, so
        /// subscribers see the new measure list. SelectedObjectSet also assigns SelectedMassnahme,
        /// so SelectedMassnahmeChanged fires before SelectedObjectChanged.
        /// </summary>
        public SingleObject SelectedObject
        {
            get
            {
                return _SelectedObject;
            }
            private set
            {
                _SelectedObject = value;
                // A null object leaves the id null. An object without a plant gets an empty string
                // instead of an id.
                SelectedObjectId = null;
                if (value != null)
                    SelectedObjectId = value?.Abwasser != null ? SewageObjectId.GetId(value.Abwasser) : "";
                SelectedObjectSet();
                SelectedObjectChanged?.Invoke();
            }
        }
        public Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.IDamageStation SelectedDamage { get; private set; }
        public string SelectedObjectId { get; private set; }
        public string SelectedMassnahmeName { get; private set; }

        public Massnahme SelectedMassnahme
        {
            get
            {
                return _SelectedMassnahme;
            }
            private set
            {
                _SelectedMassnahme = value;
                // A null measure yields an empty name rather than null.
                SelectedMassnahmeName = value?.BezeichnungMassnahme ?? "";
                SelectedMassnahmeSet();
                SelectedMassnahmeChanged?.Invoke();
            }
        }

        private ComboBoxDataSource CurrentDataSource { get; set; }

        private Auftrag Order { get; set; }
        public Auftrag CurrentOrder
        {
            get => Order;
        }

        private Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv ParentStammdaten { get; set; }

        /// <summary>
        /// Damage stations of the currently selected pipe or shaft. Both lists are filled by
        /// PopulatePipeStations and PopulateShaftStations and searched by View_StationRangeNeeded
        /// when it resolves line damages.
        /// </summary>
        List<RZustand> StationsForCurrentObjectPipe { get; } = new List<RZustand>();
        List<KZustand> StationsForCurrentObjectShaft { get; } = new List<KZustand>();

        /// <summary>
        /// Starts out bound to the facade type only. SelectedMassnahmeSet later swaps in a
        /// MassnahmeFacade instance, and CreateMassnahmeForObject copies values only once such an
        /// instance is present.
        /// </summary>
        BindingSource SelectedMassnahmeBinding = new BindingSource() { DataSource = typeof(MassnahmeFacade) };

        /// <summary>
        /// Order-wide execution, acceptance and warranty dates. They are edited through
        /// OrderDataView and copied into every newly created measure.
        /// </summary>
        private CommonDates Dates { get; set; } = new CommonDates();



        /// <summary>
        /// The objects belonging to this order, in the order shown in the view's object list.
        /// </summary>
        List<SingleObject> Data = new List<SingleObject>();

        /// <summary>
        /// True only while SelectedMassnahmeBinding is being swapped, so
        /// View_RenovationScopeChanged can tell a rebinding from a user's change of scope.
        /// </summary>
        private bool changingBindingFacade { get; set; } = false;

        private MainOrderViewController(IMainOrderView f, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv stamm, IEnumerable<Inventory.CAD.SingleObject> data, Auftrag order = null)
        {
            view = f;

            // Hosts the damage calculator on the order form and gives it this controller as its
            // source of current data.
            damageManager = new DamageCalculatorFormManager((Form)f, this);

            ((Form)f).FormClosing += (_, e) =>
            {
                // Closing the order form also closes the shared code table window, which otherwise
                // would stay open after the dialog ends.
                CodeDisplayManager.Instance.CloseForm();
            };


            ParentStammdaten = stamm;

            Data.Clear();
            if (data != null) Data.AddRange(data);
            // Order must be set here, because CreateDefaultMassnahmes filters by its identifier
            // and copies Dates, which UseExistingOrder may have filled.
            if (order == null) CreateNewOrder(); else UseExistingOrder(order);

            CreateDefaultMassnahmes();

            // Created after the default measures. Those are built without a source measure, so
            // they never reach positionsController before it exists.
            positionsController = new SanierungPositionsController(f.Positions, stamm.Parent.Parent, this);

            // Initializes the view and clears the selection. The view's event handlers are
            // attached only afterwards, so selection events raised during initialization do not
            // reach this controller.
            InitializeData();

            view.LoadPositionsFile += () => positionsController.LoadPositionsFile();



            view.SelectedObjectChanged += o => SelectedObject = o;
            view.SelectedDamageChanged += d =>
            {
                SelectedDamage = d;
                refreshDamageFormSelection();
            };

            view.ObjectPropertyChanged += View_ObjectPropertyChanged;

            view.AddMassnahme += View_AddMassnahme;
            view.DeleteMassnahme += View_DeleteMassnahme;

            view.StationRangeNeeded += View_StationRangeNeeded;

            view.RemoveObjectsFromOrder += View_RemoveObjectsFromOrder;

            // Toggles the code table window, then shows the table for the station selected at that
            // moment.
            view.OpenKodeTable += () =>
            {
                CodeDisplayManager.Instance.ToggleTableForm();
                SetTableForCurrentDamageKode();
            };

            view.EditOrder += () =>
            {
                // Edits order data and the shared Dates in a modal child dialog. The view is then
                // told to refresh its order header.
                var f = new OrderDataView(Order, Dates, Data.Select(x => x.Abwasser));
                f.ShowDialog((Form)view);

                view.OrderMainDataUpdated();
            };

            view.RenovationScopeChanged += View_RenovationScopeChanged;

            view.SelectedMassnahmeChanged += e => SelectedMassnahme = e;
            f.StartDamageCalculator += () =>
            {
                // Passes only objects that have inspection data, then pushes the current selection
                // so the calculator opens on the current object and damage.
                damageManager.OpenDamageForm(this.ParentStammdaten.Parent.Parent, Data.Select(x => x.Inspizierte).Where(x => x != null));
                refreshDamageFormSelection();
            };
        }

        void refreshDamageFormSelection()
        {
            // For pipes without their own inspection, the upstream inspection is used, the same
            // fallback as in PopulatePipeStations.
            var insp = this.SelectedObject?.Inspizierte ?? this.SelectedObject?.PipeInspizierteUpstream;
            var damage = this.SelectedDamage;
            damageManager.SetSelected(insp, damage);
        }

        /// <summary>
        /// Fills obj.Range for the chosen renovation scope. Scopes "1" and "2" get a start and an
        /// end station; any other scope gets only a start. Nothing is set when no object is
        /// selected.
        /// </summary>
        private void View_RenovationScopeChanged(RenovationScopeEventArgs obj)
        {
            if (SelectedObject == null) return;

            // During a rebinding, the range is read back from the measure's stored location data
            // rather than recomputed. A stored value whose IsSet flag is false becomes null, so
            // the view shows an empty field instead of 0.
            if (changingBindingFacade)
            {
                // ensure binding
                switch(obj.Scope)
                {
                    case "1":
                    case "2":
                        double? start = SelectedMassnahme?.Lagedaten?.StationierungAnfang;
                        double? end = SelectedMassnahme?.Lagedaten?.StationierungEnde;
                        if (SelectedMassnahme?.Lagedaten?.StationierungAnfangIsSet == false)
                            start = null;
                        if (SelectedMassnahme?.Lagedaten?.StationierungEndeIsSet == false)
                            end = null;

                        obj.Range = new StationRangeEventArgs()
                        { 
                            StartStation = start,
                            EndStation = end,
                        };
                        break;
                    default:
                        double? p = SelectedMassnahme?.Lagedaten?.StationierungAnfang;
                        if (SelectedMassnahme?.Lagedaten?.StationierungAnfangIsSet == false)
                            p = null;

                        obj.Range = new StationRangeEventArgs()
                        {
                            StartStation = p
                        };
                        break;
                }
            }
            else
            {
                // On a user's change of scope, the range is reset to the extent of the object's
                // inspection. For example, pipe damages at stations 0.0, 12.5 and 37.8 give a
                // start of 0 and an end of 37.8.
                switch (obj.Scope)
                {
                    case "1":
                    case "2":
                        double minStation = 0;
                        double maxStation = 0;
                        var iaa = SelectedObject.Inspizierte ?? SelectedObject.PipeInspizierteUpstream;
                        // Without inspection data, obj.Range is left untouched.
                        if (iaa == null) return;


                        if (SelectedObject.IsObjectPipe)
                        {
                            var rZustands = (iaa.OptischeInspektion?.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)?.RZustands;
                            // An inspection with no damage states keeps both bounds at 0.
                            if (rZustands != null && rZustands.Any())
                            {
                                minStation = rZustands.Min(x => x.Station);
                                maxStation = rZustands.Max(x => x.Station);
                            }
                        }
                        if (SelectedObject.IsObjectShaft)
                        {
                            var kZustands = (iaa.OptischeInspektion?.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten)?.KZustands;
                            if (kZustands != null && kZustands.Any())
                            {
                                // Shafts are measured by vertical position instead of station
                                // along the pipe.
                                minStation = kZustands.Min(x => x.VertikaleLage);
                                maxStation = kZustands.Max(x => x.VertikaleLage);
                            }
                        }

                        double? e = maxStation;

                        obj.Range = new StationRangeEventArgs()
                        {
                            StartStation = minStation,
                            EndStation = e,
                        };
                        break;
                    default:
                        // Point-like scopes start at the measure's stored start station, or at 0
                        // when it has no location data.
                        obj.Range = new StationRangeEventArgs()
                        {
                            StartStation = SelectedMassnahme.Lagedaten?.StationierungAnfang ?? 0,
                        };
                        break;
                }
            }
        }

        /// <summary>
        /// Any property change whose value is a numeric string is written to the plant's
        /// ArtMassnahme, whatever property raised it. For example, "3" stores 3. Empty, non-string
        /// or non-numeric values are ignored.
        /// </summary>
        private void View_ObjectPropertyChanged(ObjectPropertyChangedEventArgs obj)
        {
            string content = obj.Value as string;
            if (string.IsNullOrEmpty(content)) return;

            int artEbene2 = 0;
            if (!string.IsNullOrEmpty(content) && int.TryParse(content, out artEbene2))
            {
                SelectedObject.Abwasser.Sanierung.ArtMassnahme = artEbene2;
            }
        }


        /// <summary>
        /// Shows the classification text for the selected station's code. When no station is
        /// selected or the station has no code, the description is cleared.
        /// </summary>
        private void UpdateCodeDescription()
        {
            string text = "";
            var station = view.GetSelectedStation();
            if (station != null)
                if (!string.IsNullOrEmpty(station.Code))
                {
                    var desc = ClassificationManager.GetCodeDescription(station.Inspizierte, station.Code, "", "");

                    text = desc;
                }

            view.SetCodeDescription(text);
        }


        /// <summary>
        /// Keeps the code table window on the selected damage. With no station selected, the image
        /// is reset with empty codes, and the description is left as it was.
        /// </summary>
        private void SetTableForCurrentDamageKode()
        {
            var station = view.GetSelectedStation();
            if (station == null)
            {
                CodeDisplayManager.Instance.SetTableImageForCurrentDamage(null, "", "", "");
                return;
            }

            var code = station.Code;
            var ch1 = station.Ch1;
            var ch2 = station.Ch2;

            CodeDisplayManager.Instance.SetTableImageForCurrentDamage(station.Inspizierte, code, ch1, ch2);
            UpdateCodeDescription();
        }


        /// <summary>
        /// Detaches each object from this order in the data model and drops it from Data, then
        /// reloads the list, which also clears the selection.
        /// </summary>
        private void View_RemoveObjectsFromOrder(IEnumerable<SingleObject> objs)
        {
            foreach (var item in objs)
            {
                item.Abwasser.RemoveObjectFromOrder(Order.Auftragskennung);
                Data.Remove(item);
            }

            PopulateObjects();
        }

        private void UseExistingOrder(Auftrag order)
        {
            Order = order;
            // Takes the common dates from the first object that has any measures, and from that
            // object's first measure, whichever order that measure belongs to. Each date is copied
            // only when its IsSet flag is true.
            foreach (SingleObject sew in Data)
            {
                if (sew?.Abwasser?.Sanierung?.Massnahmes.Count > 0)
                {
                    var fs = sew.Abwasser.Sanierung.Massnahmes.First();

                    if (fs.AuftragskennungIsSet)
                        Dates.Ausfuehrungsbeginn = fs.Ausfuehrungsbeginn;
                    if (fs.AusfuehrungsendeIsSet)
                        Dates.Ausfuehrungsende = fs.Ausfuehrungsende;
                    if (fs.AbnahmedatumIsSet)
                        Dates.Abnahmedatum = fs.Abnahmedatum;
                    if (fs.GewaehrleistungsendeIsSet)
                        Dates.Gewaehrleistungsende = fs.Gewaehrleistungsende;

                    break;
                }
            }

            // Registers the order with the positions store only if it is not already there, so
            // reopening an order does not add it twice.
            if (!ParentStammdaten.Parent.Parent.OrdersPositions.IsOrderAdded(order.Auftragskennung))
                ParentStammdaten.Parent.Parent.OrdersPositions.AddOrder(order.Auftragskennung);
        }

        private void CreateNewOrder()
        {
            var parent = this.ParentStammdaten;
            // The new order is created under the master data and registered for positions right
            // away, before any measures refer to it.
            Order = parent.CreateOrder();
            ParentStammdaten.Parent.Parent.OrdersPositions.AddOrder(Order.Auftragskennung);
        }

        private void InitializeData()
        {
            view.Initialize(Order, SelectedMassnahmeBinding);

            PopulateObjects();
        }

        /// <summary>
        /// Makes sure each object can be edited for this order. A missing Sanierung is created, an
        /// unset ArtMassnahme gets the default 7, and an object without a measure for this order
        /// gets one with empty values. After this step, every object in Data has at least one
        /// measure in this order.
        /// </summary>
        private void CreateDefaultMassnahmes()
        {
            if (Data != null)
                foreach (var x in Data)
                {
                    if (x.Abwasser.Sanierung == null)
                    {
                        x.Abwasser.Sanierung = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierung(x.Abwasser);
                    }

                    // default value
                    if (!x.Abwasser.Sanierung.ArtMassnahmeIsSet)
                        x.Abwasser.Sanierung.ArtMassnahme = 7;

                    if (!x.Abwasser.Sanierung.Massnahmes
                            .Where(x => x.Auftragskennung == this.Order.Auftragskennung)
                            .Any())
                    {
                        CreateMassnahmeForObject(x.Abwasser);
                    }
                }
        }


        private void PopulateObjects()
        {
            // The selection is cleared before the list is replaced, so no selection points at an
            // object that may have been removed.
            SelectedObject = null;
            view.SetObjects(Data);
        }

        private void View_AddMassnahme()
        {
            if (SelectedObject == null) return;
            // The current measure is passed as the source, so the new measure copies its values
            // and position associations.
            CreateMassnahmeForObject(SelectedObject.Abwasser, SelectedMassnahme);
        }

        private void View_DeleteMassnahme()
        {
            if (SelectedObject == null) return;
            if (SelectedMassnahme == null) return;

            DeleteMassnahmeForObject(SelectedObject.Abwasser, SelectedMassnahme);
        }

        /// <summary>
        /// Removes the measure and selects a neighbour in this order's list. With [A, B, C],
        /// deleting C selects B and deleting B selects C. Deleting A, or the only measure, leaves
        /// no selection, because index 0 is not accepted as a target.
        /// </summary>
        private void DeleteMassnahmeForObject(AbwassertechnischeAnlagen ab, Massnahme m)
        {
            var mms = ab.Sanierung.Massnahmes
                .Where(x => x.Auftragskennung == Order.Auftragskennung)
                .ToList();

            // Deleting the last entry moves the index back by one, so it points at the entry that
            // will then be last.
            int prevIndex = mms.IndexOf(m);
            if (prevIndex + 1 == mms.Count)
                prevIndex--;

            ab.Sanierung.Massnahmes.Remove(m);

            mms.Remove(m);

            view.SetMassnahmen(mms);
            view.SelectedMassnahme = prevIndex > 0 ? mms.ElementAt(prevIndex) : null;
            // The controller's selection is read back from the view so that both agree, which also
            // rebinds the measure editor.
            SelectedMassnahme = view.SelectedMassnahme;
        }

        /// <summary>
        /// Builds a new measure for this order on the plant and makes it the selected one. The new
        /// measure gets the common dates, a profile code taken from an edge's profile type,
        /// location data starting at station 0, and empty material values.
        /// </summary>
        private void CreateMassnahmeForObject(AbwassertechnischeAnlagen ab, Massnahme source = null)
        {
            var massnahme = ab.CreateMassnahme(Order);
            massnahme.Ausfuehrungsbeginn = Dates.Ausfuehrungsbeginn;
            massnahme.Ausfuehrungsende = Dates.Ausfuehrungsende;
            massnahme.Abnahmedatum = Dates.Abnahmedatum;
            massnahme.Gewaehrleistungsende = Dates.Gewaehrleistungsende;


            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante kante = ab?.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
            if (kante?.Profil?.ProfilartIsSet ?? false)
            {
                int p = kante.Profil.Profilart;
                // The profile type is stored as a string. For example, profile type 1 becomes "1".
                massnahme.Profilkennziffer_Bauteilform = p.ToString();
            }

            var lagedaten = new Lagedaten(massnahme);
            massnahme.Lagedaten = lagedaten;
            lagedaten.StationierungAnfang = 0;
            if(kante != null)
            {
                // Edges get documentation direction "O". Other object kinds keep the default of
                // their location data.
                lagedaten.Dokumentationsrichtung = "O";
            }

            var mkennwert = new Materialkennwerte(massnahme);
            massnahme.Materialkennwerte = mkennwert;

            if (source != null)
            {
                // The bound facade still wraps the source measure, because SelectedMassnahme
                // changes only at the end of this method. Its values are copied into the new
                // measure.
                if (SelectedMassnahmeBinding.DataSource is MassnahmeFacade facade)
                    facade.CopyValuesTo(massnahme);

                // Copies the source measure's position assignments for this object to the new
                // measure, keyed by object id and measure names.
                positionsController.PositionAssociations.AddPositionsFromExistingMassnahme(SelectedObjectId, massnahme.BezeichnungMassnahme, source.BezeichnungMassnahme);
            }


            // The list is re-read from the plant so that it includes the measure just added.
            var mms = ab.Sanierung.Massnahmes.Where(x => x.Auftragskennung == Order.Auftragskennung).ToArray();

            view.SetMassnahmen(mms);
            view.SelectedMassnahme = massnahme;

            SelectedMassnahme = massnahme;
        }


        /// <summary>
        /// Fills arg with the station range for the damages selected in the view. With several
        /// stations, the lowest and highest values become the start and the end; for example, 3.2,
        /// 7.9 and 5.0 give 3.2 and 7.9. With one station, its position is used, extended to the
        /// matching end or start when it is part of a line damage.
        /// </summary>
        private void View_StationRangeNeeded(StationRangeEventArgs arg) // Auf Grundlage der ausgewählten Station Min / Max berechnen
        {
            if (!arg.SelectedStations.Any()) return;

            double minStation = 0;
            double maxStation = 0;

            // Selections of pipe and shaft states can mix here, because each item is mapped to its
            // station or its vertical position.
            if (arg.SelectedStations.Count() > 1)
            {
                Func<object, double?> act = o =>
                {
                    var pipe = o as RZustand;
                    var shaft = o as KZustand;

                    if (pipe != null) return pipe.Station;
                    if (shaft != null) return shaft.VertikaleLage;
                    return null;
                };

                List<double> values = new List<double>();
                foreach (var item in arg.SelectedStations)
                {
                    var val = act.Invoke(item);
                    if (val == null) continue;
                    values.Add(val.Value);
                }

                // Fewer than two usable values leave both bounds at 0, and those zeros are still
                // written below.
                if (values.Any() && values.Count > 1)
                {
                    minStation = values.Min();
                    maxStation = values.Max();

                    arg.StartStation = minStation;
                    arg.EndStation = maxStation;
                }
            }
            else
            {
                // Selection is single

                RZustand selectedPipeStation = arg.SelectedStations.First() as RZustand;
                KZustand selectedShaftStation = arg.SelectedStations.First() as KZustand;

                InspizierteAbwassertechnischeAnlagen parentObject = null;
                if (selectedPipeStation != null)
                {
                    // Copies the damage's from/to positions only when they are set, so unset
                    // positions keep whatever arg already holds.
                    parentObject = selectedPipeStation.Parent.Parent.Parent;
                    if (selectedPipeStation.PositionVonIsSet) arg.PositionFrom = selectedPipeStation.PositionVon;
                    if (selectedPipeStation.PositionBisIsSet) arg.PositionTo = selectedPipeStation.PositionBis;
                }
                else if (selectedShaftStation != null)
                {
                    parentObject = selectedShaftStation.Parent.Parent.Parent;
                    if (selectedShaftStation.PositionVonIsSet) arg.PositionFrom = selectedShaftStation.PositionVon;
                    if (selectedShaftStation.PositionBisIsSet) arg.PositionTo = selectedShaftStation.PositionBis;
                }

                minStation = 0;
                maxStation = 0;

                if (selectedPipeStation != null)
                {
                    minStation = selectedPipeStation.Station;
                    maxStation = minStation;

                    if (StationsForCurrentObjectPipe.Any())
                    {
                        // For a line damage start, the end is its matching end station. If no
                        // match is found, the highest station of the object is used.
                        if (PipeHelper.IsLineDamageStart(selectedPipeStation))
                        {
                            var end = PipeHelper.FindLineDamageEnd(selectedPipeStation, StationsForCurrentObjectPipe);
                            maxStation = end?.Station ?? StationsForCurrentObjectPipe.Max(x => x.Station);
                        }
                        else if (PipeHelper.IsLineDamageEnd(selectedPipeStation))
                        {
                            // For a line damage end, the range starts at the matching start, or
                            // stays at the end station itself when no start is found.
                            var start = PipeHelper.FindLineDamageStart(selectedPipeStation, StationsForCurrentObjectPipe);
                            minStation = start?.Station ?? minStation;
                        }
                    }
                }

                if (selectedShaftStation != null)
                {
                    // Shafts use the same line-damage rules, with vertical position taking the
                    // place of station.
                    minStation = selectedShaftStation.VertikaleLage;
                    maxStation = minStation;

                    if (StationsForCurrentObjectShaft.Any())
                    {
                        if (ShaftHelper.IsLineDamageStart(selectedShaftStation))
                        {
                            var end = ShaftHelper.FindLineDamageEnd(selectedShaftStation, StationsForCurrentObjectShaft);
                            maxStation = end?.VertikaleLage ?? StationsForCurrentObjectShaft.Max(x => x.VertikaleLage);
                        }
                        else if (ShaftHelper.IsLineDamageEnd(selectedShaftStation))
                        {
                            var start = ShaftHelper.FindLineDamageStart(selectedShaftStation, StationsForCurrentObjectShaft);
                            minStation = start?.VertikaleLage ?? minStation;
                        }
                    }
                }
            }

            arg.StartStation = minStation;

            // Scopes 3, 4 and 5 get only a start station. Every other scope, and the case of no
            // measure (-1), also gets the end station.
            switch (this.SelectedMassnahme?.Sanierungsumfang ?? -1)
            {
                case 3:
                case 4:
                case 5:
                    break;
                default:
                    arg.EndStation = maxStation;
                    break;
            }

            // Refreshes the code table for the selected station after the range is computed.
            SetTableForCurrentDamageKode();
        }


        /// <summary>
        /// Rebuilds everything that depends on the selected object: the station lists, the
        /// structural-part choices, this order's measures and the station table. A null object
        /// clears the measure data instead.
        /// </summary>
        private void SelectedObjectSet()
        {
            view.ClearStations();

            if (SelectedObject == null)
            {
                view.ClearMassnahmeData();
            }
            else
            {
                // Objektart 1 is treated as a pipe and 2 as a shaft. Any other value keeps the
                // data source of the previous selection.
                switch (this.SelectedObject.Abwasser.Objektart)
                {
                    case 1:
                        CurrentDataSource = PipeDataSource.Instance;
                        break;
                    case 2:
                        CurrentDataSource = ShaftDataSource.Instance;
                        break;
                }
                view.SetBauwerksTeilItems(CurrentDataSource.GetBauwerksteil().Select(x => new Tuple<string, string>(x.ValueText, x.ValueDescription)).ToList());

                if (SelectedObject.Abwasser.Sanierung == null)
                    SelectedObject.Abwasser.Sanierung = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierung(SelectedObject.Abwasser);

                var massnahmen = SelectedObject.Abwasser.Sanierung.Massnahmes
                    .Where(x => x.Auftragskennung == Order.Auftragskennung)
                    .ToList();
                view.SetMassnahmen(massnahmen);

                // Selects the first measure of this order, or none if there is no measure. The
                // setter then rebinds the facade before the view's selection is synced on the next
                // line.
                SelectedMassnahme = massnahmen.FirstOrDefault();
                view.SelectedMassnahme = SelectedMassnahme;

                if (SelectedObject.Abwasser.Objektart == 1)
                    PopulatePipeStations();
                else
                    PopulateShaftStations();
            }
        }

        /// <summary>
        /// Binds the measure editor to a facade over the selected measure. With no measure, a
        /// detached placeholder with empty location and material data is bound, so the bound
        /// controls still have an object to read from.
        /// </summary>
        private void SelectedMassnahmeSet()
        {
            var m = SelectedMassnahme;
            if (m == null)
            {
                m = new Massnahme(null);
                m.Lagedaten = new Lagedaten(m);
                m.Materialkennwerte = new Materialkennwerte(m);
            }

            var f = new MassnahmeFacade(m);

            // freeze
            changingBindingFacade = true;
            SelectedMassnahmeBinding.DataSource = f;
            changingBindingFacade = false;

            // Editing is enabled only when both an object and a real measure are selected, so the
            // placeholder cannot be edited.
            view.SetMassnahmeDataEnabledState(SelectedObject != null && SelectedMassnahme != null);
        }

        /// <summary>
        /// Reloads the damage states of the selected pipe, using the upstream inspection when the
        /// pipe has none of its own. Both lists are cleared first, so a shaft's states never linger
        /// after switching to a pipe.
        /// </summary>
        private void PopulatePipeStations()
        {
            this.StationsForCurrentObjectPipe.Clear();
            this.StationsForCurrentObjectShaft.Clear();

            var iaa = SelectedObject.Inspizierte ?? SelectedObject.PipeInspizierteUpstream;
            if (iaa == null)
            {
                // Without inspection data, the station list stays empty and the code table is
                // cleared, because no station can be selected.
                SetTableForCurrentDamageKode();
                return;
            }

            var opt = iaa.OptischeInspektion;
            var r = opt.Auswahlelement as Rohrleitung;
            var rgr = r.RGrunddaten;

            foreach (var item in r.RZustands)
            {
                this.StationsForCurrentObjectPipe.Add(item);
            }

            // The view gets the pipe itself along with its states, and the cached list is what
            // View_StationRangeNeeded searches for line damage ends.
            view.SetPipeStations(r, StationsForCurrentObjectPipe);

            SetTableForCurrentDamageKode();
        }

        /// <summary>
        /// Reloads the damage states of the selected shaft. Unlike pipes, shafts use only their own
        /// inspection, with no upstream fallback.
        /// </summary>
        private void PopulateShaftStations()
        {
            this.StationsForCurrentObjectPipe.Clear();
            this.StationsForCurrentObjectShaft.Clear();

            var iaa = SelectedObject.Inspizierte;
            if (iaa == null)
            {
                SetTableForCurrentDamageKode();
                return;
            }

            var opt = iaa.OptischeInspektion;
            var r = opt.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten;

            foreach (var item in r.KZustands)
            {
                this.StationsForCurrentObjectShaft.Add(item);
            }

            view.SetShaftStations(r, StationsForCurrentObjectShaft);

            SetTableForCurrentDamageKode();
        }
    }
}
