/*
 * Keeps one shared filter state for the inventory views: the main object type, an optional
 * subtype, and the selected town parts and streets. Code can change the state through the setters,
 * and the user can change it through the GlobalFilterView. Changes made in code are pushed back to
 * the view, and then FilterChanged is raised. Changes made by the user are copied in from the
 * view's CurrentData without refreshing the view again. Consumers ask the Is...Included methods
 * for each record, and an empty town or street list means no restriction.
 */
using Inventory.View.GlobalFilter;
using MyLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Inventory.Filters
{
    public class DataFilter
    {
        /// <summary>
        /// The single instance. It is created lazily by Instance and dropped by Clear.
        /// </summary>
        private static DataFilter _this;
        private GlobalFilterView view;
        public static DataFilter Instance
        {
            get {
                if (_this == null)
                    _this = new DataFilter();
                return _this;
            }
        }

        /// <summary>
        /// Sentinel subtype meaning that no subtype restriction applies, so no subtype enum value
        /// may equal -1.
        /// </summary>
        public static readonly int AllSubtypesIncluded = -1;

        /// <summary>
        /// An empty list means every town part passes IsTownIncluded. The street list works the
        /// same way.
        /// </summary>
        private List<string> __selectedTownParts = new List<string>();
        private List<string> __selectedStreets = new List<string>();

        public MainObjects CurrentMainObject { get; private set; }
        public int Subtype { get; private set; }
        public IEnumerable<string> SelectedTownParts { get => __selectedTownParts; }
        public IEnumerable<string> SelectedStreets { get => __selectedStreets; }

        public event Action FilterChanged;

        /// <summary>
        /// A new instance starts with pipes of every subtype and no town or street restriction.
        /// </summary>
        private DataFilter()
        {
            CurrentMainObject = MainObjects.PIPE;
            Subtype = AllSubtypesIncluded;
        }

        /// <summary>
        /// Must run before any setter, because OnFilterChanged calls view.RefreshSelection and
        /// would otherwise dereference a null view.
        /// </summary>
        public void Initialize(GlobalFilterView view)
        {
            this.view = view;
            view.UserChange += View_UserChange;
        }

        /// <summary>
        /// Drops the instance and all FilterChanged subscribers, so the next Instance call builds a
        /// fresh filter with the constructor defaults.
        /// </summary>
        public static void Clear()
        {
            if (_this != null)
            {
                _this.FilterChanged = null;
                _this = null;
            }
        }

        /// <summary>
        /// Choosing only a main type resets Subtype to AllSubtypesIncluded.
        /// </summary>
        public void SetType(MainObjects main)
        {
            setType(main, AllSubtypesIncluded);
            OnFilterChanged();
        }

        public void SetPipes(PipeSubtypes pipe)
        {
            setType(MainObjects.PIPE, (int)pipe);
            OnFilterChanged();
        }

        public void SetShafts(ShaftSubtypes shaft)
        {
            setType(MainObjects.SHAFT, (int)shaft);
            OnFilterChanged();
        }

        /// <summary>
        /// The enum setters route through here and pass the enum value as its int.
        /// </summary>
        private void setType(MainObjects main, int subtype)
        {
            CurrentMainObject = main;
            Subtype = subtype;
            OnFilterChanged();
        }

        /// <summary>
        /// Adding a town part that is already selected does not add a duplicate, but the change
        /// event is still raised.
        /// </summary>
        public void AddTownPart(string town)
        {
            if (!SelectedTownParts.Contains(town))
                __selectedTownParts.Add(town);
            OnFilterChanged();
        }

        public void RemoveTownPart(string town)
        {
            __selectedTownParts.Remove(town);
            OnFilterChanged();
        }

        public void AddStreet(string street)
        {
            if (!SelectedStreets.Contains(street))
                __selectedStreets.Add(street);
            OnFilterChanged();
        }

        public void RemoveStreet(string street)
        {
            __selectedStreets.Remove(street);
            OnFilterChanged();
        }

        /// <summary>
        /// Clearing the selection means all town parts, because of the empty-list rule.
        /// </summary>
        public void SetAllTownParts()
        {
            __selectedTownParts.Clear();
            OnFilterChanged();
        }

        public void SetAllStreets()
        {
            __selectedStreets.Clear();
            OnFilterChanged();
        }

        /// <summary>
        /// Replaces the whole selection. Calling it with no arguments behaves like SetAllTownParts.
        /// </summary>
        public void SetTownParts(params string[] towns)
        {
            __selectedTownParts.Clear();
            __selectedTownParts.AddRange(towns.ToArray());
            OnFilterChanged();
        }

        public void SetStreets(params string[] streets)
        {
            __selectedStreets.Clear();
            __selectedStreets.AddRange(streets.ToArray());
            OnFilterChanged();
        }

        public bool IsTypeIncluded(int type)
        {
            return type == (int)CurrentMainObject;
        }

        /// <summary>
        /// Checks only the subtype number and not CurrentMainObject. The enum overloads below also
        /// require the matching main type.
        /// </summary>
        public bool IsSubtypeIncluded(int t)
        {
            if (Subtype == AllSubtypesIncluded) return true;
            return Subtype == t;
        }

        public bool IsSubtypeIncluded(PipeSubtypes pipe)
        {
            if (CurrentMainObject != MainObjects.PIPE) return false;
            if (Subtype == AllSubtypesIncluded) return true;
            return Subtype == (int)pipe;
        }

        public bool IsSubtypeIncluded(ShaftSubtypes shaft)
        {
            if (CurrentMainObject != MainObjects.SHAFT) return false;
            if (Subtype == AllSubtypesIncluded) return true;
            return Subtype == (int)shaft;
        }

        /// <summary>
        /// For example, with no town parts selected, any name (even null) returns true. With one
        /// town part selected, only that exact string returns true.
        /// </summary>
        public bool IsTownIncluded(string town)
        {
            if (__selectedTownParts.Count == 0) return true;
            return SelectedTownParts.Contains(town);
        }

        public bool IsStreetIncluded(string street)
        {
            if (__selectedStreets.Count == 0) return true;
            return SelectedStreets.Contains(street);
        }

        /// <summary>
        /// The view is refreshed only when the change came from code. Refreshing it after a change
        /// that came from the view itself would echo the selection back.
        /// </summary>
        private void OnFilterChanged(bool updateGlobalFilter = true)
        {
            if (updateGlobalFilter)
                view.RefreshSelection();
            FilterChanged?.Invoke();
        }

        /// <summary>
        /// Rebuilds the whole state from the view's CurrentData, replacing the type, the subtype
        /// and both lists rather than merging them.
        /// </summary>
        private void View_UserChange()
        {
            FilterChangedEventArgs args = view.CurrentData;
            CurrentMainObject = args.Type;
            Subtype = args.Subtype;
            __selectedTownParts.Clear();
            __selectedStreets.Clear();
            if (args.Towns.Count != 0)
                __selectedTownParts.AddRange(args.Towns.ToArray());
            if (args.Streets.Count != 0)
                __selectedStreets.AddRange(args.Streets.ToArray());
            OnFilterChanged(false);
        }

        /// <summary>
        /// Refresh filter for the sewage network
        /// </summary>
        public void Refresh()
        {
            // Passes Manager.Instance.IsybauManager.Identifikation to the view, then rereads the
            // view's state as if the user had changed it.
            view.IsybauStructureUpdate(Manager.Instance.IsybauManager.Identifikation);
            View_UserChange();
        }
    }
}
