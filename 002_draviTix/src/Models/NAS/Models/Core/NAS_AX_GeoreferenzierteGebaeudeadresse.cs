namespace _draviTix.Models.NAS.Models.Core
{
    /// <summary>
    /// Georeferenzierter Adresspunkt zeigt an, dass im Bestandsdatensatz kein PTOund damit auch keine zugehörige Lagebezeichnung mit Hausnummer enthalten ist
    /// </summary>
    public class NAS_AX_GeoreferenzierteGebaeudeadresse : NASPositionBase
    {
        /// <summary>
        /// Read with Position by NAS_Gebaude.GetNumber when a building is linked to this point.
        /// </summary>
        public string HouseNumber { get; set; }
    }
}
