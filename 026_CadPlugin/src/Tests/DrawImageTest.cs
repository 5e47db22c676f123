/*
 * Places the same PNG file into the active drawing in two ways. Start goes through
 * CADImageManager: it loads the image, gives it a unit direction vector and draws it into an
 * entity list, then prints how long the draw and the commit each took. Start1 uses the raster
 * image API directly. It finds or creates the image dictionary, reuses or creates a RasterImageDef
 * under the key "pipe", and adds one RasterImage to model space, sized from the image's resolution
 * and pixel count.
 */
using CadPlugin.Common;
using Teigha.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Bricscad.EditorInput;

namespace CadPlugin.Tests
{
    class DrawImageTest
    {
        
        public static void Start()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database localDb = doc.Database;
            using (var transact = localDb.TransactionManager.StartTransaction())
            {
                TransactionData td = new TransactionData(doc, transact);
                CADImageManager imgMgr = new CADImageManager(transact, doc.Database);
                String fileName = @"C:\Program Files\TALNORIO ingenieursoftware\TALNORIO 3.7\Support\Images\damage_crack.png";
                var imgInfo = imgMgr.LoadImage(fileName);
                // (2, 1, 0) has length √5, so the unit vector is about (0.894, 0.447, 0).
                imgInfo.Properties.DirectionVector = new MyUtilities.Geometry.Vector3d(2, 1, 0).GetUnitVector();
                
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                
                List<Entity> lst = new List<Entity>();
                // The stopwatch brackets only DrawImage; the commit is timed separately below.
                imgMgr.DrawImage(lst, imgInfo);
                sw.Stop();
                ed.WriteMessage($"Time to draw {sw.ElapsedMilliseconds}");
                // Restart sets the elapsed time back to zero, so the second message shows the
                // commit time alone.
                sw.Restart();
                transact.Commit();
                sw.Stop();
                ed.WriteMessage($"Time to commit {sw.ElapsedMilliseconds}");
            }
        }

        public static void Start1()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database localDb = doc.Database;
            
            ObjectId imageDefId;
            using (Transaction trans = localDb.TransactionManager.StartTransaction())
            {
                string imageDefKey = "pipe";
                var path = @"C:\Program Files\TALNORIO ingenieursoftware\TALNORIO 3.7\Support\Images\damage_crack.png";
                RasterImageDef imageDef;
                bool AddRasterImageDef = false;
                // A drawing without an image dictionary returns a null id, so the dictionary is
                // created before it is opened.
                imageDefId = RasterImageDef.GetImageDictionary(localDb);
                if (imageDefId.IsNull)
                {
                    imageDefId = RasterImageDef.CreateImageDictionary(localDb);
                }
                var imageDefDictionary = trans.GetObject(
                    imageDefId,
                     OpenMode.ForRead) as DBDictionary;

                // An existing definition under "pipe" is reused as it stands; SourceFileName is
                // not set to path on this branch, so the definition keeps pointing at whatever
                // file it already had.
                if (imageDefDictionary.Contains(imageDefKey))
                {
                    imageDefId = imageDefDictionary.GetAt(imageDefKey);
                    imageDef = trans.GetObject(imageDefId, OpenMode.ForWrite) as RasterImageDef;
                }
                else
                {
                    imageDef = new RasterImageDef();
                    // The dictionary was opened for read and must be upgraded before SetAt can add
                    // the new definition to it.
                    imageDefDictionary.UpgradeOpen();
                    imageDefId = imageDefDictionary.SetAt(
                        imageDefKey, imageDef);
                    trans.AddNewlyCreatedDBObject(imageDef, true);
                    imageDef.SourceFileName = path;
                    // Load reads the file, which gives the definition the ResolutionMMPerPixel
                    // used to size the image below.
                    imageDef.Load();
                    AddRasterImageDef = true;
                }
                BlockTable blockTable = trans.GetObject(localDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord current = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                using (RasterImage ri = new RasterImage()) 
                {
                    current.AppendEntity(ri);
                    trans.AddNewlyCreatedDBObject(ri, true);
                    ri.ImageDefId = imageDefId;
                    Teigha.Geometry.Vector3d vectorU;
                    Teigha.Geometry.Vector3d vectorV;
                    // In an English-measurement drawing the units are inches, so millimetres are
                    // divided by 25.4: 0.5 mm per pixel across 200 pixels is 100 mm, about 3.94
                    // units.
                    if(localDb.Measurement==MeasurementValue.English)
                    {
                        vectorU = new Teigha.Geometry.Vector3d(imageDef.ResolutionMMPerPixel.X * ri.ImageWidth / 25.4, 0, 0);
                        vectorV = new Teigha.Geometry.Vector3d(0, imageDef.ResolutionMMPerPixel.Y * ri.ImageHeight / 25.4, 0);
                    }
                    else
                    {
                        vectorU = new Teigha.Geometry.Vector3d(imageDef.ResolutionMMPerPixel.X * ri.ImageWidth, 0, 0);
                        vectorV = new Teigha.Geometry.Vector3d(0, imageDef.ResolutionMMPerPixel.Y * ri.ImageHeight, 0);
                    }
                    // The origin lies twice the image height below the X axis and the V vector is
                    // doubled, so the image is stretched to twice its height, with its top edge at
                    // y = 0 and its left edge at x = 1.
                    var origin = new Point3d(1,-vectorV.Length*2,0);
                    
                    var orientation = new Teigha.Geometry.CoordinateSystem3d(origin, vectorU, vectorV*2);
                    ri.Orientation = orientation;
                    ri.Rotation = 0;

                    ri.AssociateRasterDef(imageDef);//value of image definition
                    if (AddRasterImageDef)
                    {
                        imageDef.Dispose();// image definition was added to the database, and RasterImageDef is a DisposableWrapper
                    }
                }
                trans.Commit();
            }
        }
    }
}
