/*
 * Represents the Kennungen node under Datenkollektive: it keeps its Datenkollektive parent, holds
 * a list of Kollektiv entries, and exposes the node's absolute path from the Identifikation root
 * and its relative element name.
 */
using System.Collections.Generic;
using Isybau2015.Isybau2015.Id.Date.Kenn;

namespace Isybau2015.Isybau2015.Id.Date
{
    public class Kennungen
    {
        public Kennungen(Identifikations.Datenkollektive parent)
        {
            this.Parent = parent;
            PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        public Identifikations.Datenkollektive Parent { get; private set; }


        public List<Kollektiv> Kollektiv = new List<Kollektiv>();


        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Kennungen"; } }
        public static string RelativePath { get { return "Kennungen"; } }
    }
}
