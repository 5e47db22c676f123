using _draviTix.Models.DrawingData;

namespace _draviTix.Models.NAS.Models.Core
{
    /// <summary>
    /// base class for all nas items
    /// </summary>
    public abstract class NASItem
    {
        /// <summary>
        /// Null until it is assigned, so callers use null checks such as Definition?.Name.
        /// </summary>
        public ItemDefinition Definition { get; set; } = null;
        /// <summary>
        /// Null until it is assigned; search treats a null or empty id as no match.
        /// </summary>
        public string Id { get; set; } = null;
        public string Vermarkung_Marke { get; set; }
    }
}
