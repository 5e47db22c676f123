/*
 * Base class for drawing shafts. It holds the shared drawing helpers and a 3D flag set once in the
 * constructor, and leaves DrawShaft and DrawDamages to subclasses. A static helper builds the
 * basic outline entity, a circle or a rectangle, that those subclasses can use.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.ReferenceTables.G;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.DataDrawers.Drawers.Sanierungs;
using Inventory.CAD;
using CadPlugin.Inventories.DataDrawers.Damages;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Drawers.ShaftDrawers;
using CadPlugin.Inventories.Shafts;

namespace CadPlugin.Inventories.Drawers
{
    public abstract class ShaftDrawer
    {
        public enum ShaftType
        {
            Circle,
            Rectangle,
        }

        public ShaftDrawer(TransactionData data, SewageObjectColorManager colorManager, DamageTextDrawer damageTxt, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool drawIn3d)
        {
            Tr = data;
            ColorManager = colorManager;
            DamageTextManager = damageTxt;
            DamageFilter = damageFilter;
            TextSize = textDef;
            CreatedEntities = createdEntities;
            IsDrawn3d = drawIn3d;
        }

        /// <summary>
        /// Protected static, so every derived shaft drawer shares one value; changing it affects
        /// them all.
        /// </summary>
        protected static double percentageOfDamageRing = 1.05;

        /// <summary>
        /// Specify wheter to draw shaft damages or no.
        /// </summary>
        public bool DrawDamageShaft { get; set; } = true;

        public bool IsDrawn3d { get; private set; }

        /// <summary>
        /// Builds the outline around the origin: a closed rectangle of lengthX by lengthY, or a
        /// circle of diameter lengthX. An unhandled ShaftType returns null.
        /// </summary>
        public static Entity CreateShaftBase(TransactionData data, ShaftType t, Point3d position, double lengthX, double lengthY = 0)
        {
            double midX = 0, midY = 0, z = 0;

            // Half sizes give corners at ±lengthX/2, ±lengthY/2; with the default lengthY of 0 the
            // rectangle has zero height.
            double shaftX = lengthX / 2, shaftY = lengthY / 2;

            Entity ent = null;

            switch (t)
            {
                case ShaftType.Rectangle:
                    var squareShaft4d = data.CreateEntity<Polyline>();
                    squareShaft4d.Closed = true;

                    Point3d[] p = new Point3d[]
                    {
                        new Point3d(midX-shaftX, midY+shaftY, 0), // Top left
                        new Point3d(midX+shaftX, midY+shaftY, 0), // Top right
                        new Point3d(midX+shaftX, midY-shaftY, 0), // Bottom right
                        new Point3d(midX-shaftX, midY-shaftY, 0), // Bottom left
                    };
                    squareShaft4d.AddPoints(p.Select(x => x.GetAs2d()).ToArray());

                    ent = squareShaft4d;
                    break;
                case ShaftType.Circle:
                    var circleShaft = data.Tr.CreateEntity<Circle>(data.Btr);
                    double diameter = lengthX;
                    // Diameters under 0.05 are raised to 0.05, so 0.02 becomes 0.05.
                    if (diameter < 0.05)
                        diameter = 0.05;
                    circleShaft.Diameter = diameter;

                    ent = circleShaft;
                    break;
            }

            return ent;
        }

        public TransactionData Tr { get; private set; }
        public SewageObjectColorManager ColorManager { get; private set; }
        public DamageTextDrawer DamageTextManager { get; private set; }
        public DamageDrawerFilter DamageFilter { get; private set; }
        public TextSizeDefinitions TextSize { get; private set; }
        public InventoryManager.CreatedCADEntities CreatedEntities { get; private set; }

        public abstract void DrawDamages(Shaft shaft, ShaftType shaftType = ShaftType.Circle);
        public abstract void DrawShaft(Shaft shaft, ShaftType shaftType = ShaftType.Circle);
    }
}
