/*
 * Rebuilds names after a change to the selected main element or to a connection element.
 * UpdateName refreshes the selected element's name through ConnectionNameManager. If a connection
 * path is selected, it then refreshes that path's element properties and the names of all
 * connection paths. The handlers react only to "Name" on main elements, and to "Name" or
 * "ShaftKind" on connection elements.
 */
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.Controllers;
using BrameFen.Networks;

namespace BrameFen.Views.KSoptModels
{
    class NameUpdateManager
    {
        BrameFen.CADModels.Views.MainWindow.KSoptModels.KSoptModel model;
        ConnectionNameManager connectionNameManager;
        bool isUpdating;
        public NameUpdateManager(BrameFen.CADModels.Views.MainWindow.KSoptModels.KSoptModel model)
        {
            this.model = model;
            connectionNameManager = new ConnectionNameManager();
        }
        public void RefreshNames()
        {
            UpdateName();
        }
        void MainElements_SelectedElementPropertyChanged(SewageElementWrapper arg1, string arg2)
        {
            var propertyName = arg2;
            switch (propertyName)
            {
                case "Name":
                    UpdateName();
                    break;
            }
        }
        void ConnectionElements_SelectedConnectionElementPropertyChanged(SewageElementWrapper arg1, string arg2)
        {
            var propertyName = arg2;
            switch (propertyName)
            {
                case "Name":
                case "ShaftKind":
                    UpdateName();
                    break;
            }
        }

        void UpdateName()
        {
            // A call made while an update is already running returns at once, so refreshes
            // triggered during the update do not start another pass.
            if (isUpdating)
            {
                return;
            }
            isUpdating = true;
            var network = model.CurrentNetwork;

            connectionNameManager.RefreshName(network, model.MainElements.SelectedElement?.Element);

            var connectionElements = model.ConnectionElements.SelectedConnectionPath?.Elements;

            // With no connection path selected, only the main element's name is refreshed.
            if (connectionElements == null)
            {
                isUpdating = false;
                return;
            }
            foreach (var item in connectionElements)
            {
                item.RefreshProperties();
            }
            foreach (var item in model.ConnectionElements.ConnectionPaths)
            {
                item.RefreshName();
            }
            isUpdating = false;
        }
    }
}
