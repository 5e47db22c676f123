/*
 * Keeps the sewage networks stored in a drawing in step with what is drawn and highlighted in it.
 * The manager reads the list of all stored networks from the named objects dictionary at
 * construction, but builds a network object and its CadDrawer only when it is created or loaded;
 * drawing, hiding, refreshing and settings calls require that loaded state. Saving, deleting and
 * loading go through SewageNetworkNod. EntityDataManager tags drawn entities with network and
 * element ids, and GetNetworkForEntity reads those tags back to find which network a picked object
 * belongs to. SingleNetwork pairs a loaded network with its drawer and draws a highlight rectangle
 * around one element.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.Networks;
using BrameFen.SewageElements;

using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.DatabaseServices;

using _TALNORIOAttributes;

using CadPlugin.Common;

using KSopt.Exceptions;

using SharedUtilities.GlobalDependencyInjection;

using Color = Teigha.Colors.Color;
using Point2d = Teigha.Geometry.Point2d;
using Point3d = Teigha.Geometry.Point3d;
using Teigha.DatabaseServices.Filters;

namespace BrameFen.CADModels
{
    /// <summary>
    /// Handle reading/writing everything from/to cad file 
    /// </summary>
    public class DwgDataManager
        : IDwgDataManager
    {
        /// <summary>
        /// Holds only networks that were created or loaded in this session, keyed by network id;
        /// anything missing here is treated as not loaded.
        /// </summary>
        private Dictionary<int, SingleNetwork> networks { get; } = new Dictionary<int, SingleNetwork>();
        /// <summary>
        /// Lists every network stored in the drawing, loaded or not, and is kept in step with the
        /// dictionary by SaveNetwork and DeleteNetwork.
        /// </summary>
        private List<NetworkData> _allNetworks = null;

        public IEnumerable<NetworkData> NetworksInfo => _allNetworks;

        public Document CurrentDocument { get; }
        private SewageNetworkNod networkNodManager { get; }
        protected virtual EntityDataManager xdata { get; set; }

        /// <summary>
        /// Fills _allNetworks from the dictionary right away, but leaves networks empty, so every
        /// stored network must go through LoadNetwork before it can be drawn.
        /// </summary>
        public DwgDataManager(Document doc)
        {
            CurrentDocument = doc;
            networkNodManager = new SewageNetworkNod(doc);
            xdata = GlobalDI.Get<EntityDataManager>();
            _allNetworks = networkNodManager.GetAllNetworks().ToList();
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a network that is not loaded; the
        /// null-conditional guards only a null entry.
        /// </summary>
        public void Highlight(SewageNetwork network, int elementId, bool track, bool zoomExtents = false) =>
            networks[network.Id]?.Highlight(CurrentDocument, elementId, track, zoomExtents);
        public void Unhighlight(SewageNetwork network) =>
            networks[network.Id]?.Unhighlight(CurrentDocument);

        /// <summary>
        /// Remove the highlight of a network and save it.
        /// </summary>
        /// <param name="network"></param>
        public void CloseNetwork(SewageNetwork network)
        {
            // Unhighlight runs first so the highlight rectangle is erased before the network is
            // saved.
            networks[network.Id]?.Unhighlight(CurrentDocument);
            SaveNetwork(network);
        }

        public void AssignNetworkId(SewageNetwork network)
        {
            // Ids come from the shared NetworkIdManager singleton, so any id already set on the
            // network is replaced.
            network.Id = NetworkIdManager.Instance.GetNewId();
        }

        /// <summary>
        /// Saves a new network to the dictionary.
        /// </summary>
        /// <param name="network"></param>
        /// <param name="initialSettings"></param>
        public void AddAndSaveNewNetwork(SewageNetwork network, DrawingSettings initialSettings = null)
        {
            AssignNetworkId(network);
            // Null settings fall back to default DrawingSettings, whereas LoadNetwork passes null
            // and reads the layout from the dictionary instead.
            CadDrawer drawer = new CadDrawer(CurrentDocument, network, networkNodManager, initialSettings ?? new DrawingSettings());
            // Dictionary.Add throws if the id is already loaded.
            networks.Add(network.Id, new SingleNetwork(drawer, network));
            _allNetworks.Add(new NetworkData(network.Id, network.Name));
            // Because _allNetworks already holds the entry, SaveNetwork takes its update branch
            // and only rewrites the name before writing to the dictionary.
            SaveNetwork(network);
        }

        public SewageNetwork GetNetwork(int id)
        {
            // The two checks give distinct errors: an id unknown to the drawing, versus a stored
            // network that LoadNetwork has not yet loaded.
            if (!DoesNetworkExist(id)) throw new SewageNetworkManagerException($"Network with id {id} does not exist in the system!");
            if (!HasNetworkBeenLoaded(id)) throw new SewageNetworkManagerException($"Network {id} exists, but first has to be loaded!");
            return networks[id].Network;
        }

        public bool DoesNetworkExist(int id)
        {
            return _allNetworks.Exists(x => x.Id == id);
        }

        public bool HasNetworkBeenLoaded(int id) => networks.ContainsKey(id);

        public DrawingSettings GetSettings(int networkId)
        {
            // Returns null rather than throwing when the network is not loaded.
            if (HasNetworkBeenLoaded(networkId)) return networks[networkId].Drawer.Settings;
            else return null;
        }

        public void SetNetworkVisible(SewageNetwork network) => SetNetworkVisible(network, null);
        public void SetNetworkVisible(SewageNetwork network, DrawingSettings newSettings)
        {
            FailIfNetworkNotLoaded(network);

            var drawer = networks[network.Id].Drawer;
            // Everything drawn is erased first, so new settings apply to a full redraw and no
            // entities drawn with the old settings remain.
            drawer.DeleteAllVisibleEntities();

            if (newSettings != null) drawer.UpdateSettings(newSettings);

            var elements = FilterElements(network.GetAllElements());
            drawer.DrawElements(elements);
        }
        public void SetNetworkHidden(SewageNetwork network)
        {
            FailIfNetworkNotLoaded(network);

            var drawer = networks[network.Id].Drawer;
            // Only the drawn entities are erased; the network stays loaded and stored.
            drawer.DeleteAllVisibleEntities();
        }

        public void SaveNetwork(SewageNetwork network)
        {
            // Adds the summary entry for a network not yet listed, otherwise renames the existing
            // entry, so _allNetworks never holds duplicates of an id.
            if (!DoesNetworkExist(network.Id))
            {
                _allNetworks.Add(new NetworkData(network.Id, network.Name));
            }
            else
            {
                int index = _allNetworks.FindIndex(x => x.Id == network.Id);
                _allNetworks[index].Name = network.Name;
            }
            networkNodManager.SaveNetwork(network);
        }

        /// <summary>
        /// Load network from file. To draw loaded network, have to call SetNetworkVisible(networkId)
        /// </summary>
        public void LoadNetwork(int id)
        {
            if (HasNetworkBeenLoaded(id)) throw new SewageNetworkManagerException("Network has been loaded already!");
            // When the dictionary returns null, nothing is registered and no exception is thrown;
            // later GetNetwork calls then report the network as not loaded.
            var network = networkNodManager.LoadNetwork(id);
            if (network != null)
            {
                CadDrawer drawer = new CadDrawer(CurrentDocument, network, networkNodManager, null);
                // The drawer is built without settings, so its layout has to be read from the
                // dictionary before anything is drawn.
                drawer.LoadLayoutFromNod();
                this.networks.Add(id, new SingleNetwork(drawer, network));
            }
        }

        public void DeleteNetwork(int id)
        {
            // Order matters: the list entry and the dictionary record go first, then any drawn
            // entities are erased and the loaded state dropped; a network that was never loaded
            // only loses its stored record.
            int index = _allNetworks.FindIndex(x => x.Id == id);
            if (index > -1) _allNetworks.RemoveAt(index);
            networkNodManager.DeleteNetwork(id);
            if (networks.TryGetValue(id, out var loaded))
            {
                loaded.Drawer.DeleteAllVisibleEntities();
                networks.Remove(id);
            }
        }

        public void DeleteAllNetworks()
        {
            // ToList takes a copy because DeleteNetwork removes items from _allNetworks while this
            // loop runs.
            foreach (var data in NetworksInfo.ToList()) DeleteNetwork(data.Id);
        }

        private void FailIfNetworkNotLoaded(ISewageNetwork network)
        {
            if (!HasNetworkBeenLoaded(network.Id)) throw new SewageNetworkManagerException("Network doesn't exist! Please add it first.");
        }

        public void SetElementHidden(ISewageNetwork network, IEnumerable<SewageElement> elements = null)
        {
            FailIfNetworkNotLoaded(network);

            // A null list means every element of the network.
            elements ??= network.GetAllElements();
            elements = FilterElements(elements);
            // Erases only the given elements' entities, leaving the rest of the network drawn.
            networks[network.Id].Drawer.DeleteVisibleEntities(elements);
        }

        public void RefreshVisualElements(ISewageNetwork network, IEnumerable<SewageElement> elements = null)
        {
            FailIfNetworkNotLoaded(network);

            elements ??= network.GetAllElements();
            elements = FilterElements(elements);
            // Draws without erasing first, unlike RedrawAll, which calls DrawWithDelete for the
            // whole network.
            networks[network.Id].Drawer.DrawElements(elements);
        }

        public void RedrawAll(ISewageNetwork network)
        {
            FailIfNetworkNotLoaded(network);

            var elements = FilterElements(network.GetAllElements());
            networks[network.Id].Drawer.DrawWithDelete(elements);
        }

        public void UpdateSettings(ISewageNetwork network, DrawingSettings settings)
        {
            FailIfNetworkNotLoaded(network);
            networks[network.Id].Drawer.UpdateSettings(settings);
        }

        /// <summary>
        /// Returns the sequence as given; every drawing and hiding path routes its elements through
        /// here.
        /// </summary>
        private IEnumerable<SewageElement> FilterElements(IEnumerable<SewageElement> elems)
        {
            return elems;
        }

        /// <summary>
        /// With no id, prompts the user to pick an entity; a cancelled prompt leaves id empty and
        /// the method returns null.
        /// </summary>
        public NetworkData GetNetworkForEntity(ObjectId? id = null)
        {
            if (!id.HasValue)
            {
                PromptEntityOptions peo = new PromptEntityOptions("Select network object:");
                peo.AllowNone = false;
                var res = CurrentDocument.Editor.GetEntity(peo);
                if (res.Status == PromptStatus.OK) id = res.ObjectId;
            }

            if (id.HasValue)
            {
                // Looks for the network tags on the entity itself first.
                var data = xdata.LoadData(CurrentDocument, id.Value);

                if (data == null)
                {
                    // When the picked object carries no tags, the block reference that owns it is
                    // checked instead, since the tags may sit on the block rather than on the part
                    // that was picked.
                    var parent = BlockAttributesFacade.GetBlockReferenceForObject(CurrentDocument, CurrentDocument.Database, id.Value);
                    if(parent.HasValue) data = xdata.LoadData(CurrentDocument, parent.Value);
                }

                // Tags naming a network that is no longer listed give null, as do untagged
                // objects.
                if (data == null) return null;
                else if (!DoesNetworkExist(data.NetworkId)) return null;
                else
                {
                    // As a side effect, a matching network that is not yet loaded gets loaded, so
                    // callers can draw it straight away.
                    if (!HasNetworkBeenLoaded(data.NetworkId)) LoadNetwork(data.NetworkId);
                    return _allNetworks.FirstOrDefault(x => x.Id == data.NetworkId);
                }
            }
            else return null;
        }

        /// <summary>
        /// Pairs a loaded network with its drawer and tracks the one element currently highlighted
        /// along with the rectangle drawn around it.
        /// </summary>
        private class SingleNetwork
        {
            public SingleNetwork(CadDrawer drawer, SewageNetwork network)
            {
                Drawer = drawer;
                Network = network;
            }

            public CadDrawer Drawer { get; set; }
            public SewageNetwork Network { get; set; }
            /// <summary>
            /// By default only the element's entities, not its texts, are highlighted and used for
            /// the rectangle bounds.
            /// </summary>
            public bool HighlightText { get; set; } = false;
            public bool HighlightEntities { get; set; } = true;
            ObjectId Rectangle { get; set; }
            ElementEntities _Highlighted { get; set; }

            public IElementEntities Current => _Highlighted;

            /// <summary>
            /// Objectid is the polyline around highlighted element
            /// </summary>
            public void Highlight(Document doc, int elementId, bool track, bool zoomExtents)
            {
                // Clears any earlier highlight first, so at most one element per network is
                // highlighted at a time.
                Unhighlight(doc);
                _Highlighted = Drawer.GetEntities(elementId);
                // Returns without drawing a rectangle when the drawer has no entities for the
                // element id.
                if (_Highlighted == null) return;
                // Declared outside the transaction so the corners can be used for view tracking
                // after the commit.
                Point3d loweLeftPoint = default;
                Point3d upperRigthPoint = default;
                using (var tw = doc.StartTransaction())
                {
                    double maxY = 0, maxX = 0, minY = 0, minX = 0;
                    double topZ = 0;

                    bool initialized = false;
                    // The first extents seed the bounds and later ones only widen them. Example:
                    // extents (0,0,1)-(2,3,1) then (1,-1,0)-(4,2,5) give min (0,-1), max (4,3) and
                    // topZ 5.
                    Action<Extents3d> extendRectangle = (ext) =>
                    {
                        if (!initialized)
                        {
                            minX = ext.MinPoint.X;
                            minY = ext.MinPoint.Y;
                            maxX = ext.MaxPoint.X;
                            maxY = ext.MaxPoint.Y;
                            topZ = ext.MaxPoint.Z;
                            initialized = true;
                        }
                        else
                        {
                            if (minX > ext.MinPoint.X) minX = ext.MinPoint.X;
                            if (minY > ext.MinPoint.Y) minY = ext.MinPoint.Y;

                            if (maxX < ext.MaxPoint.X) maxX = ext.MaxPoint.X;
                            if (maxY < ext.MaxPoint.Y) maxY = ext.MaxPoint.Y;

                            if (topZ < ext.MaxPoint.Z) topZ = ext.MaxPoint.Z;
                        }
                    };

                    if (HighlightText)
                    {
                        foreach (var id in Current.Texts)
                        {
                            var ent = tw.GetObjectWrite<Entity>(id);
                            var ext = ent.GeometricExtents;
                            extendRectangle(ext);
                            ent.Highlight();
                        }
                    }
                    if (HighlightEntities)
                    {
                        foreach (var id in Current.Entities)
                        {
                            var ent = tw.GetObjectWrite<Entity>(id);
                            var ext = ent.GeometricExtents;
                            extendRectangle(ext);
                            ent.Highlight();
                        }
                    }
                    // The closed light-gray polyline spans the combined bounds and sits at the
                    // highest Z found, so it lies level with the top of the highlighted entities.
                    var rec = tw.CreateEntity<Polyline>();

                    rec.AddPoints(new Point2d[] {
                        new Point2d(minX, minY),
                        new Point2d(maxX, minY),
                        new Point2d(maxX, maxY),
                        new Point2d(minX, maxY)});
                    rec.Closed = true;
                    rec.Color = Color.FromColor(System.Drawing.Color.LightGray);
                    rec.Elevation = topZ;

                    // The id is kept so Unhighlight can erase the rectangle later.
                    Rectangle = rec.ObjectId;

                    loweLeftPoint = new Point3d(minX, minY, topZ);
                    upperRigthPoint = new Point3d(maxX, maxY, topZ);

                    tw.Commit();
                }

                // Zooming takes priority over tracking; with neither flag set the view is left
                // unchanged.
                if (zoomExtents) doc.ZoomToEntities(new[] { Rectangle }, 10);
                else if (track)
                {
                    // Centers the view on the rectangle midpoint: corners (0,-1,5) and (4,3,5)
                    // give lowerLeft + 0.5 × (4,4,0) = (2,1,5).
                    var vec = loweLeftPoint.Add(loweLeftPoint.GetVectorTo(upperRigthPoint).MultiplyBy(0.5));
                    doc.Editor.SetViewCenter(vec);
                }
            }

            public void Unhighlight(Document doc)
            {
                if (Current == null) return;
                using (var tw = doc.StartTransaction())
                {
                    foreach (var id in Current.Entities.Union(Current.Texts))
                    {
                        // Opening with the erased flag lets entities that were erased since
                        // highlighting still be reached, so they can be skipped rather than fail.
                        var ent = tw.GetObjectWrite<Entity>(id, true);
                        if (ent.IsErased) continue; // for example layout changed. Everything on layout is delete, user can delete entites to, so in that case an entity might be deleted already, but it is still referenced in Current, because Current is needed to delete Rectangle.
                        ent.Unhighlight();
                    }
                    var rect = tw.GetObjectWrite<Entity>(Rectangle, true);
                    // The rectangle is erased only if still present, and _Highlighted is cleared
                    // afterwards so a second Unhighlight returns at once.
                    if (!rect.IsErased) rect.Erase();

                    tw.Commit();
                }

                _Highlighted = null;
            }
        }
    }

    /// <summary>
    /// Holds the drawn ids for one element: texts and other entities are kept apart so highlighting
    /// can treat them separately.
    /// </summary>
    internal class ElementEntities
        : IElementEntities
    {
        public ICollection<ObjectId> Texts { get; } = new List<ObjectId>();
        public ICollection<ObjectId> Entities { get; } = new List<ObjectId>();

        /// <summary>
        /// Through the interface the collections are exposed only as sequences, so holders of
        /// IElementEntities cannot add ids.
        /// </summary>
        IEnumerable<ObjectId> IElementEntities.Texts => Texts;
        IEnumerable<ObjectId> IElementEntities.Entities => Entities;
    }


    /// <summary>
    /// Contains data about network which is written to an entity which was saved from network.
    /// </summary>
    public class NetworkEntityData
    {
        public int ElementId { get; set; }
        public int NetworkId { get; set; }

        /// <summary>
        /// The constructor takes the network id first and the element id second, the reverse of the
        /// property order.
        /// </summary>
        public NetworkEntityData(int networkId, int elementId)
        {
            ElementId = elementId;
            NetworkId = networkId;
        }
    }

    /// <summary>
    /// Handle writing/reading data to/from entity
    /// </summary>
    public class EntityDataManager
    {
        /// <summary>
        /// These keys name the extension data entries that SaveData writes and LoadData reads on
        /// each tagged entity.
        /// </summary>
        public const string NetworkEntry = "123CKsoptNetworkId";
        public const string ElementEntry = "123CKsoptElementId";

        public EntityDataManager() { }

        public static bool DoesBelongToNetwork(Document doc, ObjectId oid)
        {
            using (var tw = doc.StartTransaction())
            {
                // Checks only the network entry, so an entity missing its element entry still
                // counts as belonging, although LoadData would return null for it.
                var hasData = tw.GetObjectRead<Entity>(oid).LoadExtensionDataSingle(tw, NetworkEntry).HasValue;
                tw.Commit();
                return hasData;
            }
        }

        /// <summary>
        /// Opens the entity for write in its own transaction and commits; callers already inside a
        /// transaction use the overload below.
        /// </summary>
        public virtual void SaveData(Document doc, ObjectId id, NetworkEntityData data)
        {
            using (var tw = doc.StartTransaction())
            {
                var e = tw.GetObjectWrite<Entity>(id);
                SaveData(tw, e, data);
                tw.Commit();
            }
        }

        public virtual void SaveData(TransactionWrapper tw, Entity e, NetworkEntityData data)
        {
            // Writes both entries within the caller's transaction; nothing is committed here.
            TypedValue val = data.NetworkId.Create();
            e.SaveExtensionData(tw, NetworkEntry, val);
            val = data.ElementId.Create();
            e.SaveExtensionData(tw, ElementEntry, val);
        }

        public virtual NetworkEntityData LoadData(Document doc, ObjectId id)
        {
            NetworkEntityData summarized = null;

            using (var tw = doc.StartTransaction())
            {
                var entity = tw.GetObjectRead<Entity>(id);
                var dataNetwork = entity.LoadExtensionDataSingle(tw, NetworkEntry);
                var dataElement = entity.LoadExtensionDataSingle(tw, ElementEntry);
                // Both entries must be present; an entity with only one of them is treated as
                // untagged and gives null.
                if (dataNetwork.HasValue && dataElement.HasValue)
                {
                    summarized = new NetworkEntityData(dataNetwork.Value.GetInt(), dataElement.Value.GetInt());
                }
                tw.Commit();
            }
            return summarized;
        }

        public void DeleteData(Document doc, Entity e)
        {
        }

        public void DeleteAllData(Document doc)
        {
        }
    }
}
