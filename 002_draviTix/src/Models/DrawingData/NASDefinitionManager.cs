/*
 * Keeps one shared instance that maps NAS XML node names to item definitions, to XML loaders and
 * to a drawn flag, and holds the hatch draw order. The private constructor does the setup in this
 * order: it fills the fixed definitions, sets the order from the top, registers each loader under
 * the node name read from its attribute, and marks a fixed list of names as drawn. Lookups for
 * unknown names create and cache a default definition or a default loader under a lock. The drawn
 * flags can be changed one name at a time, or overridden for all names at once. SelectedOrder
 * holds the ordered list of types that hatch sorting reads.
 */
using _draviTix.Infrastructure.Attributes;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.IO.XMLSectionLoaders;
using _draviTix.Models.NAS;
using SharedUtilities;
using System.Drawing;

namespace _draviTix.Models.DrawingData
{

    class NASDefinitionManager
    {
        /// <summary>
        /// Created once, when the type is first used; the constructor below does all the
        /// registration.
        /// </summary>
        public static NASDefinitionManager Instance { get; } = new NASDefinitionManager();

        /// <summary>
        /// When true, GetIsDrawn returns true for every name, including names that are not in the
        /// supported list.
        /// </summary>
        public bool OverrideDrawAll { get; private set; } = false;
        public SelectedOrder Order { get; }

        /// <summary>
        /// Starts as the fixed supported list set in the constructor. SetIsDrawn can add further
        /// keys.
        /// </summary>
        public IEnumerable<string> SupportedNames => supportedNamesDrawn.Keys;

        public ItemDefinition ParcelText { get; } = new ItemDefinition("AX_Flurstueck_Nummer");
        public ItemDefinition BuildingText { get; } = new ItemDefinition("AX_Gebaeude_Text");
        public ItemDefinition Guide { get; } = new ItemDefinition("Guide", "Guide", null, Color.Red);

        private NASDefinitionManager()
        {
            Order = new SelectedOrder();

            definitions = new Dictionary<string, ItemDefinition>();
            loaders = new Dictionary<string, IXmlNASLoader>();

            // Keys each definition by its Name.Id, so a later call with the same id replaces the
            // earlier definition.
            void dl(ItemDefinition item) => definitions[item.Name.Id] = item;



            // How this drawing is created.
            dl(new ItemDefinition("AX_Gebaeude", fillColor: Color.FromArgb(195, 195, 194)));
            dl(new ItemDefinition("AX_Flurstueck", fillColor: Color.FromArgb(198, 228, 211),
                hatchTransparency: 20));
            dl(new ItemDefinition("AX_GeoreferenzierteGebaeudeadresse"));
            dl(new ItemDefinition("AP_PTO"));
            dl(new ItemDefinition("AX_PunktortAG"));
            dl(new ItemDefinition("AX_PunktortTA"));
            dl(new ItemDefinition("AX_Grenzpunkt"));
            dl(new ItemDefinition("AX_BesondererBauwerkspunkt"));
            dl(new ItemDefinition("AX_Bauteil"));

            dl(new ItemDefinition("AX_Strassenverkehr", fillColor: Color.Yellow));
            dl(new ItemDefinition("AX_Weg", fillColor: Color.ForestGreen));
            dl(new ItemDefinition("AX_Fliessgewaesser", fillColor: Color.Blue));
            dl(new ItemDefinition("AX_StehendesGewaesser", fillColor: Color.BlueViolet));
            dl(new ItemDefinition("AX_Wohnbauflaeche", fillColor: Color.FromArgb(0xCB7D34)));

            // Must run after the definitions above are added, because the indexer throws
            // KeyNotFoundException for a missing key. The first argument becomes the top of the
            // order.
            Order.AssignOrderFromTop(definitions["AX_Gebaeude"].Name,
                definitions["AX_Flurstueck"].Name,
                definitions["AX_Strassenverkehr"].Name,
                definitions["AX_Weg"].Name,
                definitions["AX_Fliessgewaesser"].Name,
                definitions["AX_StehendesGewaesser"].Name,
                definitions["AX_Wohnbauflaeche"].Name);

            // How xml is interpreted.
            void dm(IXmlNASLoader loader)
            {
                string nodeName = null;
                // A loader type without a resolvable name throws here. That aborts the singleton's
                // construction, so the type's initialization fails.
                if (!LoaderNameAttribute.TryGetName(loader.GetType(), ref nodeName))
                    throw new ArgumentException($"Name for Loader type {loader.GetType().Name} not found");
                // A later loader registered under the same node name replaces the earlier one.
                loaders[nodeName] = loader;
            }

            dm(new Loader_Gebaude());
            dm(new Loader_NAS_AX_GeoreferenzierteGebaeudeadresse());
            dm(new Loader_AX_LagebezeichnungMitHausnummer());
            dm(new Loader_Flurstueck());
            dm(new Loader_AP_PTO());
            dm(new Loader_AX_PunktortAG());
            dm(new Loader_AX_PunktortTA());
            dm(new Loader_AX_PunktortAU());
            dm(new Loader_AX_Grenzpunkt());
            dm(new Loader_AX_BesondererBauwerkspunkt());
            dm(new Loader_AX_Aufnahmepunkt());
            dm(new Loader_AX_Sicherungspunkt());
            dm(new Loader_AX_BesondererGebaudepunkt());
            dm(new Loader_AX_SonstigerVermessungspunkt());


            List<string> supportedNames = new List<string>() {
                "AX_Flurstueck",
                "AP_PTO",
                "AX_Gebaeude",
                "AX_GeoreferenzierteGebaeudeadresse",
                "AX_Strassenverkehr",
                "AX_Weg",
                "AX_PunktortAG",
                "AX_PunktortTA",
                 "AX_Bauteil",
                "AX_Wohnbauflaeche",
                "AX_BesondererBauwerkspunkt",
                 "AX_BesondererGebaeudepunkt",
                 "AX_SonstigerVermessungspunkt",
                 "AX_Fliessgewaesser",
                 "AX_StehendesGewaesser",
                "AX_Grenzpunkt",
                "AX_Aufnahmepunkt",
                "AX_Sicherungspunkt",
            };
            // Every listed name starts as drawn. ToDictionary throws on a repeated name, so the
            // list entries must stay unique.
            supportedNamesDrawn = supportedNames.ToDictionary(x => x, x => true);
        }

