/*
 * Draws sewage inventory data into the active CAD document. DrawData asks the user for drawing
 * options and, unless the dialog is cancelled, passes them to DrawDataWithSelectedOptions. That
 * method opens one transaction and lets CreateData build the pipe and shaft drawers for those
 * options. It then wraps each input object as a Pipe or Shaft through SewageObject.CreateByType
 * and draws its geometry and damages. The drawers record what they create in a shared
 * CreatedCADEntities, which later supplies the zoom extents, the entities to flatten in 2d and the
 * block references to label. The static object collection and the static AllObjects list are reset
 * and refilled on each draw.
 */
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers;
using CadPlugin.Inventories.DataDrawers.View.SelectDrawingOption;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.DamageTextAlignments;
using CadPlugin.Inventories.DataDrawers.Drawers.DamageTextDrawers;
using CadPlugin.Inventories.Drawers;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Drawers.DamageDescriptionAlignments;
using CadPlugin.Inventories.Drawers.PipeDrawers;
using CadPlugin.Inventories.Drawers.ShaftDrawers;
using CadPlugin.Inventories.DrawerControllers;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.View.SelectDrawingOptionsTypes;
using Inventory.CAD;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using MyLog;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Teigha.Runtime;
using BlocksAttributes;
using System.IO;
using CadPlugin.Inventories.DataDrawers.Drawers.DamageDrawerFilters;
using CadPlugin.Inventories.Shafts;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes.PipeLinetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.Sanierung;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using StationDamageDrawerManagerTypes = CadPlugin.Inventories.DataDrawers.Drawers.DamageTextAlignments.StationDamageDrawerManagerTypes;

namespace CadPlugin.Inventories
{
    public class InventoryManager
    {
        /// <summary>
        /// Holds the wrapped objects of the most recent draw. Each call to
        /// DrawDataWithSelectedOptions replaces it with a new list, and only objects for which
        /// CreateByType returned non-null are included.
        /// </summary>
        public static IEnumerable<SewageObject> AllObjects;

