/*
 * Contract for keeping sewage networks in the drawing: adding and saving them with optional
 * initial drawing settings, looking them up by id, loading, deleting and closing them, and
 * switching them visible or hidden. The layout members redraw or hide elements of an
 * ISewageNetwork and apply new DrawingSettings to it.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.Networks;
using BrameFen.SewageElements;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

#nullable enable
namespace BrameFen.CADModels
{
    /// <summary>
    /// 1. Handles Network data loading from NOD
    /// 2. Supports multiple networks
    /// </summary>
    public interface IDwgDataManager
    {
        void AddAndSaveNewNetwork(SewageNetwork network, DrawingSettings? initialSettings = null);
        void AssignNetworkId(SewageNetwork network);
        IEnumerable<NetworkData> NetworksInfo { get; }

        bool DoesNetworkExist(int id);
        bool HasNetworkBeenLoaded(int id);

        SewageNetwork GetNetwork(int id);


        void SetNetworkVisible(SewageNetwork network, DrawingSettings settings);
        /// <summary>
        /// One overload takes DrawingSettings explicitly; this one leaves the settings to the
        /// implementation.
        /// </summary>
        void SetNetworkVisible(SewageNetwork network);
        void SetNetworkHidden(SewageNetwork network);

        void SaveNetwork(SewageNetwork network);
        void LoadNetwork(int id);
        void DeleteNetwork(int id);
        void DeleteAllNetworks();


        #region Layout
        /// <summary>
        /// The element list defaults to null, so callers may omit it.
        /// </summary>
        void SetElementHidden(ISewageNetwork network, IEnumerable<SewageElement>? elements = null);
        void RefreshVisualElements(ISewageNetwork network, IEnumerable<SewageElement>? elements = null);
        void RedrawAll(ISewageNetwork network);


        void UpdateSettings(ISewageNetwork network, DrawingSettings settings);
        #endregion

        void CloseNetwork(SewageNetwork network);
    }
}
