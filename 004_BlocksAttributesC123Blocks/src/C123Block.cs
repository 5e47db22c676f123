/*
 * Manages the extra drawing entities tied to one registered block reference: a frame polyline
 * around its attributes, a leader polyline and a hatch. A block counts as registered when a
 * dictionary named WELBEBEX_BLOCKS in the root named-object dictionary holds an entry keyed by the
 * decimal value of its handle. Load reads that entry's padding Xrecord, computes the four frame
 * corners from the attribute extents and builds the three part helpers. Create writes the entry's
 * records and then creates or deletes each part to match a selection. Refresh recomputes the
 * corners, refreshes every part and puts the generated entities below the block reference in draw
 * order. All reads and writes go through the transaction held in TransactionData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.ApplicationServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
namespace BlocksAttributes.C123Blocks
{
    /// <summary>
    /// Instances come only from Load, through the private constructor, and Load returns null for a
    /// block reference that is not registered.
    /// </summary>
    public class C123Block
    {
        C123BoundingBox
            _box;
        C123LeaderLine
            _leaderLine;
        C123BoundingBoxHatch
            _hatch;

        public String
            HatchLayerName { get; private set; }
        public String
            BoxLayerName { get; private set; }
        public String
            LeaderLayerName { get; private set; }

        public TransactionData TransactionData { get; private set; }
        public BlockReference BlockReference { get; private set; }
        /// <summary>
        /// Four frame corners in the order top-left, top-right, bottom-right, bottom-left, rotated
        /// to the attributes' rotation; Refresh overwrites the same array in place, and
        /// AttributeBoundary returns this array.
        /// </summary>
        public Teigha.Geometry.Point2d[]
            _attributeBoundary;
        /// <summary>
        /// The block's own sub-dictionary inside NOD_123Blocks, opened for read; it is handed to
        /// each part helper.
        /// </summary>
        DBDictionary
            currentBlock { get; set; }
        /// <summary>
        /// Decimal text of the handle value, for example handle 2A (hex) gives "42"; this is the
        /// key that Delete removes from NOD_123Blocks.
        /// </summary>
        string
                    blockName { get; set; }

        public Teigha.DatabaseServices.Polyline BoundingBox { get { return _box.Entity; } }
        public Teigha.DatabaseServices.Polyline Leader { get { return _leaderLine.Entity; } }
        public Teigha.DatabaseServices.Hatch Hatch { get { return _hatch.Entity; } }
        public Boolean BoundingBoxExists { get { return _box.DoesExist; } }
        public Boolean LeaderLineExists { get { return _leaderLine.DoesExist; } }
        public Boolean HatchExists { get { return _hatch.DoesExist; } }
        /// <summary>
        /// Multiplies the text height of the first measured attribute to give the frame margin: 0.5
        /// with a height of 2.5 gives 1.25 on every side. The block's "padding" Xrecord overrides
        /// it when one is present.
        /// </summary>
        private double paddingPercent = 0.5;
        public Teigha.DatabaseServices.ObjectIdCollection
            GetIdsOfAllObjects()
        {
            // The block reference id goes last, after the generated ids.
            var ids = GetIdsOfAllGeneratedObjects();
            ids.Add(BlockReference.ObjectId);
            return ids;
        }
        public Teigha.DatabaseServices.ObjectIdCollection
            GetIdsOfAllGeneratedObjects()
        {
            // Ids are added in the order hatch, box, leader, and only for parts that exist, so the
            // collection is empty when the block has no parts.
            var ids = new Teigha.DatabaseServices.ObjectIdCollection();
            if (_hatch.DoesExist) ids.Add(_hatch.Entity.ObjectId);
            if (_box.DoesExist) ids.Add(_box.Entity.ObjectId);
            if (_leaderLine.DoesExist) ids.Add(_leaderLine.Entity.ObjectId);
            return ids;
        }
        public Point2d[] AttributeBoundary { get { return _attributeBoundary; } }
        private C123Block(TransactionData data, BlockReference br)
        {
            HatchLayerName = br.Layer + "_Rahmen_Schraffur";
            BoxLayerName = br.Layer + "_Rahmen";
            LeaderLayerName = BoxLayerName;

            TransactionData = data;
            BlockReference = br;
            blockName = br.Handle.Value.ToString();
            // Load checks DoesBlockExist before it calls this constructor, so the entry for
            // blockName is expected to be present.
            currentBlock = (DBDictionary)data.Transaction.GetObject(data.NOD_123Blocks.GetAt(blockName), OpenMode.ForRead);
            if (currentBlock.Contains("padding"))
            {
                var elem = data.Transaction.GetObject(currentBlock.GetAt("padding"), OpenMode.ForRead) as Xrecord;
                if (elem != null)
                {
                    var rb = elem.Data;
                    if (rb != null)
                    {
                        var arrRb = rb.AsArray();
                        if (arrRb.Length > 0)
                            paddingPercent = (double)arrRb[0].Value;
                    }
                }
            }

            _attributeBoundary = new Point2d[4];
            // The corners are computed before the helpers are constructed, so AttributeBoundary
            // already holds current values when each helper receives this instance.
            CalculateBoundingBoxVertices(TransactionData.Transaction, BlockReference, ref _attributeBoundary, paddingPercent);
            _box = new C123BoundingBox(this, currentBlock);
            _leaderLine = new C123LeaderLine(this, currentBlock);
            _hatch = new C123BoundingBoxHatch(this, currentBlock);
        }

        //Create box at BlockReference location. Store the info in dictionary.
        public void CreateBoundingBox()
        {
            // The early return keeps a repeat call, for example from Create on an already
            // registered block, from adding a second box.
            if (_box.DoesExist) return;
            _box.Create();
        }
        public void DeleteBoundingBox()
        {
            _box.Delete();
            _leaderLine.Refresh();
        }
        //Create line at BlockReference location. Store the info in dictionary.
        public void CreateLeaderLine()
        {
            // Same guard as the box: an existing leader is left untouched.
            if (LeaderLineExists) return;
            _leaderLine.Create();
        }
        public void DeleteLeaderLine()
        {
            _leaderLine.Delete();
        }
        public void CreateHatch()
        {
            if (_hatch.DoesExist) return;
            _hatch.Create();
        }
        public void DeleteHatch()
        {
            _hatch.Delete();
        }

        /// <summary>
        /// The order matters: corners first, then box, hatch and leader, and draw order last, so
        /// entities that the refresh produced are also moved under the block.
        /// </summary>
        public void Refresh()
        {
            //draw box
            CalculateBoundingBoxVertices(
                TransactionData.Transaction,
                BlockReference,
                ref _attributeBoundary, paddingPercent);

            _box.Refresh();
            _hatch.Refresh();

            _leaderLine.Refresh();

            refreshDrawOrder();
        }

        //Removes all 123-related elements, except blockreference itself. Including dictionary records
        public void DeleteElements()
        {
            // The block's dictionary entry is left in place here; Delete removes it after this
            // call.
            _box.Delete();
            _leaderLine.Delete();
            _hatch.Delete();
        }

        void refreshDrawOrder()
        {
            // Moves hatch, box and leader below the block reference in the draw order table, so
            // the block and its attribute text draw on top of them.
            var ids = GetIdsOfAllGeneratedObjects();
            TransactionData.DrawOrderTable
                .MoveBelow(ids, BlockReference.Id);
        }
        
        /// <summary>
        /// Compares exact runtime types, so a subclass of a listed type does not count as used.
        /// </summary>
        public static bool IsObjectsTypeUsed(DBObject
            e)
        {
            foreach (var type in BlockTypes)
            {
                if (e.GetType().Equals(type)) return true;
            }
            return false;
        }
        
        private static List<Type> _blockTypes;
        /// <summary>
        /// Built on first access and then cached in the static list for the rest of the process.
        /// </summary>
        public static IEnumerable<Type> BlockTypes
        {
            get
            {
                if (_blockTypes == null)
                {
                    _blockTypes = new List<Type>();

                    _blockTypes.Add(typeof(BlockReference));
                    _blockTypes.Add(typeof(Polyline));
                    _blockTypes.Add(typeof(Teigha.DatabaseServices.Hatch));
                }
                return _blockTypes;
            }
        }
        private static List<string> _blockTypesNames;
        /// <summary>
        /// DXF entity names that match BlockTypes position by position: INSERT for BlockReference,
        /// LWPOLYLINE for Polyline, HATCH for Hatch.
        /// </summary>
        public static IEnumerable<String> BlockTypesNames
        {
            get
            {
                if (_blockTypesNames == null)
                {
                    _blockTypesNames = new List<string>();
                    _blockTypesNames.Add("INSERT");
                    _blockTypesNames.Add("LWPOLYLINE");
                    _blockTypesNames.Add("HATCH");
                }
                return _blockTypesNames;
            }
        }





        /// <summary>
        /// Opens every registered block reference for write and refreshes it. A reference that
        /// cannot be opened has its parts and dictionary entry removed by handle instead. The
        /// finally block ends the progress bar even when an exception escapes.
        /// </summary>
        public static void RefreshAllBlocks(TransactionData data)
        {
            try
            {
                var handleslist = C123NodManager.GetAllBlockReferencesHandles(data);
                CadProgressBar.StartLongOperation(handleslist.Count());
                foreach (var handle in handleslist)
                {
                    var id = data.Database.GetObjectId(handle);

                    BlockReference br = null;
                    try
                    {
                        br = data.Transaction.GetObject(id, OpenMode.ForWrite) as BlockReference;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.WriteLine(ex.Message + " occured while trying to get BlockReference with handle: " + handle.ToString());
                        delete123BlockElements(data, handle);
                        // Skipping here also skips PerformStep, so the bar advances only for
                        // blocks that were refreshed.
                        continue;
                    }
                    var b = C123Block.Load(data, id);
                    b.Refresh();
                    CadProgressBar.PerformStep();
                }
            }
            finally
            {
                CadProgressBar.EndLongOperation();
            }
        }




        /// <summary>
        /// For a block that is not yet registered, writes three Xrecords under its entry:
        /// "position", "attributes" and "padding". For a registered block, only the padding value
        /// is replaced, or added when missing. The block is then loaded, and every part is either
        /// created or deleted to match the selection.
        /// </summary>
        internal static C123Block Create(TransactionData data, BlockReference br, BlocksAttributes.BlockElementsForm.SelectedBlockElements selected)
        {
            //Create Block Recode
            if (!DoesBlockExist(data, br))
            {
                var handle = br.Handle.Value.ToString();
                var blockEntry = C123NodManager.GetBlockEntry(data, handle);
                var pposition = new Xrecord();
                Teigha.DatabaseServices.ResultBuffer rb = new ResultBuffer();
                // The insertion point is stored as a 3D point under the UcsOrg group code.
                rb.Add(new TypedValue((int)DxfCode.UcsOrg, br.Position));
                pposition.Data = rb;
                blockEntry.SetAt("position", pposition);
                data.Transaction.AddNewlyCreatedDBObject(pposition, true);
                Xrecord attributesEntry = new Xrecord();
                rb = new ResultBuffer();
                // Values alternate tag and handle, so two attributes give four values: Tag1,
                // Handle1, Tag2, Handle2.
                foreach (ObjectId id in br.AttributeCollection)
                {
                    AttributeReference attRef = data.Transaction.GetObject(id, OpenMode.ForWrite) as AttributeReference;
                    rb.Add(new TypedValue((Int32)DxfCode.Text, attRef.Tag));
                    rb.Add(new TypedValue((int)DxfCode.Handle, attRef.Handle));
                }
                attributesEntry.Data = rb;
                blockEntry.SetAt("attributes", attributesEntry);
                data.Transaction.AddNewlyCreatedDBObject(attributesEntry, true);
                Xrecord boxEntry = new Xrecord();
                rb = new ResultBuffer();
                rb.Add(new TypedValue((Int32)DxfCode.Real, selected.Padding));
                boxEntry.Data = rb;
                blockEntry.SetAt("padding", boxEntry);
                data.Transaction.AddNewlyCreatedDBObject(boxEntry, true);
            }
            else
            {
                var handle = br.Handle.Value.ToString();
                var blockEntry = C123NodManager.GetBlockEntry(data, handle);
                Xrecord boxEntry = null;
                if (blockEntry.Contains("padding"))
                    boxEntry = data.Transaction.GetObject(blockEntry.GetAt("padding"), OpenMode.ForWrite) as Xrecord;
                else
                {
                    boxEntry = new Xrecord();
                    blockEntry.SetAt("padding", boxEntry);
                    data.Transaction.AddNewlyCreatedDBObject(boxEntry, true);
                }
                // A new buffer replaces any earlier data, so the padding record always holds
                // exactly one real value.
                var rb = new ResultBuffer();
                rb.Add(new TypedValue((Int32)DxfCode.Real, selected.Padding));
                boxEntry.Data = rb;
            }

            var created = C123Block.Load(data, br.ObjectId);


            // Each part gets an explicit create or delete, so calling Create again on a registered
            // block brings its parts in line with the new selection.
            if (selected.Hatch) created.CreateHatch();
            else created.DeleteHatch();

            if (selected.Box) created.CreateBoundingBox();
            else created.DeleteBoundingBox();


            if (selected.Leader) created.CreateLeaderLine();
            else created.DeleteLeaderLine();


            if (selected.SetPosition)
                setAttributesStartPosition(data, br, new Vector3d(selected.OffsetX, selected.OffsetY, 0));

            return created;
        }

        /// <summary>
        /// Rotates the block reference by minus its rotation about its insertion point, then shifts
        /// every attribute by one shared vector. The first attribute lands a margin of twice its
        /// text height up and right of the insertion point, plus the user offset. Example: height
        /// 0.5 gives a margin of 1; with the block at (10,10) and the first attribute at (12,15),
        /// the vector is (11,11)-(12,15) = (-1,-4); an offset of (0.2,0) puts that attribute at
        /// (11.2,11).
        /// </summary>
        private static void setAttributesStartPosition(TransactionData data, BlockReference br, Vector3d offset)
        {
            var attributesPlacingOffset = new Vector3d();
            //unrotate block reference
            var unrotate = Matrix3d.Rotation(-br.Rotation, Vector3d.ZAxis, br.Position);
            if (!br.IsWriteEnabled) br.UpgradeOpen();
            br.TransformBy(unrotate);
            // -1 marks that the margin and vector are still unset; both come from the first
            // attribute only, so the others keep their spacing relative to it.
            var minTextMargin = -1.0;

            foreach (ObjectId id in br.AttributeCollection)
            {
                var attRef = (AttributeReference)data.Transaction.GetObject(id, OpenMode.ForWrite);
                if (minTextMargin < 0)
                {
                    minTextMargin = 2 * attRef.Height;
                    var d = br.Position.Add(new Vector3d(minTextMargin, minTextMargin, 0))
                            .Subtract(attRef.Position.GetAsVector());
                    attributesPlacingOffset = d.GetAsVector();
                }

                attRef.Position = attRef.Position.Add(attributesPlacingOffset).Add(offset);
            }
        }

        /// <summary>
        /// Opens the id with erased objects allowed. If the open or the cast throws, the block's
        /// stored parts and dictionary entry are removed by handle and null is returned. Null is
        /// also returned when the block is not registered.
        /// </summary>
        public static C123Block Load(TransactionData data, ObjectId br)
        {
            BlockReference bBlock;
            try
            {
                //BlockReference blocks that are erased cannot be accessed
                bBlock = (BlockReference)data.Transaction.GetObject(br, OpenMode.ForRead, true);
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine("Expected. <" + ex.Message + "> when loading object!");
                delete123BlockElements(data, br.Handle.Value);
                return null;
            }

            if (!DoesBlockExist(data, bBlock)) return null;


            C123Block loaded = new C123Block(data, bBlock);


            return loaded;
        }




        /// <summary>
        /// Removes boundingbox, leaderline, hatch and blockReferenceEntities, if needed.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="br"></param>
        public static void Delete(TransactionData data, ObjectId br)
        {
            // A null id is ignored. An id that cannot be opened as a block reference is cleaned up
            // by handle. For a registered block, its parts are deleted and its entry is removed
            // from NOD_123Blocks; the block reference itself is not erased here.
            if (br == ObjectId.Null) return;

            BlockReference bBlock;
            try
            {
                //BlockReference blocks that are erased cannot be accessed
                bBlock = (BlockReference)data.Transaction.GetObject(br, OpenMode.ForRead, true);
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine("Expected Excetption. Object to be deleted is not found or is not BlockReference! Message:\n" + ex.Message);
                delete123BlockElements(data, br.Handle.Value);
                return;
            }

            if (!DoesBlockExist(data, bBlock)) return;


            C123Block loaded = Load(data, br);

            loaded.DeleteElements();

            // The shared dictionary is raised to write only for the Remove and then lowered back
            // to read.
            data.NOD_123Blocks.UpgradeOpen();
            data.NOD_123Blocks.Remove(loaded.blockName);
            data.NOD_123Blocks.DowngradeOpen();
        }

        /// <summary>
        /// Cleans up without a usable block reference. For the box, leader and hatch keys, it reads
        /// the handle stored first in that Xrecord and erases the object it refers to, logging any
        /// failure to erase. It then drops the whole block entry.
        /// </summary>
        private static void delete123BlockElements(TransactionData data, long blockReferenceHandle)
        {
            string blockname = blockReferenceHandle.ToString();
            var block = C123NodManager.GetBlockEntry(data, blockname);
            // The entry must be open for write, because the lambda below opens records through it
            // and the entry is deleted afterwards.
            if (!block.IsWriteEnabled) block.UpgradeOpen();

            Action<string, string> removeElByKey = (s1, s2) =>
            {
                if (block.Contains(s1))
                {
                    var id = block.GetAt(s1);
                    var e = data.Transaction.GetObject(id, OpenMode.ForWrite);
                    Xrecord entry = e as Xrecord;
                    var handle = entry.Data.GetHandle(0).Value;
                    try
                    {
                        data.Transaction.GetObject(data.Database.GetObjectId(handle), OpenMode.ForWrite).Erase();
                    }
                    catch (System.Exception ex)
                    {
                        Debug.WriteLine(ex.Message + " happened when trying to erase " + s2 + "!");
                    }
                }
            };
            removeElByKey(WELBEBEXBlock_Box, "box");
            removeElByKey(WELBEBEXBlock_Leader, "leader");
            removeElByKey(WELBEBEXBlock_Hatch, "hatch");

            C123NodManager.DeleteBlockEntry(data, blockname);
        }

        /// <summary>
        /// A block reference is returned only when it is itself registered. Any other object is
        /// followed through the handle stored in its extension dictionary under C123ExtensionBlock;
        /// a missing or erased target gives null.
        /// </summary>
        public static BlockReference
            GetBlockReferenceForObject(TransactionData data,
                DBObject obj,
                Boolean includeErased = false)
        {
            // Without the WELBEBEX_BLOCKS dictionary nothing is registered, so neither route can
            // succeed.
            if (!data.NOD.Contains(WELBEBEX_NOD_Blocks)) return null;

            var block = obj as BlockReference;
            if (obj is BlockReference)
            {
                var NOD_123Blocks = (DBDictionary)data.Transaction.GetObject(data.NOD.GetAt(WELBEBEX_NOD_Blocks), OpenMode.ForRead);
                var entry_name = obj.Handle.Value.ToString();
                if (NOD_123Blocks.Contains(entry_name)) return (BlockReference)obj;
                else return null;
            }


            ObjectId extensionEntry = obj.ExtensionDictionary;
            if (extensionEntry == ObjectId.Null) return null;
            DBDictionary extensionDictionary = data.Transaction.GetObject(extensionEntry, OpenMode.ForRead) as DBDictionary;
            if ((!extensionDictionary.Contains(C123ExtensionBlock))) return null;
            ObjectId brEntry = extensionDictionary.GetAt(C123ExtensionBlock);
            if (brEntry == ObjectId.Null) return null;
            var brXrecord = data.Transaction.GetObject(brEntry, OpenMode.ForRead) as Xrecord;

            Handle handle = brXrecord.Data.GetHandle(0);

            // With createIfNotFound false, an unknown handle yields ObjectId.Null instead of a new
            // id.
            ObjectId blockReferenceID = data.Database.GetObjectId(false, handle, 0);

            if (blockReferenceID == ObjectId.Null) return null;

            BlockReference b = data.Transaction.GetObject(blockReferenceID, OpenMode.ForRead, true) as BlockReference;
            // Covers both cases at once: a failed cast gives null, and an erased reference is
            // treated like a missing one.
            if (b?.IsErased != false)
                b = null;
            if (b != null)
            {
                var NOD_123Blocks = (DBDictionary)data.Transaction.GetObject(data.NOD.GetAt(WELBEBEX_NOD_Blocks), OpenMode.ForRead);
                var entry_name = b.Handle.Value.ToString();
                // The link points to a block that is no longer registered, so the stale extension
                // record is removed and nothing is returned.
                if (!NOD_123Blocks.Contains(entry_name))
                {
                    extensionDictionary.UpgradeOpen();
                    extensionDictionary.Remove(C123ExtensionBlock);
                    extensionDictionary.DowngradeOpen();
                    return null;
                }


            }



            return b;
        }

        public static bool DoesBlockExist(TransactionData data, BlockReference br)
        {
            // The root dictionary is checked first so that a drawing with no registrations at all
            // returns false.
            if (!data.NOD.Contains(WELBEBEX_NOD_Blocks)) return false;

            var entry_name = br.Handle.Value.ToString();
            if (data.NOD_123Blocks.Contains(entry_name)) return true;
            else return false;
        }
        /// <summary>
        /// Dictionary key names: the root entry, the three part records inside each block entry,
        /// and the key used in extension dictionaries of linked objects.
        /// </summary>
        public static string WELBEBEX_NOD_Blocks = "WELBEBEX_BLOCKS";
        public static string WELBEBEXBlock_Box = ("box");
        public static string WELBEBEXBlock_Leader = ("leader");
        public static string WELBEBEXBlock_Hatch = ("hatch");
        public static string C123ExtensionBlock = "C123Block";


        /// <summary>
        /// Gets the padded extents in the attributes' unrotated frame and turns them into corners.
        /// When the rotation is not zero, the corners are rotated about the first attribute's
        /// position. A temporary polyline that is never added to the database does the transform
        /// and is then disposed. The method returns true on every path.
        /// </summary>
        public static bool CalculateBoundingBoxVertices(Transaction tr, BlockReference br, ref Point2d[] pts, double padding = 0.5)
        {
            Extents extents = FindBlockReferenceAttributesExtents(br, tr, padding);

            pts[0] = new Point2d(extents.LeftX, extents.TopY);
            pts[1] = new Point2d(extents.RightX, extents.TopY);
            pts[2] = new Point2d(extents.RightX, extents.BottomY);
            pts[3] = new Point2d(extents.LeftX, extents.BottomY);

            //rotate vertices back if it were rotated
            if (!extents.RotationRad.IsZero(Precision.Decimal3))
            {
                var rotatePoint = extents.RotationPoint;
                var rotate = Matrix3d.Rotation(extents.RotationRad, Vector3d.ZAxis, rotatePoint);
                var poly = new Polyline();
                poly.AddVertexAt(0, pts[0], 0, 0, 0);
                poly.AddVertexAt(1, pts[1], 0, 0, 0);
                poly.AddVertexAt(2, pts[2], 0, 0, 0);
                poly.AddVertexAt(3, pts[3], 0, 0, 0);
                poly.TransformBy(rotate);
                pts[0] = poly.GetPoint2dAt(0);
                pts[1] = poly.GetPoint2dAt(1);
                pts[2] = poly.GetPoint2dAt(2);
                pts[3] = poly.GetPoint2dAt(3);
                poly.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Padded extents measured in the frame where the first attribute has no rotation, together
        /// with that rotation and its pivot.
        /// </summary>
        public struct Extents
        {
            internal Double RightX, TopY, LeftX, BottomY, RotationRad;
            internal Point3d RotationPoint;
        }

        /// <summary>
        /// Temporarily rotates every attribute by minus the first attribute's rotation about its
        /// position, so all are axis-aligned, and unions the extents of the visible, non-empty ones
        /// that have bounds. The attributes are then rotated back and the margin is added. Example:
        /// extents (0,0)-(4,1) and (1,-2)-(3,-1), text height 1, padding 0.5: the union x 0..4, y
        /// -2..1 grows to x -0.5..4.5, y -2.5..1.5.
        /// </summary>
        public static Extents FindBlockReferenceAttributesExtents(BlockReference br, Transaction tr, double padding = 0.5)
        {
            double minX = 0, maxY = 0, maxX = 0, minY = 0, rotationRad = 0;
            // A negative value means no height has been taken yet; the first attribute that
            // reaches the extents call supplies it.
            double textHeight = -0.1;
            bool firstRun = true;
            List<AttributeReference> attributes = new List<AttributeReference>();
            var rotationPoint = br.Position;
            Matrix3d rotationMatrix = Matrix3d.Identity; //no rotation

            foreach (ObjectId id in br.AttributeCollection)
            {
                var attributeText = (AttributeReference)(tr.GetObject(id, OpenMode.ForWrite));
                if (!attributes.Any())
                {
                    rotationRad = attributeText.Rotation;
                    rotationPoint = attributeText.Position;
                    rotationMatrix = Matrix3d.Rotation(-rotationRad, Vector3d.ZAxis, rotationPoint);
                }
                attributes.Add(attributeText);
                attributeText.TransformBy(rotationMatrix);
            }


            foreach (AttributeReference attributeText in attributes)
            {
                Extents3d ext3d;
                try
                {
                    if (!attributeText.Visible || string.IsNullOrEmpty(attributeText.TextString))
                    {
                        continue;
                    }
                    // Attributes without bounds are skipped before GeometricExtents is read;
                    // exceptions from that call are caught below, and that attribute is skipped.
                    if (!attributeText.Bounds.HasValue)
                    {
                        continue;
                    }
                    ext3d = attributeText.GeometricExtents;
                    if (textHeight < 0)
                        textHeight = attributeText.Height;
                }
                catch
                {
                    Debug.WriteLine("Expected. Geometric extens null. ");
                    continue;
                }

                if (!attributeText.Visible)
                    continue;
                if (firstRun)
                {
                    minX = ext3d.MinPoint.X;
                    maxX = ext3d.MaxPoint.X;
                    maxY = ext3d.MaxPoint.Y;
                    minY = ext3d.MinPoint.Y;
                    firstRun = false;
                }
                else
                {
                    if (ext3d.MaxPoint.X > maxX) maxX = ext3d.MaxPoint.X;
                    if (ext3d.MinPoint.X < minX) minX = ext3d.MinPoint.X;
                    if (ext3d.MaxPoint.Y > maxY) maxY = ext3d.MaxPoint.Y;
                    if (ext3d.MinPoint.Y < minY) minY = ext3d.MinPoint.Y;
                }
            }
            // No attribute gave extents, so a small square around the insertion point is used
            // instead.
            if (firstRun)
            {
                var origin = br.Position;
                double offset = 0.010;//10mm
                maxY = origin.Y + offset;
                minY = origin.Y - offset;
                maxX = origin.X + offset;
                minX = origin.X - offset;
            }
            // The inverse matrix returns every attribute to the position it had before the method
            // ran, and each is then lowered to read access.
            var rotateBack = rotationMatrix.Inverse();
            foreach (AttributeReference attributeText in attributes)
            {
                attributeText.TransformBy(rotateBack);
                attributeText.DowngradeOpen();
            }

            double adj = padding * textHeight;
            maxY += adj;
            minY -= adj;
            maxX += adj;
            minX -= adj;
            return new Extents() { TopY = maxY, BottomY = minY, LeftX = minX, RightX = maxX, RotationRad = rotationRad, RotationPoint = rotationPoint };
        }

        /// <summary>
        /// Keeps the first attribute where it is and places each later attribute at that anchor
        /// plus the offset between the matching non-constant attribute definitions. Attributes and
        /// definitions are paired by index. Example: definition 0 at (0,0), definition 1 at (0,-3),
        /// anchor at (10,20): the second attribute moves to (10,17).
        /// </summary>
        public static void RestoreAttributeLocations(TransactionData data, BlockReference br)
        {
            var atts = new List<AttributeReference>();
            foreach (ObjectId id in br.AttributeCollection)
            {
                var attributeText = data.Transaction.GetObject(id, OpenMode.ForWrite) as AttributeReference;
                atts.Add(attributeText);
            }
            // With no attributes there is no anchor, so nothing moves.
            if (atts.Count == 0) return;
            var firstAtt = atts[0];
            var offset = firstAtt.Position;
            var blockDefinition = data.Transaction.GetObject(data.BlockTable[br.Name], OpenMode.ForRead) as BlockTableRecord;
            var definitions = new List<AttributeDefinition>();
            foreach (ObjectId ido in blockDefinition)
            {
                var attdef = data.Transaction.GetObject(ido, OpenMode.ForRead);
                if (attdef is AttributeDefinition && !((AttributeDefinition)attdef).Constant)
                {
                    definitions.Add((AttributeDefinition)attdef);
                }
            }


            // Starts at 1 because index 0 is the anchor, and stops at the shorter of the two
            // lists.
            for (int i = 1; i < atts.Count && i < definitions.Count; i++)
            {
                var deltaPosition = definitions[0].Position.GetVectorTo(definitions[i].Position);
                var attRef = atts[i];
                var newPos = offset.Add(deltaPosition);
                attRef.Position = newPos;
            }
        }
    }
}