        public static void DrawData(Document doc, DisplayData data)
        {
            MyTraceSource.Information($"Start drawing inventary data (objects count: {data.Objects.Count()})");

            var ed = doc.Editor;
            var db = doc.Database;

            // The dialog is seeded with the geometry, damage and order flags from the data. A null
            // result means the user cancelled, and nothing is drawn.
            var selected = MainForm.Show(data.DrawGeometry, data.DrawDamages, data.DrawOrder);
            
            if(selected == null)
            {
                MyTraceSource.Information("Canceled inventary draw!");
                doc.Editor.WriteMessage("Abbruch!" + "\n");
                return;
            }

            DrawDataWithSelectedOptions(doc, data, ed, db, selected);

            MyTraceSource.Information("End drawing inventory data");
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled away unless the
        /// TEST symbol is defined where it is called. This lets tests bypass the dialog and pass
        /// the options directly.
        /// </summary>
        [System.Diagnostics.Conditional("TEST")]
        public static void DrawDataWithSelectedOptionsTest(Document doc, DisplayData data, Editor ed, Database db, SelectedDrawingOptions opt) 
        {
            DrawDataWithSelectedOptions(doc, data, ed, db, opt);
        }

        /// <summary>
        /// All drawing happens inside one transaction. Labels, regeneration and layer cleanup run
        /// only after it has been committed and disposed, and they work from ObjectIds rather than
        /// from the opened BlockReference objects.
        /// </summary>
        private static void DrawDataWithSelectedOptions(Document doc, DisplayData data, Editor ed, Database db, SelectedDrawingOptions opt)
        {
            var createdEntities = new CreatedCADEntities();
            List<ObjectId> blockRefs = new();

            using (var tw = doc.StartTransaction())
            {
                // CreateData must run first, because the drawers it returns are used by the drawer
                // manager, the Sanierung setup and the per-object loop below.
                CreateData(opt, tw, out var pipe, out var shaft, out var damagesDrawer, createdEntities);

                var drawerMgr = new DrawerManager(pipe, shaft);

                LayerManager.Instance.Initialize(db);

                var blockAssociations = new BlockAssociations();
                // Visual 3d drawing uses the 3d block set. Both 2d and plain 3d fall through to
                // the 2d blocks.
                if (opt.DrawType == DrawView.ViewVisual3d) blockAssociations.Initialize3d(db);
                else                                       blockAssociations.Initialize2d(db);

                try
                {
                    // Every SewageObject constructor registers itself in this static collection,
                    // so it is cleared first. Otherwise objects from an earlier draw would stay in
                    // it.
                    objectCollection.Clear();

                    CadProgressBar.StartLongOperation(data.Objects.Count());

                    // Each input object is paired with its wrapper so the Sanierung step can look
                    // up measures by the original object. Inputs without Abwasser or an Objektart
                    // produce null and are dropped here.
                    var sewage = data.Objects.Select(x =>
                    {
                        var sew = SewageObject.CreateByType(objectCollection, x);
                        
                        return new { SewageO = sew, SinleO = x };
                    }).Where(x => x.SewageO != null)
                    .ToList();

                    AllObjects = sewage.Select(x => x.SewageO).ToList();

                    if(opt.DrawOnlySanierung)
                    {
                        // The measures are mapped once and handed to both drawers. The cast goes
                        // through object, so it compiles for any drawer type and is checked only
                        // at run time, throwing InvalidCastException if the drawer does not
                        // implement ISanierungDataSource.
                        var mappedMassnahmes = sewage.Select(x => {
                            var mass = data.OrderStammdaten.GetMassnahmesForOrder(x.SinleO);

                            return new Tuple<SewageObject, ObjectMassnahmes>(x.SewageO, mass);
                        }).ToList();

                        ((ISanierungDataSource)(object)pipe).SetObjectMassnahmes(mappedMassnahmes);
                        ((ISanierungDataSource)(object)shaft).SetObjectMassnahmes(mappedMassnahmes);
                    }

                    foreach (var obj in AllObjects)
                    {
                        var abwasser = obj.Abwasser;

                        // Objects without geometry data cannot be placed, so they are skipped.
                        if (abwasser.Geometrie == null || abwasser.Geometrie.GeometrieDaten == null)
                            continue;

                        var geometrie = abwasser.Geometrie;

                        var datum = geometrie.GeometrieDaten;

                        // The main drawer is chosen by the object's geometry kind, not by whether
                        // it is a pipe or a shaft. A kind without a factory is logged and skipped.
                        var mainDrawer = MainDrawerManager.GetFactory(geometrie.GeoObjektart);
                        if(mainDrawer == null)
                        {
                            MyTraceSource.Warning($"Maindrawer for GeoobjektArt: {geometrie.GeoObjektart.ToString()} is not found!");
                            continue;
                        }

                        // The color manager is initialized with each object before that object is
                        // drawn, so colors are decided per object.
                        var colorManager = obj is Pipe ? drawerMgr.Pipe.ColorManager : drawerMgr.Shaft.ColorManager;
                        colorManager.Initialize(obj);

                        // This is set for every object, shafts included, since the linetype
                        // manager belongs to the pipe drawer.
                        pipe.PipeLinetypeManager.SetSewageObject(obj);

                        // The flags here come from the DisplayData, not from the dialog result. An
                        // order drawing draws both geometry and damages.
                        if (data.DrawGeometry || data.DrawOrder) mainDrawer.Draw(new TransactionData(tw), obj, blockAssociations, drawerMgr);

                        if (data.DrawDamages || data.DrawOrder)
                        {
                            if (obj is Pipe) pipe.DrawDamages((Pipe)obj);
                            // Shaft damages are always drawn with the circle shaft type here.
                            if (obj is Shaft) shaft.DrawDamages((Shaft)obj, ShaftDrawer.ShaftType.Circle);
                        }
                        CadProgressBar.PerformStep();
                    }
                }
                finally
                {
                    // The progress bar is closed in finally, so it does not stay open if drawing
                    // throws. In that case the transaction is disposed without Commit.
                    CadProgressBar.EndLongOperation();
                }
                // Only the ObjectIds are kept, because the labels are created after the
                // transaction closes.
                blockRefs = createdEntities.AttributeBlocks.Select(x => x.ObjectId).ToList();
                var entitiesForZoom = createdEntities.GetAllGeometricExtentsEntities();

                // Set zoom on geometry objects.
                CADZoomHelper.ZoomToEntities(ed, entitiesForZoom, 15);

                // If 2d drawing is persons's request set height of every entity to 0.
                if (!pipe.IsDrawn3d) EntitiesHeight0.SetZ(createdEntities.AllCreatedEntities, tw, 0);

                tw.Commit();
            }

            // The labels are built from the block references collected during drawing, with both
            // the label and the color properties combined as flags.
            _TALNORIOAttributes.BlockAttributesFacade.CreateLabel(doc, db, blockRefs, _TALNORIOAttributes._123AttributesProperties.LabelType | _TALNORIOAttributes._123AttributesProperties.ColorType);
            ed.Regen();

            // Clean layers which does not contain any entitiy
            LayerManager.Instance.Clean(db);
        }

        /// <summary>
        /// This static instance is shared by every draw and is passed as the owner to each
        /// SewageObject created by CreateByType.
        /// </summary>
        private static SewageObjectsCollection objectCollection = new SewageObjectsCollection();


        /// <summary>
        /// Drawers report every entity they create through the Add methods. The CallerFilePath and
        /// CallerLineNumber defaults record which source line created each entity, and that is
        /// stored in EntitySources keyed by handle.
        /// </summary>
        public class CreatedCADEntities
        {
            public void AddAttributeBlock(BlockReference br, [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0) 
            {
                AttributeBlocks.Add(br); AddEntitySource(br, callerFile, callerLine); 
            }
            /// <summary>
            /// Only entities flagged with affectsView take part in the zoom extents, but every
            /// entity is kept for the 2d flattening.
            /// </summary>
            public void AddPipeEntity(Entity e, bool affectsView = false, [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
            {
                if (affectsView) PipeGeometricExtentsEntities.Add(e);

                allCreatedEntities.Add(e);

                AddEntitySource(e, callerFile, callerLine);
            }
            public void AddShaftEntity(Entity e, bool affectsView = false, [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
            {
                if (affectsView) ShaftGeometricExtentsEntities.Add(e);

                allCreatedEntities.Add(e);

                AddEntitySource(e, callerFile, callerLine);
            }

            /// <summary>
            /// The pipe entities come first, followed by the shaft entities. Both lists contain
            /// only entities added with affectsView set.
            /// </summary>
            public IEnumerable<Entity> GetAllGeometricExtentsEntities() => PipeGeometricExtentsEntities.Concat(ShaftGeometricExtentsEntities);

            public IEnumerable<Entity> AllCreatedEntities => allCreatedEntities;
            public List<Entity> PipeGeometricExtentsEntities { get; private set; } = [];
            public List<Entity> ShaftGeometricExtentsEntities { get; private set; } = [];
            public List<BlockReference> AttributeBlocks { get; private set; } = [];

            /// <summary>
            /// The three public lists are emptied here, while allCreatedEntities and EntitySources
            /// keep their contents.
            /// </summary>
            public void ClearAll()
            {
                AttributeBlocks.Clear();
                PipeGeometricExtentsEntities.Clear();
                ShaftGeometricExtentsEntities.Clear();
            }

            private List<Entity> allCreatedEntities { get; set; } = [];

            /// <summary>
            /// EntitySources is static, so creating a new instance resets the source map shared by
            /// all instances.
            /// </summary>
            public CreatedCADEntities()
            {
                EntitySources.Clear();
            }

            /// <summary>
            /// Zero means the prefix length has not yet been computed. It is computed on the first
            /// AddEntitySource call and reused afterwards.
            /// </summary>
            public int startPathIndex = 0;

            private void AddEntitySource(Entity e, string fileName, int lineNumber)
            {
                // The prefix is the full path two levels above the current directory. For example,
                // with the current directory C:\a\b\c, the prefix is C:\a (length 4), so the
                // caller path C:\a\src\X.cs is stored as \src\X.cs line:12. A caller path shorter
                // than the prefix makes Substring throw ArgumentOutOfRangeException.
                if(startPathIndex == 0)
                {
                    var currDir = Directory.GetParent(Environment.CurrentDirectory).Parent;
                    var parentDir = currDir.FullName;

                    startPathIndex = parentDir.Length;
                }

                var id = e.ObjectId.Handle.Value;

                // Handles are used as keys. When the same handle is added twice, the first
                // recorded source is kept.
                if(!EntitySources.ContainsKey(id)) EntitySources.Add(e.ObjectId.Handle.Value, $"{fileName.Substring(startPathIndex)} line:{lineNumber}");
            }

            public static readonly Dictionary<long, string> EntitySources = [];

        }

        /// <summary>
        /// The options are translated into concrete strategies: colors, linetype, damage coloring,
        /// damage text or image drawer, damage filter and view type. These are then combined into
        /// one pipe drawer and one shaft drawer. Option values that no switch case lists leave
        /// their strategy null.
        /// </summary>
        private static void CreateData(SelectedDrawingOptions opt, TransactionWrapper tw, out PipeDrawer pipe, out ShaftDrawer shaft, out StationDamagesDrawer damagesDrawer, CreatedCADEntities createdEntities)
        {
            var trd = new TransactionData(tw);

            SewageObjectColor pipeColor   = null;
            SewageObjectColor shaftColor  = null;

            DamageColor pipeDamageColor  = null;
            DamageColor shaftDamageColor  = null;

            PipeLinetype plt = null;

            // Sanierung mode ignores ColorOfObjects and always uses the Sanierung color and
            // linetype classes.
            if(opt.DrawOnlySanierung)
            {
                pipeColor  = new PipeColorSanierungConcept();
                shaftColor = new ShaftColorSanierungConcept();

                plt = new SanierungProcedureLinetype();
            } else
            {
                switch (opt.ColorOfObjects)
                {
                    case ObjectColors.None:
                        {
                            pipeColor  = new DefaultColor();
                            shaftColor = new DefaultColor();

                            plt = new ContinuousLinetype();
                            break;
                        }
                    case ObjectColors.Status:
                        {
                            pipeColor  = new PipeColorStatus();
                            shaftColor = new ShaftColorStatus();

                            plt = new StatusLinetype();
                            break;
                        }
                    case ObjectColors.Owner:
                        {
                            pipeColor  = new PipeColorOwner();
                            shaftColor = new ShaftColorOwner();

                            plt = new OwnerLinetype();
                            break;
                        }
                }
            }
            
            // This check comes after the color choice, so it overrides whatever linetype the
            // branch above picked, including the Sanierung one.
            if (opt.UseOnlyContinuousLinetype)
                plt = new ContinuousLinetype();

            // When not all classes are drawn, only the selected damage classes get class colors.
            // Both pipe and shaft receive the same selection.
            if (!opt.ColorDamagesWithClasses.DrawAll)
            {
                pipeDamageColor = new PipeDamageColorSelectedClass(opt.ColorDamagesWithClasses.GetSelectedClasses());
                shaftDamageColor = new ShaftDamageColorSelectedClass(opt.ColorDamagesWithClasses.GetSelectedClasses());
            }
            else
            {
                pipeDamageColor  = new DamageColor();
                shaftDamageColor = new DamageColor();
            }

            DamageTextDrawer pipeTextDamageDrawer = null;
            DamageTextDrawer shaftTextDamageDrawer = null;
           
            // Any value other than Text, including unlisted ones, falls to the image drawer. That
            // drawer is horizontal unless ImagePerpendicular was chosen.
            switch (opt.DamageDisplayType)
            {
                case DamageDescriptionDisplayType.Text:
                    {
                        damagesDrawer = new StationDamageDrawerManagerTypes.DamageTextDrawer();
                        break;
                    }
                case DamageDescriptionDisplayType.ImageHorizontal:
                case DamageDescriptionDisplayType.ImagePerpendicular:
                default:
                    {
                        var im  = new CADImageManager(tw, tw.Db);
                        var cad = new CadImageDrawerWrapper(im);

                        var alignment = StationDamageDrawerManagerTypes.ImageAlignment.Horizontal;
                        if (opt.DamageDisplayType == DamageDescriptionDisplayType.ImagePerpendicular) alignment = StationDamageDrawerManagerTypes.ImageAlignment.PerpendicularToPipe;

                        damagesDrawer = new StationDamageDrawerManagerTypes.DamageImageDrawer(cad, alignment); 
                        break;
                    }
            }

            // The pipe and shaft text drawers share the same damages drawer instance.
            pipeTextDamageDrawer = new PipeTextDrawer(trd, damagesDrawer);
            shaftTextDamageDrawer = new ShaftTextDrawer(trd, damagesDrawer);

            DamageDrawerFilter damageFilter = null;

            // A DrawDamage value not listed here leaves damageFilter null, and that null is passed
            // to the drawers.
            switch (opt.DrawDamageSource)
            {
                case DrawDamage.All:
                    {
                        damageFilter = new AllDamages();
                        break;
                    }
                case DrawDamage.HighestPipeClassOnly:
                    {
                        damageFilter = new ObjectHighestDamage();
                        break;
                    }
                case DrawDamage.HighestStationClassOnly:
                    {
                        damageFilter = new StationHighestDamage();
                        break;
                    }
                case DrawDamage.SelectedClasses: 
                    {
                        damageFilter = new SelectedDamages(opt.DrawDamagesWithClasses.GetSelectedClasses());
                        break;
                    }
            }

            var pipeColorManager = new SewageObjectColorManager(pipeColor, pipeDamageColor);
            var shaftColorManager = new SewageObjectColorManager(shaftColor, shaftDamageColor);

            var is3d = false;
            var isVisual = false;

            // View2d leaves both flags false. View3d sets only is3d, and ViewVisual3d sets both.
            switch (opt.DrawType)
            {
                case DrawView.View2d:
                    {
                        break;
                    }
                case DrawView.View3d:
                    {
                        is3d = true;
                        break;
                    }
                case DrawView.ViewVisual3d:
                    {
                        is3d = true;
                        isVisual = true;
                        break;
                    }
            }

            var textScale = new TextSizeDefinitions(opt.TextScale);

            // In the visual 3d branch, DrawSingleLine and DrawAdditionalLines are not read, no
            // single-line drawer is attached, and DrawDamageShaft is not set.
            if (isVisual)
            {
                if (opt.DrawOnlySanierung)
                {
                    pipe = new SanierungPipeVisual3dDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, opt.DrawSanierungConcept, opt.DrawSanierungProcedures);

                    shaft = new SanierungShaftVisual3dDrawer(trd, shaftColorManager, shaftTextDamageDrawer, textScale, damageFilter, createdEntities, opt.DrawSanierungConcept, opt.DrawSanierungProcedures);
                } else
                {
                    pipe = new PipeVisual3dDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities);

                    shaft = new ShaftVisual3dDrawer(trd, shaftColorManager, shaftTextDamageDrawer, textScale, damageFilter, createdEntities);
                }
            }
            else
            {
                PipeSingleLineDrawer pSingleLine;

                // The Null variants are chosen when no single centre line is wanted. They are
                // constructed without the is3d flag.
                if (opt.DrawSingleLine)
                {
                    if (opt.DrawOnlySanierung) pSingleLine = new SanierungPipeSingleLineDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d, opt.DrawSanierungConcept, opt.DrawSanierungProcedures);
                    else                       pSingleLine = new PipeSingleLineDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d);
                }
                else
                {
                    if (opt.DrawOnlySanierung) pSingleLine = new SanierungPipeSingleLineDrawerNull(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities);
                    else                       pSingleLine = new PipeSingleLineDrawerNull(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities);
                }

                // This Null drawer is attached to the pipe drawer only in the None case below.
                var lineWidthDrawer = new PipeSingleLineDrawerNull(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities);

                switch (opt.DrawAdditionalLines)
                {
                    // With no additional lines, the single-line drawer itself becomes the pipe
                    // drawer, and the Null drawer is attached in its place. If DrawSingleLine is
                    // false, the pipe drawer is therefore a Null variant.
                    case AdditionalPipeLinetype.None:
                        {
                            pipe = pSingleLine;

                            pSingleLine = lineWidthDrawer;

                            break;
                        }
                    case AdditionalPipeLinetype.SingleLineWidthWidth:
                        {
                            if (opt.DrawOnlySanierung) pipe = new SanierungPipeSingleLineWidthDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d, opt.DrawSanierungConcept, opt.DrawSanierungProcedures);
                            else                       pipe = new PipeSingleLineWidthDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d);
                            break;
                        }
                    case AdditionalPipeLinetype.Double:
                        {
                            if (opt.DrawOnlySanierung) pipe = new SanierungPipeDoubleLineDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d, opt.DrawSanierungConcept, opt.DrawSanierungProcedures);
                            else                       pipe = new PipeDoubleLineDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d);
                            break;
                        }
                    case AdditionalPipeLinetype.DoubleFilledMiddle:
                        {
                            if (opt.DrawOnlySanierung) pipe = new SanierungPipeDoubleLineFillDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d, opt.DrawSanierungConcept, opt.DrawSanierungProcedures);
                            else                       pipe = new PipeDoubleLineFillDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d);
                            break;
                        }
                    case AdditionalPipeLinetype.DoubleFilledAll:
                        {
                            if (opt.DrawOnlySanierung) pipe = new SanierungPipeDoubleLineAllDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d, opt.DrawSanierungConcept, opt.DrawSanierungProcedures);
                            else                       pipe = new PipeDoubleLineAllDrawer(trd, pipeColorManager, plt, pipeTextDamageDrawer, textScale, damageFilter, createdEntities, is3d);
                            break;
                        }
                    default:
                        {
                            // Any other option value stops the draw here. The exception leaves
                            // CreateData before the transaction body runs.
                            throw new NotSupportedException("Pipe drawer not assigned!");
                        }
                }

                // The chosen single-line drawer is attached to whichever pipe drawer was selected,
                // whether it is the real one or the Null variant.
                pipe.SetSingleLineDrawer(pSingleLine);

                if(opt.DrawOnlySanierung)
                {
                    shaft = new SanierungShaft3dDrawer(trd, shaftColorManager, shaftTextDamageDrawer, textScale, damageFilter, createdEntities, is3d, opt.DrawSanierungConcept, opt.DrawSanierungProcedures);

                    shaft.DrawDamageShaft = opt.DrawObjectWithHighestDamageClass;
                } else {
                    shaft = new Shaft3dDrawer(trd, shaftColorManager, shaftTextDamageDrawer, textScale, damageFilter, createdEntities, is3d);

                    shaft.DrawDamageShaft = opt.DrawObjectWithHighestDamageClass;
                }
            }

            // This runs for every view type, so pipes always receive the highest-damage option,
            // while shafts receive it only outside the visual 3d branch.
            pipe.DrawDamagePipe = opt.DrawObjectWithHighestDamageClass;
        }
    }

    #region Structs
    /// <summary>
    /// Pairs a point with a direction. As a struct, it is copied on assignment.
    /// </summary>
    public struct PositionVector
    {
        public Point3d Position { get; set; }
        public Vector3d Direction { get; set; }
    }
    #endregion

    /// <summary>
    /// Wraps one input object's master data and its inspection data. Construction registers the new
    /// object in its owning collection.
    /// </summary>
    public class SewageObject
    {
        public SewageObjectsCollection OwningCollection { get; private set; }

        public virtual AbwassertechnischeAnlagen Abwasser { get; private set; }
        public virtual InspizierteAbwassertechnischeAnlagen Inspizierte { get; private set; }
        public virtual InspizierteAbwassertechnischeAnlagen InspizierteUpstream { get; private set; }

        /// <summary>
        /// This overload passes null for the upstream inspection.
        /// </summary>
        protected SewageObject(SewageObjectsCollection owner, AbwassertechnischeAnlagen abwasser, InspizierteAbwassertechnischeAnlagen insp) : 
            this(owner, abwasser, insp, null) { }

        protected SewageObject(SewageObjectsCollection owner, AbwassertechnischeAnlagen abwasser, InspizierteAbwassertechnischeAnlagen insp, InspizierteAbwassertechnischeAnlagen inspUp)
        {
            OwningCollection = owner;

            Abwasser = abwasser;
            Inspizierte = insp;

            InspizierteUpstream = inspUp;

            // Registration happens inside the constructor, so any SewageObject built with a
            // collection is already added to that collection, even if the caller discards it.
            owner.AddObject(this);
        }

        /// <summary>
        /// Returns null when there is no Abwasser or its Objektart is unset. An Objektart of 1
        /// yields a Pipe, and every other value yields a Shaft. Both receive the upstream pipe
        /// inspection.
        /// </summary>
        public static SewageObject CreateByType(SewageObjectsCollection owner, SingleObject obj)
        {
            if (obj.Abwasser == null || !obj.Abwasser.ObjektartIsSet) return null;

            SewageObject sewageObj = null;

            if (obj.Abwasser.Objektart == 1) sewageObj = new Pipe(owner, obj.Abwasser, obj.Inspizierte, obj.PipeInspizierteUpstream);
            else                             sewageObj = new Shaft(owner, obj.Abwasser, obj.Inspizierte, obj.PipeInspizierteUpstream);
            
            return sewageObj;
        }
    }
}
