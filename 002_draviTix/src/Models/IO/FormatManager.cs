/*
 * Maps an XML root element name to the format that describes it, and for each format decides which
 * child element names count as member entries. SupportedFormatManager holds a fixed set of two
 * formats; GetFormat returns the first whose RootName equals the node name, or null when none
 * matches.
 */
using _draviTix.Helpers;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.Models.NAS.Models.Drawables.Items;
using _draviTix.Models.NAS.Models.Drawables.Items.Structure;
using _draviTix.Models.NAS.Models.NonDrawables;
using _draviTix.ViewModel;
using MyUtilities.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace _draviTix.Models.IO
{
    class SupportedFormatManager
    {
        /// <summary>
        /// The match is exact and case-sensitive, so a root name with different case or an extra
        /// prefix yields null.
        /// </summary>
        public IAlkisFormat GetFormat(string nodeName)
        {
            return Formats.FirstOrDefault(x => x.RootName == nodeName);
        }

        public IEnumerable<IAlkisFormat> Formats { get; } = new IAlkisFormat[]
        {
            new NAS_Format(),
            new NRM_Format()
        };
    }

    class NAS_Format : IAlkisFormat
    {
        public string RootName => "AX_Bestandsdatenauszug";
        public string MemberName => "featureMember";
        public string MemberName2 => "member";

        public bool IsMyMember(string elementName)
        {
            if (elementName == MemberName || elementName == MemberName2)
            {
                return true;
            }
            return false;
        }
    }

    class NRM_Format : IAlkisFormat
    {
        public string RootName => "AX_NutzerbezogeneBestandsdatenaktualisierung_NBA";
        /// <summary>
        /// The prefixed name is compared as one whole string, so the caller must pass the element
        /// name with this same prefix.
        /// </summary>
        public string MemberName => "wfs:Insert";
        public bool IsMyMember(string elementName)
        {
            if (elementName == MemberName)
            {
                return true;
            }
            return false;
        }
    }


}
