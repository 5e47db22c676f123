/*
 * Shows a text tooltip next to the cursor through a PointMonitor that reads DescriptionText each
 * time it asks for the text. Start creates the monitor and Dispose releases it. TextPosition and
 * LineId are only stored here.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace _draviTix.Infrastructure
{
    internal class TextTracker : IDisposable
    {
        private Document doc;
        private PointMonitor? pointMonitor;

        private string _descriptionText = "";

        /// <summary>
        /// A value set before Start is simply stored, and the monitor's callback picks it up later.
        /// A value set after Start also updates the monitor's tooltip at once.
        /// </summary>
        public string DescriptionText
        {
            get { return _descriptionText; }
            set
            {
                _descriptionText = value;
                if (pointMonitor != null)
                    pointMonitor.TooltipMessage = value;
            }
        }
        public Point3d TextPosition { get; set; }
        public ObjectId LineId { get; set; }

        public TextTracker(Document doc)
        {
            this.doc = doc;
        }

        public void Start()
        {
            pointMonitor = PointMonitor.Start(doc.Editor, () =>
            {
                System.Diagnostics.Debug.WriteLine("Returned description: " + DescriptionText);
                return DescriptionText;
            });
        }

        public void Dispose()
        {
            this.pointMonitor?.Dispose();
        }
    }
}
