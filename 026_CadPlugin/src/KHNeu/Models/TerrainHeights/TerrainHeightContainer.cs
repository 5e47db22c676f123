namespace CadPlugin.KHNeu.Models.TerrainHeights
{
    using System.Linq;

    using Bricscad.ApplicationServices;
    using Bricscad.EditorInput;

    using Teigha.DatabaseServices;
    using Teigha.Colors;
    using Teigha.Geometry;

    using CadPlugin.Common;
    using CadPlugin.KHNeu.Models.DTMs;
    using CadPlugin.KHNeu.Models.TerrainHeights.TerrainHeightCalculators;
    using CadPlugin.KHNeu.Views.Models;


    /// <summary>
    /// Provides <see cref="ITerrainHeight"/> calculator object based on the data in <see cref="TerrainHeightControl"/>
    /// </summary>
    public class TerrainHeightFactory
    {
        public Document doc { get; private set; } 
        /// <summary>
        /// Valid only after UpdateDocument has set doc; before that this throws.
        /// </summary>
        private Editor ed => doc.Editor;

        public static TerrainHeightFactory Instance { get; } = new TerrainHeightFactory();
        private TerrainHeightFactory()
        {
        }

        /// <summary>
        /// Updates class with the new document
        /// </summary>
        /// <param name="doc">Currently active document</param>
        public void UpdateDocument(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Gets an instance of <see cref="ITerrainHeight"/> based on the selected type (<see cref="TerrainHeightControl.SelectedType"/>)
        /// </summary>
        public ITerrainHeight GetHeightCalculator(HeightSourceType heightType)
        {
            // Returns null when the user cancels a point or face pick, or for an unhandled type;
            // callers must handle null.
            ITerrainHeight calculator = null;

            switch (heightType)
            {
                case HeightSourceType.Static:
                    // Shared instance: changing its Height affects every user of the fixed height.
                    calculator = FixedHeight.Instance;
                    break;
                case HeightSourceType.SelectPoint:
                    Point3d p = new Point3d();
                    if (GetPointHeight(ref p) == false)
                        calculator = null;
                    else
                        calculator = new SelectedPoint(p.FromCADPoint());
                    break;
                case HeightSourceType.SelectFace3d:
                    var face = GetFace();
                    if (face == null)
                        calculator = null;
                    else
                        calculator = new Face3dHeight(face);
                    break;
                case HeightSourceType.SelectDTM:
                    // No pick here; the triangle is looked up per query point at GetHeight time.
                    calculator = new DTMHeight();
                    break;
            }

            return calculator;
        }

        /// <summary>
        /// Gets a point entered by user
        /// </summary>
        /// <returns>True if a point was selected, false if an error (or user cancel) happend</returns>
        private bool GetPointHeight(ref Point3d p)
        {
            string message = $"\nPunkt (DMP) wählen (ESC für Abbruch): ";
            PromptPointOptions ppo = new PromptPointOptions(message);
            // Empty input is rejected, so the prompt ends only with a point or a cancel.
            ppo.AllowNone = false;
            ppo.AllowArbitraryInput = false;
            PromptPointResult ppr = doc.Editor.GetPoint(ppo);

            if (ppr.Status != PromptStatus.OK)
                return false;

            p = ppr.Value;
            return true;
        }

        /// <summary>
        /// Gets a face entered by user
        /// </summary>
        /// <returns>Face selected by user or null if an error (or user cancel) happend</returns>
        private Triangle GetFace()
        {
            string message = $"\n3D-Fläche wählen: ";
            PromptEntityOptions options = new PromptEntityOptions(message);
            message = $"Dies ist keine 3D-Fläche!";
            options.SetRejectMessage(message);
            // true also accepts classes derived from Face.
            options.AddAllowedClass(typeof(Face), true);

            var res = ed.GetEntity(options);
            if (res.Status != PromptStatus.OK)
                return null;

            using (var tw = doc.StartTransaction())
            {
                // Only the first three face corners become the triangle; a fourth corner is
                // ignored.
                var face = tw.GetObjectRead<Face>(res.ObjectId);
                var p = CADFaceHelper.GetPoints(face);

                var result = new Triangle(
                    p.P1.FromCADPoint(),
                    p.P2.FromCADPoint(),
                    p.P3.FromCADPoint());

                return result;
            }
        }
    }


    namespace TerrainHeightCalculators
    {
        using Point3d = MyUtilities.Geometry.Point3d;
        using CadPlugin.KHNeu.Models.DTMs;

        /// <summary>
        /// Gets height of the closest DTM triangle
        /// </summary>
        public class DTMHeight : ITerrainHeight, ITerrainHeightHighlight
        {
            public double GetHeight(Point3d p)
            {
                // Falls back to the last triangle when the point lies outside all triangles, and
                // to height 0 when there is none.
                Triangle triangle = DTMManager.Instance.GetTriangle(p);

                if (triangle == null)
                    triangle = DTMManager.Instance.Last;

                double height = triangle?.GetHeight(p) ?? 0;

                return height;
            }

            public void Highlight()
            {
                DTMTriangleHighlight.Instance.TrackCurrentTriangle(DTMManager.Instance);
            }
        }

        /// <summary>
        /// Gets height values from a given triangle
        /// </summary>
        public class Face3dHeight : ITerrainHeight, ITerrainHeightHighlight
        {
            public Triangle Triangle { get; }

            public Face3dHeight(Triangle triangle)
            {
                Triangle = triangle;
            }

            public double GetHeight(Point3d p) => Triangle.GetHeight(p);

            public void Highlight()
            {
                DTMTriangleHighlight.Instance.Draw(Triangle);
            }
        }

        /// <summary>
        /// Return fixes height value
        /// </summary>
        public class FixedHeight : ITerrainHeight
        {
            public double Height { get; set; }

            public double GetHeight(Point3d p) => Height;

            public static FixedHeight Instance { get; } = new FixedHeight();

            private FixedHeight()
            {
            }
        }

        /// <summary>
        /// Returns height based on the selected point
        /// </summary>
        public class SelectedPoint : ITerrainHeight
        {
            public Point3d Point { get; private set; }

            public SelectedPoint(Point3d p)
            {
                this.Point = p;
            }

            public void SetPoint(Point3d p) => Point = p;

            /// <summary>
            /// Ignores p and always returns the picked point's Z.
            /// </summary>
            public double GetHeight(Point3d p) => Point.Z;
        }
    }
}
