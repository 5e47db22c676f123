namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens
{
    /// <summary>
    /// objects that are child of an Knoten
    /// </summary>
    public interface IKnotenChild
    {
        /// <summary>
        /// Parent of a child object of a node record.
        /// </summary>
        Knoten Parent { get; }
    }
}
