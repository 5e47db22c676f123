/*
 * Holds what a drawing pass needs: the damage and geometry switches, a Settings instance created
 * with the object, order master data and the objects to draw.
 */
using System.Collections.Generic;

namespace Inventory.CAD {
    public class DisplayData {
        public bool DrawDamages { get; set; }
        public bool DrawGeometry { get; set; }
        public Settings Settings { get; private set; }
        /// <summary>
        /// Derived, not stored: true exactly while OrderStammdaten is non-null.
        /// </summary>
        public bool DrawOrder { get => OrderStammdaten != null; }

        public OrderFacade OrderStammdaten { get; set; }
        public IEnumerable<SingleObject> Objects { get;  set; }

        public DisplayData() {
            Settings = new Settings();
        }
    }
}
