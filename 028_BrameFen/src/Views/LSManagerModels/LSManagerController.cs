/*
 * Shows a modal window listing the drawing's longitudinal sections and whether each one has a
 * sewage row for the given network. Show creates a controller for one network and the manager's
 * current document, fills the model with the sections and preselects the current one. The view's
 * events add the network to the selected section, remove it, create a new section or zoom to it.
 * After an add or remove, the item's HasSewageRow flag is updated in place, and the list is
 * rebuilt only after a new section is created.
 */
using Bricscad.ApplicationServices;
using C123InteropWrapper;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BrameFen.Networks;
using BrameFen.Views.KSoptModels;
using BrameFen.CADModels;
using LSection = BrameFen.CADModels.LSection;

namespace BrameFen.Views.LSManagerModels
{
    class LSManagerController
    {
        LSManagerModel model;
        Bricscad.ApplicationServices.Document doc;
        SewageNetwork network;
        DwgDataManager? dataManager;

        private LSManagerController()
        {
            
        }

        public static void Show(DwgDataManager mgr,SewageNetwork network)
        {
            var controller = new LSManagerController();
            controller.dataManager = mgr;
            controller.doc = mgr.CurrentDocument;
            controller.show(controller.doc, network);
        }

        /// <summary>
        /// Event handlers must be attached before ShowModalWindow, which blocks until the window
        /// closes.
        /// </summary>
        private void show(Bricscad.ApplicationServices.Document doc, SewageNetwork network)
        {
            this.doc = doc;
            this.network = network;
            model = new LSManagerModel();
            updateLS();

            var view = new LSManagerView { DataContext = model };
            // The lambdas read model.SelectedItem when the event fires, so the current selection
            // is used, not the one at wiring time.
            view.AddToCurrentLS += () => appendToLS(model.SelectedItem);
            view.RemoveFromCurrentLS += () => removeFromLS(model.SelectedItem);
            view.CreateNewLS += createLS;
            view.FocusCurrentLS += () => focusToLS(model.SelectedItem);
            Application.ShowModalWindow(view);
        }

        /// <summary>
        /// Makes each section active in the COM wrapper in turn to read its description and
        /// sewage-row flag, so the last section listed is left active in the wrapper; the using
        /// disposes the wrapper after the list is filled.
        /// </summary>
        static void populateNetworkLS(SewageNetwork network, List<LSectionItem> sections)
        {
            using var ls = LSection.LSCOMWrapper.CreateWrapper();
            var allLS = LSection.LSManager.GetAllLS();

            sections.AddRange(allLS.Select(x =>
            {
                ls.Sect.SetActiveLSect((short)x);
                var ldesc = ls.Sect.Description;
                var item = new LSectionItem
                {
                    LSIndex = x,
                    Name = ldesc,
                    HasSewageRow = LSection.LSManager.DoesLSHaveSewageRowForNetwork(ls, (short)x, network.Id)
                };
                return item;
            }));
        }

        /// <summary>
        /// Returns null when no section is current; otherwise the current index must be among the
        /// listed sections, since First throws when nothing matches.
        /// </summary>
        static LSectionItem? getCurrentItem(IEnumerable<LSectionItem> sections)
        {
            LSectionItem? item = null;
            var selectedLS = LSection.LSManager.GetCurrentLS(true);
            if (selectedLS.HasValue)
                item = sections.First(x => x.LSIndex == selectedLS.Value);
            return item;
        }

        /// <summary>
        /// Replaces the whole Sections collection and selection, so the view rebinds to a fresh
        /// list.
        /// </summary>
        void updateLS()
        {
            var sections = new List<LSectionItem>();
            populateNetworkLS(network, sections);
            var selectedItem = getCurrentItem(sections);

            model.Sections = new ObservableCollection<LSectionItem>(sections);
            model.SelectedItem = selectedItem;
        }
        /// <summary>
        /// The list is rebuilt only when AddNewLS returns an index.
        /// </summary>
        private void createLS()
        {
            var newLSIndex = LSection.LSManager.AddNewLS(doc, network);
            if (newLSIndex != null)
            {
                updateLS();
            }
        }

        /// <summary>
        /// Works on model.SelectedItem, not the parameter. After removing the network, it refreshes
        /// the section and then every network in it, and clears the flag locally instead of
        /// rebuilding the list.
        /// </summary>
        private void removeFromLS(LSectionItem section)
        {
            if (model.SelectedItem == null)
                return;
            var ls = model.SelectedItem.LSIndex;
            LSection.LSManager.RemoveFromLS(doc,network, ls);
            LSection.LSManager.RefreshLS(doc, network);
            LSection.LSManager.RefreshAllNetworksInLS(doc,dataManager, ls);
            var item = model.Sections.First(x => x.LSIndex == ls);
            item.HasSewageRow = false;
        }
        /// <summary>
        /// Adding refreshes all networks in the section and sets the flag locally.
        /// </summary>
        private void appendToLS(LSectionItem section)
        {
            if (model.SelectedItem == null)
                return;
            var ls = model.SelectedItem.LSIndex;
            LSection.LSManager.AddToExistingLS(doc,network, ls);
            LSection.LSManager.RefreshAllNetworksInLS(doc,dataManager, ls);
            var item = model.Sections.First(x => x.LSIndex == ls);
            item.HasSewageRow = true;
        }
        private void focusToLS(LSectionItem section)
        {
            if (section == null)
                return;
            LSection.LSManager.ZoomLS(section.LSIndex);
        }
        private void selectLS()
        {

        }
    }
    /// <summary>
    /// Bindable state for the window: the section list and the selected section, each raising a
    /// change notification on assignment.
    /// </summary>
    class LSManagerModel : Notify
    {
        private LSectionItem _selectedItem;
        private ObservableCollection<LSectionItem> _sections;

        public ObservableCollection<LSectionItem> Sections
        {
            get => _sections;
            set => OnPropertyChanged(() => _sections = value);
        }
        

        public LSectionItem SelectedItem
        {
            get => _selectedItem;
            set => OnPropertyChanged(() => _selectedItem = value);

        }
    }
}
