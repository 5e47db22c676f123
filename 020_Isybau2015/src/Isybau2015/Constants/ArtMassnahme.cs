namespace Isybau2015.Constants
{
    /// <summary>
    /// Codes of Sanierung.ArtMassnahme (letters and colours in Colors/ArtMassnahmeColors).
    /// </summary>
    public enum ArtMassnahme
    {
        /// <summary>Code 7, letter 'K', drawn in the colour of "no measure".</summary>
        KeineSanierung = 7
    }
}
