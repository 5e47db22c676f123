/*
 * Base for readers that build one alignment section from a LandXML element. The loader picks a
 * reader whose LocalName equals the element's local name. The reader's LoadSection calls
 * LoadInternal for the shared points, stations, length and direction attributes before adding its
 * own geometry, and subclasses bump Counter once per section loaded.
 */
using FileConverter.Axis.Models;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;
using System;
using System.Xml.Linq;

namespace FileConverter.Loaders.LandXML.Core
{
    internal abstract class ImportBase
    {
        public abstract string LocalName { get; }

        public bool IsLocalNameMatch(XElement el) => el.Name.LocalName == LocalName;

        public int Counter { get; protected set; }

        public abstract LandXMLSection LoadSection(XmlWrapper xml, XElement el);

        /// <summary>
        /// Reads "rot" case-insensitively; only "cw" means clockwise, any other value gives
        /// counterclockwise, and a missing attribute throws from GetAttribute.
        /// </summary>
        protected static Rotation GetDirection(XmlWrapper xml, XElement el)
        {
            string rot = xml.GetAttribute(el, "rot").ToLower();
            Rotation direction = rot == "cw" ? Rotation.Clockwise : Rotation.CounterClockwise;

            return direction;
        }

        /// <summary>
        /// Returns the quarter turn that rotates a radius vector into the travel direction: +π/2
        /// for counterclockwise (also the default) and −π/2 for clockwise.
        /// </summary>
        protected static double DirectionRotationRad(Rotation dir)
        {
            double rot = Math.PI / 2;

            switch (dir)
            {
                case Rotation.Clockwise:
                    rot = -rot;
                    break;
                case Rotation.CounterClockwise:
                default:
                    break;
            }

            return rot;
        }

        /// <summary>
        /// The file's length and angles go into the Loaded* fields, not into Length or the
        /// direction vectors, which each reader sets itself. With isSingleDir, the one "dir" value
        /// fills both start and end. A Start or End point that yields no value throws at .Value.
        /// </summary>
        protected void LoadInternal(XmlWrapper xml, XElement el, LandXMLSection section, bool isSingleDir = false)
        {
            var start = xml.LoadPointYXZ(el, "Start").Value;
            var end = xml.LoadPointYXZ(el, "End").Value;

            double staStart = xml.GetAttributeAsDouble(el, "staStart");
            double length = xml.GetAttributeAsDouble(el, "length");

            section.StartPoint = start;
            section.EndPoint = end;

            section.StationStart = staStart;
            section.LoadedLength = length;

            if (isSingleDir)
            {
                section.LoadedStartDir = xml.GetAttributeAsDouble(el, "dir");
                section.LoadedEndDir = section.LoadedStartDir;
            }
            else
            {
                section.LoadedStartDir = xml.GetAttributeAsDouble(el, "dirStart");
                section.LoadedEndDir = xml.GetAttributeAsDouble(el, "dirEnd");
            }
        }
    }
}
