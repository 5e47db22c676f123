/*
 * Creates, loads, deletes, inserts, scales and edits block definitions and block references in a
 * drawing database. Most methods work inside a transaction the caller owns, passed either as a
 * Transaction or as a TransactionWrapper that exposes the block table, model space and
 * transaction. They don't commit it. The exceptions are DeleteBlock(Document, ...) and
 * LoadBlockFromOutside, which start and commit their own transaction. A usual path is to load or
 * create a definition, insert it with CreateBlockReference, which turns each attribute definition
 * into an attribute reference, and later scale or edit those references. The attribute-preserving
 * scaling methods share one pattern: record each attribute's position relative to the first
 * attribute, blank its text, change the block, then restore positions, heights and text.
 */
using Bricscad.ApplicationServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CadPlugin.Common
{
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.GraphicsInterface;
    using Teigha.Colors;

    public static class CADBlockHelper
    {
        /// <summary>
        /// Translates only, with no rotation or scaling. The displacement is the vector from the
        /// current insertion point to the target. For example, Position (1,2,0) moved to (4,6,0)
        /// gives a displacement of (3,4,0).
        /// </summary>
        public static void SetPosition(this BlockReference br, Point3d newPosition)
        {
            Vector3d fromPosition = br.Position.GetVectorTo(newPosition);
            Matrix3d matrix = Matrix3d.Displacement(fromPosition);
            br.TransformBy(matrix);
        }

        public static bool DoesBlockNameExist(this TransactionWrapper tw, string name)
        {
            return tw.BlockTable.Has(name);
        }

        /// <summary>
        /// Iteration is deferred, so each record is opened only as the caller enumerates, and the
        /// transaction must still be active then. No filter is applied, so layout records such as
        /// model space are named too.
        /// </summary>
        public static IEnumerable<string> GetBlockNames(TransactionWrapper tw)
        {
            foreach (var bTrId in tw.BlockTable)
            {
                var rec = tw.Tr.GetObject(bTrId, OpenMode.ForRead) as BlockTableRecord;
                if (rec is null)
                    continue;
                yield return rec.Name;
            }
        }

        /// <summary>
        /// Throws DuplicateObjectException when the name is already taken and builds nothing. The
        /// block table must be open for write before Add, so it is upgraded when needed. The
        /// entities must be new objects, because each is appended to the definition and registered
        /// with the transaction. The returned id is the definition's id; no reference is inserted.
        /// </summary>
        public static ObjectId CreateNewBlockWithAttributes(TransactionWrapper tw, string name, Entity[] entities, MText[] attributes)
        {
            if (tw.BlockTable.Has(name))
                throw new MyExceptions.DuplicateObjectException("Block with name " + name + " already exists!");
            if (!tw.BlockTable.IsWriteEnabled)
                tw.BlockTable.UpgradeOpen();
            if (!tw.ModelSpace.IsWriteEnabled)
                tw.ModelSpace.UpgradeOpen();
            var btr = new BlockTableRecord();
            btr.Name = name;
            // The record is added to the table and registered with the transaction before any
            // entity is appended, so entities go into a record that already lives in the database.
            var btrId = tw.BlockTable.Add(btr);
            tw.Tr.AddNewlyCreatedDBObject(btr, true);
            foreach (var entity in entities)
            {
                // Append it to the BlockTableRecord object, and to the transaction
                btr.AppendEntity(entity);
                tw.Tr.AddNewlyCreatedDBObject(entity, true);
            }
            foreach (var attribute in attributes)
            {
                // Each MText becomes an attribute definition. Contents, the raw MText string with
                // any formatting codes, becomes the tag. Text, the plain string, becomes the
                // default value. Location, height and color are copied as they are.
                var at = new AttributeDefinition();
                at.Tag = attribute.Contents;
                at.Position = attribute.Location;
                at.TextString = attribute.Text;
                at.Height = attribute.TextHeight;
                at.Color = attribute.Color;
                // The layer is copied only when it is non-empty; otherwise the definition keeps
                // the layer it gets by default.
                if (!string.IsNullOrEmpty(attribute.Layer))
                    at.Layer = attribute.Layer;
                btr.AppendEntity(at);
                tw.Tr.AddNewlyCreatedDBObject(at, true);
            }
            return btrId;
        }
        /// <summary>
        /// Same steps as CreateNewBlockWithAttributes, without attribute definitions. Because of
        /// params, entities can be passed inline, and passing none creates an empty definition.
        /// </summary>
        public static ObjectId CreateNewBlock(TransactionWrapper tw, string name, params Entity[] entities)
        {
            if (tw.BlockTable.Has(name))
                throw new MyExceptions.DuplicateObjectException("Block with name " + name + " already exists!");
            if (!tw.BlockTable.IsWriteEnabled)
                tw.BlockTable.UpgradeOpen();
            if (!tw.ModelSpace.IsWriteEnabled)
                tw.ModelSpace.UpgradeOpen();
            var btr = new BlockTableRecord();
            btr.Name = name;

            ObjectId btrId = tw.BlockTable.Add(btr);
            tw.Tr.AddNewlyCreatedDBObject(btr, true);
            foreach (var entity in entities)
            {
                // Append it to the BlockTableRecord object, and to the transaction
                btr.AppendEntity(entity);
                tw.Tr.AddNewlyCreatedDBObject(entity, true);
            }
            return btrId;
        }

        /// <summary>
        /// Commit is reached only when the inner overload returns normally. A missing name throws
        /// KeyNotFoundException and leaves the using block without committing.
        /// </summary>
        public static void DeleteBlock(Document doc, string blockName)
        {
            using (var tw = doc.StartTransaction(false))
            {
                DeleteBlock(tw, blockName);
                tw.Commit();
            }
        }
        /// <summary>
        /// The order is references first, then the definition's entities, then the record itself.
        /// The name must exist, or KeyNotFoundException is thrown before anything is opened for
        /// write.
        /// </summary>
        public static void DeleteBlock(TransactionWrapper tw, string blockName)
        {
            if (!tw.BlockTable.Has(blockName))
                throw new KeyNotFoundException("Unable to delete Block. Name (" + blockName + ") not found!");
            if (!tw.BlockTable.IsWriteEnabled)
                tw.BlockTable.UpgradeOpen();
            if (!tw.ModelSpace.IsWriteEnabled) 
                tw.ModelSpace.UpgradeOpen();
            var btr = tw.GetObjectWrite<BlockTableRecord>(tw.BlockTable[blockName], false);

            // DELETE EXISTING INSTANCES OF THIS BLOCK, TO ERASE INSERT-DEFINITION OF THE BLOCK
            var blockReferenceIds = btr.GetBlockReferenceIds(true, true);
            foreach (var id in blockReferenceIds)
            {
                var obj = tw.GetObjectWrite<DBObject>(id, false);
                obj.Erase();
            }

            // ERASE CONTENTS OF BLOCK
            foreach (var id in btr)
            {
                var obj = tw.GetObjectWrite<DBObject>(id, false);
                obj.Erase();
            }
           
            // Any exception from RemoveField is swallowed, so the record is erased whether or not
            // that call succeeds.
            try
            {
                tw.BlockTable.RemoveField(blockName);
            }
            catch { }
            btr.Erase();
        }

        /// <summary>
        /// When the name is missing, the DWG at fullBlockPath is read into an empty side database
        /// with no document. Database.Insert then adds it as a definition with that name. The
        /// record is then opened for write and returned through the ref parameter. The ids of its
        /// attribute definitions are appended to attributesId, and entries already in the list are
        /// kept.
        /// </summary>
        public static void LoadBlockAttributes(BlockTable blockTable, ref BlockTableRecord blockRecord, string blockName, string fullBlockPath, Database db, List<ObjectId> attributesId, Transaction tr)
        {
            if (!blockTable.Has(blockName))
            {
                Database blockDb = new Database(false, true);
                blockDb.ReadDwgFile(fullBlockPath, FileOpenMode.OpenForReadAndAllShare, false, "");
                ObjectId id = db.Insert(blockName, blockDb, false);
            }
            // blockTable must be the table of db, so that the definition just inserted can be
            // found by name here.
            blockRecord = tr.GetObject(blockTable[blockName], OpenMode.ForWrite) as BlockTableRecord;
            // iterate through each attribute in block record to get all atributes
            foreach (ObjectId id in blockRecord)
            {
                Entity entity = tr.GetObject(id, OpenMode.ForRead) as Entity;
                if (entity is AttributeDefinition)
                {
                    attributesId.Add(id);
                }
            }
        }
        /// <summary>
        /// Loads from a fixed installation folder. The folder path ends with a backslash because
        /// LoadBlockFromOutside joins the folder, the name and ".dwg" by plain concatenation.
        /// </summary>
        public static void LoadBlockFromBlocksFolder(this Document doc, string blockName)
        {
            string blockDir = @"C:\Program Files\Common Files\TALNORIO Blöcke\";
            LoadBlockFromOutside(doc.Database, blockDir, blockName);
        }
        /// <summary>
        /// Runs in its own transaction and commits it. An existing name means nothing is read and
        /// only the commit happens. The file name is built by string concatenation, so dirPath must
        /// end with a separator: dirPath "X\" with blockName "Door" gives "X\Door.dwg". The side
        /// database is disposed by the using block.
        /// </summary>
        public static void LoadBlockFromOutside(Database db, string dirPath, string blockName)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                if (!blockTable.Has(blockName))
                {
                    using (Database blockDb = new Database(false, true))
                    {
                        string fileName = dirPath + blockName + ".dwg";
                        // A missing file is logged and FileNotFoundException is thrown before the
                        // commit, so nothing is added.
                        if (!File.Exists(fileName))
                        { 
                            MyLog.MyTraceSource.Error($"Block: {blockName} is not found on: <{dirPath}>");
                            throw new FileNotFoundException(fileName);
                        }
                        else
                        {
                            blockDb.ReadDwgFile(fileName, FileOpenMode.OpenForReadAndAllShare, false, "");
                            var tmpId = db.Insert(blockName, blockDb, false);
                        }
                    }
                }
                tr.Commit();
            }
        }


        /// <summary>
        /// GetAs3d places the 2D point at Z = 0. The wrapper's own block table and model space are
        /// used, so the reference always lands in model space.
        /// </summary>
        public static BlockReference? CreateBlockReference(this TransactionWrapper tw, string blockName, Teigha.Geometry.Point2d insertionPoint, Dictionary<string, string>? attNameValue = null, Dictionary<string, Color>? attNameColor = null)
        {
            return CreateBlockReference(tw, tw.BlockTable, tw.ModelSpace, blockName, insertionPoint.GetAs3d(), attNameValue, attNameColor);
        }

        /// <summary>
        /// Create block reference
        /// </summary>
        /// <param name="tr">Transaction</param>
        /// <param name="bt">block table</param>
        /// <param name="modelSpace">model space</param>
        /// <param name="blockName">name of the block to insert</param>
        /// <param name="insertionPoint">point where to insert a block</param>
        /// <param name="attNameValue">Initial block attributes name-values; Key is attribute name, Value is attribute value</param>
        /// <param name="attNameColor">Initial block attributes name-colors; Key is attribute name, Value is attribute color</param>
        public static BlockReference? CreateBlockReference(Transaction tr, BlockTable bt, BlockTableRecord modelSpace, string blockName, Point3d insertionPoint, Dictionary<string, string> attNameValue, Dictionary<string, Color>? attNameColor = null)
        {
            // An unknown name yields null, and no reference or attribute is created.
            if (!bt.Has(blockName))
                return null;
            var btr = tr.GetObject(bt[blockName], OpenMode.ForRead) as BlockTableRecord;

            // The reference is created at the given point with the BlockReference defaults for
            // scale and rotation. It is appended to model space and registered before its
            // attributes are added.
            BlockReference br = new BlockReference(insertionPoint, btr.Id);
            if (!modelSpace.IsWriteEnabled)
                modelSpace.UpgradeOpen();
            modelSpace.AppendEntity(br);
            tr.AddNewlyCreatedDBObject(br, true);

            // HasAttributeDefinitions lets blocks without attributes skip the scan of every entity
            // in the definition.
            if (btr.HasAttributeDefinitions)
            {
                foreach (ObjectId id in btr)
                {
                    DBObject obj = tr.GetObject(id, OpenMode.ForRead);
                    if (obj is AttributeDefinition)
                    {
                        AttributeDefinition attDef = (AttributeDefinition)obj;
                        string attName = attDef.Tag;
                        AttributeReference attRef = new AttributeReference();
                        // The attribute reference is appended and registered before
                        // SetAttributeFromBlock. That call takes the definition's properties
                        // through the block transform. The color override and the explicit
                        // position come after it, so they are the values that remain.
                        br.AttributeCollection.AppendAttribute(attRef);
                        tr.AddNewlyCreatedDBObject(attRef, true);
                        attRef.SetAttributeFromBlock(attDef, br.BlockTransform);
                        if (attNameColor?.ContainsKey(attName) == true)
                            attRef.Color = attNameColor[attName];
                        attRef.Position = attDef.Position.TransformBy(br.BlockTransform);
                        // Every attribute's text is replaced. A tag missing from attNameValue, or
                        // a null dictionary, leaves an empty string rather than the definition's
                        // default. For example, with {"NR":"5"} and tags NR and TYP, NR shows "5"
                        // and TYP is blank.
                        var str = "";
                        if (attNameValue?.ContainsKey(attName) == true)
                            str = attNameValue[attName];
                        attRef.TextString = str;
                    }
                }
            }
            return br;
        }
        /// <summary>
        /// Turns an absolute target into a factor relative to the current X scale, and only X is
        /// read. For example, current X 2 and target 5 give scaleBy 2.5.
        /// </summary>
        public static void ScaleBlockReferenceTo(Transaction tr, BlockReference br, double scale, bool scaleAttributes = false)
        {
            double br_scale = br.ScaleFactors.X;
            double scaleBy = scale / br_scale;
            ScaleBlockReference(tr, br, scaleBy, scaleAttributes);
        }

        /// <summary>
        /// Earlier scaling didn't work, because block is scaled, but attributeReferences remain at same position and with same size
        /// - Thus AttributeReferences are gathered and after block scaling they are scaled directly (which is appropriate)
        /// - Attributes are moved faraway, then block is moved and scaled, then attributes are returned relative to block position and scaled
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="br"></param>
        /// <param name="scaleBy"></param>
        public static void ScaleBlockReference(Transaction tr, BlockReference br, double scaleBy, bool scaleAttributes = false)
        {
            // true    = attributes scale according to pair distance; and depending on block scaling, THEY ARE NOT KEPT CLOSE TO TEXT
            // false     = attributes are kept close to text and don't scale (only single distance is measured for BlockReference badge positioning, scales and moves closer or away to text)
            if (scaleAttributes)
            {
                // Scales about the insertion point, so the insertion point stays put while
                // geometry and attribute offsets grow by scaleBy.
                Matrix3d matrix = Matrix3d.Scaling(scaleBy, br.Position);
                br.TransformBy(matrix);
            }
            else
            {
                // The first attribute is the anchor. Its absolute XY and its offset from the
                // insertion point are stored. Every later attribute is stored as an offset from
                // the anchor, together with its absolute Z, its height and its text.
                double br_scale = br.ScaleFactors.X;
                List<Tuple<AttributeReference, double, Vector3d, string>> attNameValues = new();
                Vector2d blockToAttributesVector = new();
                Vector2d blockToAttributesVector_firstBackup = new();
                bool first = true;
                // 1st step: gather attributes state
                foreach (ObjectId objId in br.AttributeCollection)
                {
                    AttributeReference attributeReference = tr.GetObject(objId, OpenMode.ForWrite) as AttributeReference;

                    Vector2d newVector = new();
                    if (first)
                    {
                        first = false;
                        blockToAttributesVector = new Vector2d(attributeReference.Position.X, attributeReference.Position.Y); // init vector to replace
                        blockToAttributesVector_firstBackup = blockToAttributesVector.Subtract(new Vector2d(br.Position.X, br.Position.Y));
                        newVector = new Vector2d(0, 0);
                    }
                    else
                    {
                        newVector = new Vector2d(attributeReference.Position.X, attributeReference.Position.Y).Subtract(blockToAttributesVector);
                    }

                    // Each tuple holds the reference, its height before scaling, its offset from
                    // the anchor (with absolute Z) and its text, so all four can be put back after
                    // the block is scaled.
                    attNameValues.Add(new(attributeReference, attributeReference.Height, new Vector3d(newVector.X, newVector.Y, attributeReference.Position.Z), attributeReference.TextString));
                    // The text stays empty from here until the restore loop below writes it back.
                    attributeReference.TextString = "";
                }
                // 2nd: transform just block
                Matrix3d matrix = Matrix3d.Scaling(scaleBy, br.Position);
                br.TransformBy(matrix);
                // 3rd: fix its attributes
                blockToAttributesVector_firstBackup = blockToAttributesVector_firstBackup.MultiplyBy(1); // keep away from same place (to not  overlap each other)
                // The anchor is rebuilt as the insertion point plus the stored offset. For
                // example, block at (10,10) and first attribute at (12,10) give offset (2,0) and
                // the anchor (12,10). A second attribute at (12,8) was stored as (0,-2) and is
                // returned to (12,8) with its old height.
                blockToAttributesVector = blockToAttributesVector_firstBackup.Add(new Vector2d(br.Position.X, br.Position.Y)); // transform it to be in proper place
                foreach ((AttributeReference att, double height, Vector3d posRel, string textStr) in attNameValues)
                {
                    att.UpgradeOpen();
                    att.Height = height;
                    var finalOffset3d = posRel;
                    var finalOffset = blockToAttributesVector.Add(new Vector2d(finalOffset3d.X, finalOffset3d.Y));
                    att.Position = new Point3d(finalOffset.X, finalOffset.Y, finalOffset3d.Z);
                    att.TextString = textStr;
                }
            }
        }
        /// <summary>
        /// The scale factors are set absolutely, not multiplied. Attributes are recorded relative
        /// to the first one, just as in the other overload, and their text is blanked during the
        /// change.
        /// </summary>
        public static void ScaleBlockReference(Transaction tr, BlockReference br, double scaleX, double scaleY, double scaleZ = 1)
        {
            List<Tuple<AttributeReference, double, Vector3d, string>> attNameValues = new();
            // 1st step: read current attribute attributes
            Vector2d blockToAttributesVector = new();
            Vector2d blockToAttributesVector_firstBackup = new();
            bool first = true;
            foreach (ObjectId objId in br.AttributeCollection)
            {
                AttributeReference attRef = tr.GetObject(objId, OpenMode.ForWrite) as AttributeReference;

                Vector2d newVector = new();
                if (first)
                {
                    first = false;
                    blockToAttributesVector = new Vector2d(attRef.Position.X, attRef.Position.Y);
                    blockToAttributesVector_firstBackup = blockToAttributesVector.Subtract(new Vector2d(br.Position.X, br.Position.Y));
                    newVector = new Vector2d(0, 0);
                }
                else
                {
                    newVector = new Vector2d(attRef.Position.X, attRef.Position.Y).Subtract(blockToAttributesVector);
                }
                var height = attRef.Height;
                attNameValues.Add(new(attRef, height, new Vector3d(newVector.X, newVector.Y, attRef.Position.Z), attRef.TextString));

                attRef.TextString = "";
            }

            // 2nd: scale block
            if (DoubleHelper.AreEqual(scaleX, 0, 1e-5))
                scaleX = 1;
            if (DoubleHelper.AreEqual(scaleY, 0, 1e-5))
                scaleY = 1;
            if (DoubleHelper.AreEqual(scaleZ, 0, 1e-6))
                scaleZ = 1;
            br.ScaleFactors = new Scale3d(scaleX, scaleY, scaleZ);

            // 3rd: fix its attributes
            blockToAttributesVector_firstBackup = blockToAttributesVector_firstBackup.MultiplyBy(scaleX); // scale distance of block->attribute
            blockToAttributesVector = blockToAttributesVector_firstBackup.Add(new Vector2d(br.Position.X, br.Position.Y)); // view on offseted vector - apply it to block position
            foreach ((AttributeReference att, double height, Vector3d posRel, string textStr) in attNameValues)
            {
                att.UpgradeOpen();
                att.Height = height;
                var finalOffset3d = posRel;
                var finalOffset = blockToAttributesVector.Add(new Vector2d(finalOffset3d.X, finalOffset3d.Y));
                att.Position = new Point3d(finalOffset.X, finalOffset.Y, finalOffset3d.Z);
                att.TextString = textStr;
            }
        }

        /// <summary>
        /// Deprecated because scaling block manually by vertices (complicated) instead of resizing block
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="br"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        [Obsolete("Use new method for scaling (which scales block directly, not manually calculating vertices)")]
        static void ScaleBlockReferenceOLD(Transaction tr, BlockReference br, double scaleX, double scaleY)
        {
            // Records the attributes exactly as the other scaling methods do. It then rewrites the
            // definition's first entity instead of changing the reference's scale factors.
            List<Tuple<AttributeReference, double, Vector3d, string>> attNameValues = new();
            // 1st step: read current attribute attributes
            Vector2d blockToAttributesVector = new();
            Vector2d blockToAttributesVector_firstBackup = new();
            bool first = true;
            foreach (ObjectId objId in br.AttributeCollection)
            {
                AttributeReference attRef = tr.GetObject(objId, OpenMode.ForWrite) as AttributeReference;

                Vector2d newVector = new();
                if (first)
                {
                    first = false;
                    blockToAttributesVector = new Vector2d(attRef.Position.X, attRef.Position.Y);
                    blockToAttributesVector_firstBackup = blockToAttributesVector.Subtract(new Vector2d(br.Position.X, br.Position.Y));
                    newVector = new Vector2d(0, 0);
                }
                else
                {
                    newVector = new Vector2d(attRef.Position.X, attRef.Position.Y).Subtract(blockToAttributesVector);
                }
                var height = attRef.Height;
                attNameValues.Add(new(attRef, height, new Vector3d(newVector.X, newVector.Y, attRef.Position.Z), attRef.TextString));

                attRef.TextString = "";
            }

            // Get block's box
            var ents = GetBlockDefinitionEntities(tr, br);
            // Only the first entity is handled, because of the break at the end. It is treated as
            // a polyline and rebuilt as a closed rectangle centred on the definition's origin,
            // with width scaleX and height scaleY. For example, 2 and 3 give corners (±1, ±1.5).
            foreach (Entity ent in ents)
            {
                var pline = ent as Polyline;
                pline.UpgradeOpen();

                MyUtilities.Geometry.Point2d newTopLeft = new(-0.5, 0.5);
                MyUtilities.Geometry.Point2d newTopRight = new(0.5, 0.5);
                MyUtilities.Geometry.Point2d newBottomLeft = new(0.5, -0.5);
                MyUtilities.Geometry.Point2d newBottomRight = new(-0.5, -0.5);
                double width = newTopRight.X - newTopLeft.X;
                double height = newTopLeft.Y - newBottomRight.Y;
                double newWidth = width * scaleX;
                double newHeight = height * scaleY;
                double new_hw = newWidth / 2;
                double new_hh = newHeight / 2;
                double mid_x = 0;
                double mid_y = 0;
                newTopLeft = new(mid_x - new_hw, mid_y + new_hh);
                newTopRight = new(mid_x + new_hw, mid_y + new_hh);
                newBottomLeft = new(mid_x + new_hw, mid_y - new_hh);
                newBottomRight = new(mid_x - new_hw, mid_y - new_hh);
                // Each vertex is inserted at index 0, so the final order is top-left, top-right,
                // then the two lower corners. Reset(true, 4) then keeps only those four leading
                // vertices and drops the old ones.
                pline.AddVertexAt(0, newBottomRight.ToCADPoint(), 0, 0, 0);
                pline.AddVertexAt(0, newBottomLeft.ToCADPoint(), 0, 0, 0);
                pline.AddVertexAt(0, newTopRight.ToCADPoint(), 0, 0, 0);
                pline.AddVertexAt(0, newTopLeft.ToCADPoint(), 0, 0, 0);
                pline.Reset(true, 4);
                pline.Closed = true;
                break;
            }

            // update attribute array
            blockToAttributesVector_firstBackup = new Vector2d(blockToAttributesVector_firstBackup.X * scaleX, blockToAttributesVector_firstBackup.Y * scaleY);
            blockToAttributesVector = blockToAttributesVector_firstBackup.Add(new Vector2d(br.Position.X, br.Position.Y)); // view on offseted vector - apply it to block position
            first = true;
            foreach ((AttributeReference att, double height, Vector3d posRel, string textStr) in attNameValues)
            {
                att.UpgradeOpen();
                att.Height = height;
                var finalOffset3d = posRel;
                var finalOffset = blockToAttributesVector.Add(new Vector2d(finalOffset3d.X, finalOffset3d.Y));
                att.Position = new Point3d(finalOffset.X, finalOffset.Y, finalOffset3d.Z);
                att.TextString = textStr;
            }
        }
        /// <summary>
        /// Returns the definition's entities, opened for read, in the order the record enumerates
        /// them. The list is empty when the reference's record cannot be read as a
        /// BlockTableRecord.
        /// </summary>
        public static List<Entity> GetBlockDefinitionEntities(this Transaction tr, BlockReference br)
        {
            List<Entity> ret = new List<Entity>();
            var btr = tr.GetObject(br.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
            if (btr is not null)
            {
                foreach (ObjectId id in btr)
                {
                    Entity ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
                    ret.Add(ent);
                }
            }
            return ret;
        }

        /// <summary>
        /// Deferred and empty for an unknown name. GetBlockReferenceIds(true, false) returns only
        /// direct references of this definition.
        /// </summary>
        public static IEnumerable<ObjectId> GetAllBlocksForName(this TransactionWrapper data, string blockName)
        {
            if (!data.Bt.Has(blockName))
                yield break;
            
            var btr = data.Tr.GetObject(data.Bt[blockName], OpenMode.ForRead) as BlockTableRecord;
            ObjectIdCollection blocks = btr.GetBlockReferenceIds(true, false);
            foreach (ObjectId id in blocks)
                yield return id;
        }
        /// <summary>
        /// A null set hides every attribute. Otherwise only the listed tags are hidden, and every
        /// other attribute is explicitly made visible. For example, {"TYP"} hides TYP and shows NR
        /// even if NR was hidden before.
        /// </summary>
        public static void MakeAttributesInvisible(this BlockReference br, Transaction tr, HashSet<string> invisibleAttributes = null)
        {
            var attCol = br.AttributeCollection;
            foreach (ObjectId id in attCol)
            {
                var obj = tr.GetObject(id, OpenMode.ForWrite) as AttributeReference;
                obj.Invisible = invisibleAttributes == null || invisibleAttributes.Contains(obj.Tag);
                obj.DowngradeOpen();
            }
        }

        /// <summary>
        /// The rotation is set to 0 while the new positions are computed and restored at the end.
        /// Each attribute after the first keeps its original gap to the one before it, and only its
        /// Y changes.
        /// </summary>
        public static void SetAttributesTextSize(this BlockReference br, Transaction tr, double defaultSize, Dictionary<string, double> attributes = null)
        {
            // 3 issues must be combined:
            // - Block's rotation     - must apply to attributes after sizing,
            //                        - and must be removed before setting attributes sizes       | first calculate attributes positions, then apply them and then use "ApplyNewRotation" method!
            // - Attribute's size     - require size changing for attribute that exceeds its row,    |
            // - Attribute's X,Y pos  - and increase vertical space accordingly                      |
            double originalRotation = br.Rotation;
            br.Rotation = 0;

            var attCol = br.AttributeCollection;
            List<AttributeReference> atts = new();
            List<double> consistentDistances = new();
            foreach (ObjectId id in attCol)
            {
                var att = tr.GetObject(id, OpenMode.ForWrite) as AttributeReference;
                // The gap is the straight-line distance from the previous attribute's position
                // minus the current attribute's height. For example, positions at y 10 and y 7
                // with height 1 give a gap of 2.
                if (atts.Count >= 1)
                {
                    var distanceFromLastToCurrentAtt = atts.Last().Position.GetVectorTo(att.Position).Length;
                    var diffFromLastAttBottomPos = distanceFromLastToCurrentAtt - att.Height;
                    consistentDistances.Add(diffFromLastAttBottomPos);
                }
                atts.Add(att);
            }

            var logStr = String.Concat(atts.Select(x => $"({x.Position.X}) \\r\\n"));

            // analyze distances, and modify them
            for (int i = 0; i < atts.Count; i++)
            {
                var att = atts[i];
                // Uses the per-tag height when attributes has that tag, and defaultSize otherwise.
                var tagsHeight = defaultSize;
                if (attributes != null && attributes.ContainsKey(att.Tag))
                    tagsHeight = attributes[att.Tag];

                if (i >= 1)
                {
                    // set Y value new according to last attribute
                    var lastHeight = atts[i - 1].Position.Y;
                    var relativeDifference = consistentDistances[i - 1];
                    var curPos = att.Position;
                    att.Position = new Point3d(curPos.X, lastHeight - relativeDifference - tagsHeight, curPos.Z);
                }
                // scale size
                att.Height = tagsHeight;

                // save changes
                att.DowngradeOpen();
            }

            br.Rotation = originalRotation;
        }

        /// <summary>
        /// Builds a list eagerly in collection order, so it stays valid after enumeration.
        /// Duplicate tags appear once each, and entries that aren't attribute references are
        /// skipped.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> ReadAllBlockAttributes(this BlockReference br, Transaction tr)
        {
            List<KeyValuePair<string, string>> ret = new List<KeyValuePair<string, string>>();
            foreach (ObjectId id in br.AttributeCollection)
            {
                AttributeReference obj = tr.GetObject(id, OpenMode.ForRead) as AttributeReference;
                if (obj is null)
                    continue;
                ret.Add(new KeyValuePair<string, string>(obj.Tag, obj.TextString));
            }
            return ret;
        }

        /// <summary>
        /// Returns the first attribute whose tag matches exactly (case-sensitive) and whose text is
        /// non-empty. An empty match is passed over, so a later attribute with the same tag can
        /// supply the value. Returns null when none qualifies.
        /// </summary>
        public static string GetAttributeValue(this BlockReference br, Transaction tr, string key)
        {
            foreach (ObjectId id in br.AttributeCollection)
            {
                AttributeReference obj = tr.GetObject(id, OpenMode.ForRead) as AttributeReference;
                if (obj is null)
                    continue;
                if (obj.Tag == key && !string.IsNullOrEmpty(obj.TextString))
                {
                    return obj.TextString;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes attribute at given key
        /// </summary>
        /// <param name="br"></param>
        /// <param name="tr"></param>
        /// <param name="attributeName"></param>
        /// <param name="attributeValue"></param>
        /// <returns>True if attribute was succesfully written, otherwise false</returns>
        public static bool SetAttributeValue(this BlockReference br, Transaction tr, string attributeName, string attributeValue)
        {
            // Each attribute is opened for read and upgraded only when its tag matches. Only the
            // first attribute with that tag is written. The result is false when no tag matches.
            foreach (ObjectId id in br.AttributeCollection)
            {
                AttributeReference obj = tr.GetObject(id, OpenMode.ForRead) as AttributeReference;
                if (obj is null)
                    continue;
                if (obj.Tag == attributeName)
                {
                    obj.UpgradeOpen();
                    obj.TextString = attributeValue;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Null dictionaries become empty ones, so tags that are not listed keep their text and
        /// color. Each attribute is opened for write through the wrapper and downgraded after its
        /// update.
        /// </summary>
        public static void UpdateBlockReference(TransactionWrapper tw, BlockReference br, Dictionary<string, string>? attNameValue = null, Dictionary<string, Color>? attNameColor = null)
        {
            attNameValue = attNameValue ?? new();
            attNameColor = attNameColor ?? new();
            foreach (ObjectId id in br.AttributeCollection)
            {
                AttributeReference attRef = tw.GetObjectWrite<AttributeReference>(id, false);
                if (attNameValue.ContainsKey(attRef.Tag))
                    attRef.TextString = attNameValue[attRef.Tag];
                if (attNameColor.ContainsKey(attRef.Tag))
                    attRef.Color = attNameColor[attRef.Tag];
                attRef.DowngradeOpen();
            }
        }

        /// <summary>
        /// Writes text only, for tags present in nameValues, and other attributes are left
        /// unchanged. nameValues must not be null.
        /// </summary>
        public static void SetAttributesValues(this BlockReference br, Transaction tr, Dictionary<string, string> nameValues)
        {
            foreach (ObjectId id in br.AttributeCollection)
            {
                AttributeReference attRef = tr.GetObjectWrite<AttributeReference>(id, false);
                if (nameValues.ContainsKey(attRef.Tag))
                {
                    attRef.TextString = nameValues[attRef.Tag];
                }
                attRef.DowngradeOpen();
            }
        }

        /// <summary>
        /// Layout records such as model and paper space are skipped, so only insertable block
        /// definitions are returned, collected eagerly.
        /// </summary>
        public static IEnumerable<BlockTableRecord> GetAllBlockDefinitions(Transaction tr, Database db)
        {
            List<BlockTableRecord> ret = new List<BlockTableRecord>();
            BlockTable bt = tr.GetObjectRead<BlockTable>(db.BlockTableId);
            foreach (ObjectId id in bt)
            {
                var btr = tr.GetObjectRead<BlockTableRecord>(id);
                if (btr.IsLayout)
                    continue;
                ret.Add(btr);
            }
            return ret;
        }
        /// <summary>
        /// Collects the direct references of every non-layout definition, opened for read. A
        /// reference is gathered once, under its own definition, wherever it is placed.
        /// </summary>
        public static IEnumerable<BlockReference> GetAllBlockReferences(Transaction tr, Database db)
        {
            List<BlockReference> ret = new List<BlockReference>();
            var defs = GetAllBlockDefinitions(tr, db);
            foreach (BlockTableRecord btr in defs)
            { 
                var refIds = btr.GetBlockReferenceIds(true, false).Cast<ObjectId>();
                foreach (ObjectId objId in refIds)
                {
                    var bref = tr.GetObjectRead<BlockReference>(objId);
                    ret.Add(bref);
                }
            }
            return ret;
        }

        /// <summary>
        /// Scans every entity of the definition and skips entries for which GetObjectRead returns
        /// null. The result is true on the first exact, case-sensitive tag match.
        /// </summary>
        public static bool DoesAttributeExist(Transaction tr, BlockTableRecord btr, string attribute)
        { 
            foreach (ObjectId id in btr)
            {
                AttributeDefinition obj = tr.GetObjectRead<AttributeDefinition>(id);
                if (obj is null)
                    continue;
                if (obj.Tag == attribute)
                    return true;
            }
            return false;
        }
    }
}
