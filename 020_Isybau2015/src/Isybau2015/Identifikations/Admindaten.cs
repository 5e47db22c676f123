using Isybau2015.Formatterz;
using Isybau2015.Isybau2015;
using Isybau2015.Isybau2015.Id.Admi;

namespace Isybau2015.Identifikations
{
    public partial class Admindaten
    {
        /// <summary>
        /// Geo-referenzielle Ortsangabe über die eine Web-Feature-Schnittstelle erreichbar ist.
        /// &lt;Admindaten&gt;  &lt;Verwaltung&gt;   &lt;Gebietseinheitenliste&gt;
        /// </summary>
        public Admindatens.Liegenschaft Liegenschaft; //1
        /// <summary>
        /// Einrichtung, die die Gebietseinheit verwaltet
        /// </summary>
        public Verwaltung Verwaltung; //1

        public Admindaten(Identifikation parent) 
        {
            Parent = parent;

            // InitializeAll runs after Parent is assigned, so it can already reach the parent.
            this.InitializeAll("");
        }

        public Identifikation Parent { get; private set; }

        /// <summary>
        /// XPath built on the parent's path with the ns prefix; the namespace must be registered
        /// under "ns" wherever this path is evaluated.
        /// </summary>
        public static string AbsolutePath => $"{Identifikation.AbsolutePath}/ns:{RelativePath}";
        public static new string RelativePath => $"Admindaten";
    }
}
