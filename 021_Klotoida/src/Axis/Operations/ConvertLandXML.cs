/*
 * Internal class whose only member is an empty public constructor.
 */
using Klotoida.Axis.Format.LandXML;
using Klotoida.Axis.Format.LandXML.Models;

using System.Xml.Serialization;
namespace Klotoida.Axis.Operations
{
    internal class ConvertLandXML
    {
        public ConvertLandXML()
        {
        }
    }
}
