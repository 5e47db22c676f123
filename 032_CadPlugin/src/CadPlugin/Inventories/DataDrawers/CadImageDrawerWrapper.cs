/*
 * Draws the damage codes of one aligned station as CAD images, each inside a closed, color-coded
 * frame polyline. The constructor asks CADImageManager to load every icon path known to
 * DamageKodeImageAssociator once, and it keeps the returned ImageInfo for each relative path.
 * DrawDamages reuses those entries: it sets position, size and rotation on them right before each
 * draw. Every image and polyline it creates is appended to the caller's list.
 */
using System;
using System.Collections.Generic;

namespace CadPlugin.Inventories.DataDrawers
{
    using Common;
    using Inventories.Drawers.DamageDescriptionAlignments;
    using Teigha.DatabaseServices;
    using MyUtilities.Geometry;
    using Inventories.Colors;

    /// <summary>
    /// Adapter of CadImageDrawer to enable drawing with text in form of CAD images
    /// and challenging line indicating highest damage class
    /// </summary>
    class CadImageDrawerWrapper
    {
        /// <summary>
        /// This manager is used both to load the images in the constructor and to draw them later.
        /// </summary>
        private CADImageManager cadDrawer;

        public CadImageDrawerWrapper(CADImageManager drawer)
        {
            cadDrawer = drawer;

            // loading images
            string imagesPath = GlobalConfig.DirectoryManager.Instance.InstallationSewageImagesDir;
            // GetAllImageFileNames can yield the same path for several codes. The ContainsKey
            // check keeps the ImageInfo from the first load of each path.
            foreach (var x in DamageKodeImageAssociator.GetAllImageFileNames())
            {
                string fullPath = imagesPath + x;
                var id = drawer.LoadImage(fullPath);
                if (!imageIds.ContainsKey(x))
                    imageIds.Add(x, id);
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this dictionary already exists
        /// when the loop above fills it.
        /// </summary>
        private Dictionary<string, CADImageManager.ImageInfo> imageIds = new Dictionary<string, CADImageManager.ImageInfo>();

        public void DrawDamages(TransactionData data, List<Entity> createdEntities,
            StationDamageDescriptionAligned station, double imageWidth, double imageHeight)
        {
            foreach (var textInfo in station.Texts)
            {
                // Only the first three characters select the icon, so "BAB A 3" becomes "BAB". A
                // text shorter than three characters makes Substring throw.
                string replacedText = textInfo.Text.Substring(0, 3);
                string imageName = DamageKodeImageAssociator.GetImageName(replacedText);

                // A null name means there is no exact code and no B/D default. In that case the
                // image is skipped, but the frame below is still drawn.
                if (imageName != null)
                {
                    // The same ImageInfo object is changed for every use, so its properties hold
                    // only the latest placement when DrawImage is called.
                    var imageId = imageIds[imageName];

                    imageId.Properties.BottomLeftPosition = CADGraphicsConverter
                        .FromCADPoint(textInfo.Position);
                    imageId.Properties.Width = imageWidth;
                    imageId.Properties.Height = imageHeight;
                    imageId.Properties.ImageRotationRad = textInfo.RotationRad;
                    // The direction is the x unit vector rotated by the station angle converted to
                    // radians. For example, 90 degrees gives π/2 and (0,1), which is then lifted
                    // to 3D.
                    imageId.Properties.DirectionVector = CADGraphicsConverter
                      .FromCADVector(CADGraphicsConverter.ToCADVector
                        (new Vector2d(1, 0)).RotateBy(station.AngleDeg * Math.PI / 180))
                      .GetAs3d();

                    cadDrawer.DrawImage(createdEntities, new CADImageManager.ImageInfo[] { imageId });
                }

                Polyline pl = data.CreateEntity<Polyline>();
                pl.Closed = true;
                createdEntities.Add(pl);
                pl.Color = ColorAssociations.GetDamageClassColor(textInfo.DamageClass);
                // scaleHatch is used as the start and end width of every segment. scaleLine is the
                // bulge set on alternating vertices, which turns those segments into arcs.
                double scaleHatch = 0.02;
                double scaleLine = 0.5;
                // The margin is 5% of the image width; a width of 2 gives a margin of 0.1.
                double margin = imageWidth * 0.05;
                var vertList = new List<Point2d>();

                pl.Elevation = textInfo.Position.Z;
                // direction 3 times ; the fourth for isConstant value
                Vector2d dir0 = new Vector2d(1, 0);
                Vector2d dir90 = CADGraphicsConverter.FromCADVector(CADGraphicsConverter.ToCADVector
                                            (dir0).RotateBy(Math.PI / 2)).GetUnitVector();
                Vector2d dirSzer = dir0.Multiply(margin);
                Vector2d dirWys = dir90.Multiply(margin);
                // The eight vertices trace a w×h rectangle with its corners cut by m:
                // (m,0),(w-m,0),(w,m),(w,h-m),(w-m,h),(m,h),(0,h-m),(0,m). With w=2, h=1 and m=0.1
                // this gives (0.1,0),(1.9,0),(2,0.1),(2,0.9),(1.9,1),(0.1,1),(0,0.9),(0,0.1).
                Point2d currPos = new Point2d();
                currPos = dirSzer.GetAsPoint();
                vertList.Add(currPos);
                currPos = currPos.Add(dir0.Multiply(imageWidth - 2 * margin));
                vertList.Add(currPos);
                currPos = currPos.Add(dirSzer).Add(dirWys);
                vertList.Add(currPos);
                currPos = currPos.Add(dir90.Multiply(imageHeight - 2 * margin));
                vertList.Add(currPos);
                currPos = currPos.Add(dirWys).Add(dirSzer.Negate());
                vertList.Add(currPos);
                currPos = currPos.Add(dir0.Multiply(-(imageWidth - 2 * margin)));
                vertList.Add(currPos);
                currPos = currPos.Add(dirSzer.Negate()).Add(dirWys.Negate());
                vertList.Add(currPos);
                currPos = currPos.Add(dir90.Multiply(-(imageHeight - 2 * margin)));
                vertList.Add(currPos);

                // Only X and Y are shifted to the text position; Z was applied earlier through
                // Elevation.
                Vector2d move = CADGraphicsConverter
                    .FromCADPoint(textInfo.Position)
                    .GetAs2d().GetAsVector();
                for (int i = 0; i < vertList.Count; i++)
                    vertList[i] = vertList[i].Add(move);

                // A bulge on vertex i shapes the segment from i to i+1. Odd vertices carry
                // scaleLine, so segments 1→2, 3→4, 5→6 and the closing 7→0 become arcs at the
                // corners, while the even segments stay straight edges.
                int j = 0;
                pl.AddVertexAt(j, CADGraphicsConverter.ToCADPoint(vertList[j]), 0, scaleHatch, scaleHatch);
                j++;
                pl.AddVertexAt(j, CADGraphicsConverter.ToCADPoint(vertList[j]), scaleLine, scaleHatch, scaleHatch);
                j++;
                pl.AddVertexAt(j, CADGraphicsConverter.ToCADPoint(vertList[j]), 0, scaleHatch, scaleHatch);
                j++;
                pl.AddVertexAt(j, CADGraphicsConverter.ToCADPoint(vertList[j]), scaleLine, scaleHatch, scaleHatch);
                j++;
                pl.AddVertexAt(j, CADGraphicsConverter.ToCADPoint(vertList[j]), 0, scaleHatch, scaleHatch);
                j++;
                pl.AddVertexAt(j, CADGraphicsConverter.ToCADPoint(vertList[j]), scaleLine, scaleHatch, scaleHatch);
                j++;
                pl.AddVertexAt(j, CADGraphicsConverter.ToCADPoint(vertList[j]), 0, scaleHatch, scaleHatch);
                j++;
                pl.AddVertexAt(j, CADGraphicsConverter.ToCADPoint(vertList[j]), scaleLine, scaleHatch, scaleHatch);
            }
        }
    }

 
}
