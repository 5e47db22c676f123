using Teigha.DatabaseServices;

using System.Collections.Generic;
namespace Klotoida.Axis.Models
{
    /// <summary>
    /// Collects entities from all sections so the drawer can put helpers and marks on their layers
    /// in one pass afterwards.
    /// </summary>
    internal class SectionDiagnosticObjects
    {
        public List<Entity> HelperEntities { get; } = new List<Entity>();
        public List<Entity> Marks { get; } = new List<Entity>();

        public SectionDiagnosticObjects()
        {
        }
    }
}