        /// <summary>
        /// Returns the registered definition for the name. For an unknown name it creates a default
        /// ItemDefinition, stores it and returns it, so later calls get the same object.
        /// </summary>
        public ItemDefinition GetDefinitionFor(string xmlNodeName)
        {
            lock (this)
            {
            if (!definitions.ContainsKey(xmlNodeName))
            {
                lock (this)
                {
                    if (!definitions.ContainsKey(xmlNodeName))
                    {
                        var loader = new ItemDefinition(xmlNodeName);
                        definitions[xmlNodeName] = loader;
                    }
                }
            }
            return definitions[xmlNodeName];
            }
        }


        /// <summary>
        /// Returns the registered loader for the name. Each unknown name gets its own LoaderDefault
        /// instance, which is cached so that repeated calls return the same instance.
        /// </summary>
        public IXmlNASLoader GetLoaderFor(string xmlNodeName)
        {
            lock (this)
            {
            if (loaders.ContainsKey(xmlNodeName))
                return loaders[xmlNodeName];
            else
            {
                lock (this)
                {
                    if (!loaders.ContainsKey(xmlNodeName))
                    {
                        var loader = new LoaderDefault();
                        loaders.Add(xmlNodeName, loader);
                    }
                }
                return loaders[xmlNodeName];
            }
            }
        }


        /// <summary>
        /// The indexer adds the name if it is not already a key, so names outside the supported
        /// list can be switched on as well.
        /// </summary>
        public void SetIsDrawn(string xmlNodeName, bool drawn)
        {
            supportedNamesDrawn[xmlNodeName] = drawn;
        }

        /// <summary>
        /// Unknown names count as not drawn unless OverrideDrawAll is set. For example,
        /// GetIsDrawn("AX_Bauteil") is true after construction, and false after
        /// SetIsDrawn("AX_Bauteil", false) unless the override is on.
        /// </summary>
        public bool GetIsDrawn(string xmlNodeName) => OverrideDrawAll || (supportedNamesDrawn.ContainsKey(xmlNodeName) && supportedNamesDrawn[xmlNodeName]);

        public void SetOverrideDrawAll(bool value) { OverrideDrawAll = value; }

        private Dictionary<string, ItemDefinition> definitions;
        private Dictionary<string, IXmlNASLoader> loaders;
        private Dictionary<string, bool> supportedNamesDrawn;

    }

    public class SelectedOrder
    {
        private List<NASType> order = new List<NASType>();

        public IReadOnlyList<NASType> Order => order;

        /// <summary>
        /// Replaces the whole order. The first item is the top, and GetHatchesTopDown returns its
        /// hatches first.
        /// </summary>
        public void AssignOrderFromTop(params NASType[] items)
        {
            order.Clear();
            order.AddRange(items);
        }

        /// <summary>
        /// Replaces the order with the items reversed, so the last argument becomes the top; for
        /// example, (A, B, C) is stored as [C, B, A].
        /// </summary>
        public void AssignOrderFromBottom(params NASType[] items)
        {
            order.Clear();
            order.AddRange(items.Reverse());
        }
    }

}
