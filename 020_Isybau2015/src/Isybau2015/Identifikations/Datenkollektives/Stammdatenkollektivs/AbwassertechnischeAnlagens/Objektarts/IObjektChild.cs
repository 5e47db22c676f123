namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts
{
    /// <summary>
    /// objects that are child of an Objekt
    /// </summary>
    public interface IObjektChild
    {
        /// <summary>
        /// Lets code reach the owning object without knowing the concrete child type.
        /// </summary>
        AbwassertechnischeAnlagen Parent { get; }
    }
}
