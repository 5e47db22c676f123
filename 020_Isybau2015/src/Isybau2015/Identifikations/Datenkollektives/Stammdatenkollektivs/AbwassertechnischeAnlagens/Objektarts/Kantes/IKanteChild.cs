namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes
{
    /// <summary>
    /// objects that are child of an Kante
    /// </summary>
    public interface IKanteChild
    {
        /// <summary>
        /// Parent of a child object of an edge record.
        /// </summary>
        Kante Parent { get; }
    }
}
