/*
 * Declares one member, a parameterless StartSelection with no return value, for implementations to
 * provide; nothing else is required.
 */
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows.Forms;
using Isybau2015;
using MyLog;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using System.Collections.Concurrent;
using Isybau2015.IsybauStructure;
using Isybau2015.Isybau2015.ReferenceTableEnums;

namespace Isybau2015.IsybauStructure
{
    public interface IDuplicateHelper
    {
        void StartSelection();
    }
}
