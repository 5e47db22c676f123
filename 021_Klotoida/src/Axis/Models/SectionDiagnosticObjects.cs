/*
 * Collector passed through every section's Create; the drawer puts HelperEntities on the helper
 * layer and Marks on the marks layer afterwards.
 */
using Teigha.DatabaseServices;

using System.Collections.Generic;
namespace Klotoida.Axis.Models
{
    internal class SectionDiagnosticObjects
    {
        public List<Teigha.DatabaseServices.Entity> HelperEntities { get; } = new List<Teigha.DatabaseServices.Entity>();
        public List<Teigha.DatabaseServices.Entity> Marks { get; } = new List<Teigha.DatabaseServices.Entity>();

        public SectionDiagnosticObjects()
        {
        }
    }
}
