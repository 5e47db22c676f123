using Teigha.DatabaseServices;
using Teigha.Geometry;
using MyUtilities.Geometry;
using System;
using Point3d = Teigha.Geometry.Point3d;
using Vector3d = Teigha.Geometry.Vector3d;
using Matrix3d = Teigha.Geometry.Matrix3d;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.Common
{
    /// <summary>
    /// Loads raster image definitions into the named image dictionary and draws images from them,
    /// all within one caller's transaction.
    /// </summary>
    public class CADImageManager
    {
        #region Private Members
        private readonly Transaction tr;
        private readonly Database db;
        private DBDictionary imageDictionary;
        /// <summary>
        /// Holds only definitions loaded through this instance, keyed by dictionary name; DrawImage
        /// accepts nothing else.
        /// </summary>
        private Dictionary<string, Tuple<ObjectId, RasterImageDef>> rasterImageDefs = new Dictionary<string, Tuple<ObjectId, RasterImageDef>>();
        #endregion

        /// <summary>
        /// Initialize ImageManager.
        /// </summary>
        public CADImageManager(Transaction tr, Database db)
        {
            this.tr = tr;
            this.db = db;

            ObjectId dictId = RasterImageDef.GetImageDictionary(db);

            // The image dictionary is created on first use when the drawing has none.
            if (dictId.IsNull)
            {
                // Create Image dictionary if not available
                RasterImageDef.CreateImageDictionary(db);
                dictId = RasterImageDef.GetImageDictionary(db);
            }
            // Open the image dictionary
            imageDictionary = tr.GetObject(dictId, OpenMode.ForRead) as DBDictionary;
        }

        public ImageInfo LoadImage(string fileName)
        {
            ImageInfo imageInfo = GetImageInfo(fileName);

            RasterImageDef imageDef;
            ObjectId imageDefId;
            // A definition already in the drawing is reused and added to the local cache.
            if (imageDictionary.Contains(imageInfo.Id))
            {
                //Image definition already exists in imageDictionary
                imageDefId = imageDictionary.GetAt(imageInfo.Id);
                imageDef = tr.GetObject(imageDefId, OpenMode.ForWrite) as RasterImageDef;
                rasterImageDefs[imageInfo.Id] = new Tuple<ObjectId, RasterImageDef>(imageDefId, imageDef);
            }
            else
            {
                // Create new image definition
                imageDef = new RasterImageDef();

                // The dictionary is opened for write only while the new entry is added and is
                // returned to read afterwards.
                imageDictionary.UpgradeOpen();

                // Add imageDef to the dictionary
                // DisplayImageDefId is the image def object id
                imageDefId = imageDictionary.SetAt(imageInfo.Id, imageDef);

                // Registered with the transaction right after SetAt so the new definition is
                // committed or rolled back with it.
                tr.AddNewlyCreatedDBObject(imageDef, true);

                // Set image filename
                // The following call causes AutoCAD to load the image file, get image size and resolution, etc.
                imageDef.SourceFileName = imageInfo.FilePath;
                // Load the image into AutoCAD and start the Imager Manager
                // Actually load image file into cache
                imageDef.Load();

                imageDictionary.DowngradeOpen();

                // Add throws if the same id was already loaded by this instance.
                rasterImageDefs.Add(imageInfo.Id, new Tuple<ObjectId, RasterImageDef>(imageDefId, imageDef));
            }

            return imageInfo;
        }

        /// <summary>
        /// Each image must have been loaded through this instance first; each new raster entity is
        /// appended to createdEntities.
        /// </summary>
        public void DrawImage(List<Entity> createdEntities, params ImageInfo[] infos)
        {
            ObjectId imageDefId;
            RasterImageDef imageDef = null;

            BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            foreach (ImageInfo info in infos)
            {
                if (!rasterImageDefs.ContainsKey(info.Id))
                    throw new System.IO.FileNotFoundException($"Image {info.Id} has not been loaded! You must Load it first.");

                imageDefId = rasterImageDefs[info.Id].Item1;
                imageDef = rasterImageDefs[info.Id].Item2;

                RasterImage raster = new RasterImage();
                raster.ImageDefId = imageDefId;

                // Add the image entity. Make sure you follow the correct open/close pattern
                btr.AppendEntity(raster);
                tr.AddNewlyCreatedDBObject(raster, true);
                createdEntities.Add(raster);

                double width = info.Properties.Width;
                double height = info.Properties.Height;

                var position = info.Properties.BottomLeftPosition;
                Vector3d px;

                var dv = info.Properties.DirectionVector;

                // Flattens the direction to XY and normalises it before scaling by width.
                dv = dv.GetAs2d().GetAs3d(0);
                dv = dv.GetUnitVector();

                px = dv.Multiply(width).ToCADVector();

                double rad = Math.PI / 2;

                dv = info.Properties.DirectionVector;

                dv = dv.GetAs2d().GetAs3d(0);
                dv = dv.GetUnitVector();

                Vector3d py = dv.Multiply(height).ToCADVector().RotateBy(rad, Vector3d.ZAxis);

                CoordinateSystem3d cc = new CoordinateSystem3d(position.ToCADPoint(), px, py);
                // This replaces the coordinate system built just above, so the direction vector
                // has no effect and images are always placed axis-aligned.
                cc = new CoordinateSystem3d(position.ToCADPoint(), new Vector3d(width, 0, 0), new Vector3d(0, height, 0));

                //Image has been correctly placed from the left bottom corner and has correct size.
                raster.Orientation = cc;

                // Rotations under 0.001 radians are ignored.
                if (!DoubleHelper.AreEqual(info.Properties.ImageRotationRad, 0, 0.001))
                {
                    //Rotation point is center of the image - it is being rotated by angle
                    Point3d rotationPt = new Point3d(position.X + width / 2, position.Y + height / 2, 0);
                    raster.TransformBy(Matrix3d.Rotation(info.Properties.ImageRotationRad, Vector3d.ZAxis, rotationPt));
                }


                // Attach image def object to the image entity. This will cause AutoCAD
                // to automatically add the image entity to the image def's ownerids.
                // You can loop through the owner ids of the images to find out how many
                // instances are referenced by a particular image def
                raster.AssociateRasterDef(imageDef);

            }
        }

        /// <summary>
        /// Finds a dictionary name for the file: the file name, or the file name plus a counter
        /// when that name already points to a different file.
        /// </summary>
        private ImageInfo GetImageInfo(string filePath)
        {
            RasterImageDef imageDef;
            ObjectId imageDefId;

            string imageId = System.IO.Path.GetFileName(filePath);
            string testId = imageId;
            ImageInfo imageInfo = null;

            int idx = 0;

            do
            {
                if (imageDictionary.Contains(testId))
                {
                    imageDefId = imageDictionary.GetAt(testId);
                    imageDef = tr.GetObject(imageDefId, OpenMode.ForWrite) as RasterImageDef;

                    // A name already used for the same path is reused, so loading one file twice
                    // shares its definition.
                    if (imageDef.SourceFileName == filePath)
                    {
                        imageInfo = new ImageInfo2(testId, filePath);
                    }

                    // Example: for "a.png" the names tried are "a.png", "a.png0", "a.png1" until
                    // one is free or matches the path.
                    testId = imageId + (idx++);
                }
                else
                {
                    imageInfo = new ImageInfo2(testId, filePath);
                }
            }
            while (imageInfo == null);

            return imageInfo;
        }

        public class ImageInfo
        {
            private ImageInfoProperties _Properties;

            public System.String Id { get; private set; }
            public System.String FilePath { get; private set; }

            public ImageInfoProperties Properties
            {
                get { return _Properties; }
                set
                {
                    // Properties can never be set to null.
                    if (value == null)
                        throw new ArgumentNullException("ImageInfo can't have empty properties.");
                    _Properties = value;
                }
            }

            protected ImageInfo(string id, string path)
            {
                Id = id;
                FilePath = path;

                Properties = new ImageInfoProperties();
            }
        }

        public class ImageInfoProperties
        {
            public System.Double Width { get; set; }
            public System.Double Height { get; set; }

            public MyUtilities.Geometry.Point3d BottomLeftPosition { get; set; }
            public MyUtilities.Geometry.Vector3d DirectionVector { get; set; }
            public double ImageRotationRad { get; set; } = 0;

            /// <summary>
            /// Defaults are a 1 by 1 image at the origin facing along X.
            /// </summary>
            public ImageInfoProperties()
            {
                Width = 1;
                Height = 1;
                BottomLeftPosition = new MyUtilities.Geometry.Point3d(0, 0, 0);
                DirectionVector = new MyUtilities.Geometry.Vector3d(1, 0, 0);
            }
        }



        private class ImageInfo2 : ImageInfo
        {
            public ImageInfo2(string id, string path) : base(id, path)
            {
            }
        }
    }
}
