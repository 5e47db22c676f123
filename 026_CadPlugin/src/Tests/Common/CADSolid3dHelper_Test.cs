/*
 * Interactive BricsCAD test routines that build pipe cross-section profiles, place their outlines
 * in model space and sweep them into solids along polylines. Each routine takes the active
 * document's database and editor and opens a transaction. It gets a path, either picked by the
 * user or built in code, and turns the path's vertices into 3D points, using the elevation for 2D
 * polylines. Each profile's outline is then either appended as it is or passed to
 * CreateSolidAlongPath, and the resulting solid is appended before Commit. Several routines set
 * copies side by side, shifted along a horizontal direction perpendicular to the path's first
 * segment. Start skips its very first call through a static flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.Common;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.DataDrawers;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers;
using CadPlugin.Sewage.Pipe3dProfiles;
using CadPlugin.Inventories;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using PipeProfileCreators = CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using static CadPlugin.Common.CADSolid3dHelper;
using Application = Bricscad.ApplicationServices.Application;
using Document = Bricscad.ApplicationServices.Document;
using Point3d = Teigha.Geometry.Point3d;
using Point2d = Teigha.Geometry.Point2d;
using Vector3d = Teigha.Geometry.Vector3d;
using Entity = Teigha.DatabaseServices.Entity;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace CadPlugin.Tests.Common
{
    /// <summary>
    /// Holds only static test entry points; its one piece of state is the firstCall flag, which
    /// every call in the process shares.
    /// </summary>
    class CADSolid3dHelper_Test
    {
    	/// <summary>
    	/// Starts true and is cleared by the first Start call, so that call does nothing and each
    	/// later call runs the sweep test. The flag is never set back to true.
    	/// </summary>
    	static bool firstCall = true;
    
        /// <summary>
        /// Entry point that turns the first invocation into a no-op and runs
        /// SweepWithExistingObjectsTest on every invocation after it.
        /// </summary>
        public static void Start()
        {
        	if (firstCall)
        	{
        		firstCall = false;
        		return;
        	}

            SweepWithExistingObjectsTest();
        }

        /// <summary>
        /// Asks the user for a base outline and a path and sweeps a copy of the outline along the
        /// path. It also draws a 2D copy of the path. If the first prompt is not confirmed, a
        /// single circle profile of diameter 2 is drawn instead.
        /// </summary>
        public static void SweepWithExistingObjectsTest()
		{
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            
            // Profile size in drawing units for every profile built in this method.
            double diameter = 2;
            

            // All entities created below become part of this transaction and are kept only if
            // Commit is reached.
            using (TransactionWrapper tr = doc.StartTransaction())
            {

                // Open the Block table record Model space for write
                tr.MS.UpgradeOpen();



                // Select base entity
                PromptEntityOptions pPathEntOpt = new PromptEntityOptions("Select base polyline");
                // The reject message is shown when the user picks something that is neither
                // allowed class.
                pPathEntOpt.SetRejectMessage("Not a polyline");
                // With exactMatch set to true, only these exact classes are accepted and
                // subclasses are rejected.
                pPathEntOpt.AddAllowedClass(typeof(Polyline3d), true);
                pPathEntOpt.AddAllowedClass(typeof(Polyline), true);
                PromptEntityResult pPathEntRes = ed.GetEntity(pPathEntOpt);

                // Any result other than OK, such as a cancel or an empty Enter, switches to the
                // fallback that draws a lone circle profile.
                if (pPathEntRes.Status != PromptStatus.OK)
                {

                    #region Circle base profile entity draw

                    // The creator fills the collection with profile managers. First() takes the
                    // first of them and throws if the creator added none.
                    var profileCollection = new ComplexSolidEntitiesCollection();
                    PipeProfileCreators.PipeProfileCircle.Instance.CreateEntityBase(PipeParameters.CreateCircle(diameter), profileCollection);
                    var profileManager = profileCollection.First();

                    // Only the outline entity is kept. The profile wrapper is disposed before the
                    // entity is appended to model space below.
                    var profile = profileManager.GetProfile();
                    var profileEntity = profile.BaseProfileEntity;
                    profile.Dispose();

                     
                    tr.MS.AppendEntity(profileEntity);
                    tr.Tr.AddNewlyCreatedDBObject(profileEntity, true);

                    // Commits here so that the fallback circle persists, because the method
                    // returns right after.
                    tr.Commit();

                    #endregion

                    return;
                }



                // Opens the picked entity for write. Clone gives a new copy that is not in the
                // database, so it has to be appended and registered with the transaction before
                // Commit; the picked original stays where it is.
                Entity basePolylineEnt = tr.GetObjectWrite<Entity>(pPathEntRes.ObjectId);
                var basePolylineEntWrapper = (Entity)basePolylineEnt.Clone();
                
                tr.MS.AppendEntity(basePolylineEntWrapper);
                tr.Tr.AddNewlyCreatedDBObject(basePolylineEntWrapper, true);


                // Reuses the same options, keeping the allowed classes and reject message, and
                // changes only the prompt text for the second pick.
                pPathEntOpt.Message = "Select path polyline.";
                pPathEntRes = ed.GetEntity(pPathEntOpt);


                // abort if canceled
                if (pPathEntRes.Status != PromptStatus.OK)
                {
                    // Leaves without calling Commit, so the clone appended above is not committed
                    // through this path.
                    return;
                }


                // The path entity is opened for write, although this method only reads it.
                Entity pPathEnt = tr.GetObjectWrite<Entity>(pPathEntRes.ObjectId);



                // Turns the path into 3D points. A 2D polyline's vertices get the polyline's
                // elevation as Z, so vertex (1,0) at elevation 1.5 becomes (1,0,1.5). A Polyline3d
                // already has 3D vertices. The Select is lazy, so the sequence is evaluated again
                // on every enumeration.
                IEnumerable<Point3d> secondPointCollection = null;
                if (pPathEnt is Teigha.DatabaseServices.Polyline pll)
                {
                    // The else branch cast cannot fail here, because the prompt admits only
                    // Polyline and Polyline3d.
                    secondPointCollection = pll.GetPoints().Select(s => s.FromCADPoint()
                        .GetWithHeight(pll.Elevation).ToCADPoint());
                }
                else
                    secondPointCollection = ((Polyline3d)pPathEnt).GetPoints(tr);


                var profileCollectionDic = new Dictionary<object, bool>();




                var profileCollection1 = new List<ComplexSolidEntitiesCollection>();

                #region pipe1


                // Builds a minimal sewage object graph in which the object type is an edge, the
                // edge holds a profile, and a Pipe wraps the object.
                var anlage = new AbwassertechnischeAnlagen(null) { Objektbezeichnung = "123test", Objektart = (int)G100_Objektart.Kante };
                var kante = new Kante(anlage);
                anlage.Auswahlelement = kante;
                kante.Profil = new Profil(kante);
                // The profile width is stored as an integer, scaled by 1000 and truncated, so a
                // diameter of 2 becomes 2000.
                kante.Profil.Profilbreite = (int)(diameter * 1000);

                Pipe pipe1 = new Pipe(new SewageObjectsCollection(), anlage, null, null);

                {


                    {
                        // Each creator call gets its own collection, so every profile's entities
                        // stay separate.
                        var profileCollection = new ComplexSolidEntitiesCollection();
                        PipeProfileCreators.PipeProfileCircle.Instance.CreateEntityBase(PipeParameters.CreateCircle(diameter), profileCollection);
                        profileCollection1.Add(profileCollection);  // ProfileCollection1
                    }

                }


                #endregion



                // currentOffset is the running sideways shift and xOffset the step between copies,
                // here 3 × 2 = 6.
                double currentOffset = 0;
                var xOffset = diameter * 3;
                // Needs at least two path vertices; ElementAt(1) throws otherwise. The first
                // segment's vector is turned -90° about Z and normalised. For a path from (1,0) to
                // (1,3), (0,3,0) becomes the unit vector (1,0,0), pointing to the right of the
                // direction of travel when seen from above.
                var directionOfOffset = secondPointCollection.ElementAt(0).GetVectorTo(
                    secondPointCollection.ElementAt(1));
                directionOfOffset = directionOfOffset.RotateBy(
                        -Math.PI / 2,
                        Vector3d.ZAxis);
                directionOfOffset = directionOfOffset.GetNormal();


                // With currentOffset still 0, the first point is the path's own start.
                var first = secondPointCollection.First();
                first = first.Add(directionOfOffset.MultiplyBy(currentOffset));




                // ToList fixes the points now. Without it the lambda would read currentOffset only
                // when the points are enumerated, which is after the increment below, and would
                // shift the copy by 6 instead of 0.
                var translatedPolyline = secondPointCollection.Select(
                    x => x.Add(directionOfOffset.MultiplyBy(currentOffset))).ToList();

                currentOffset += xOffset;



                // A displacement of one step (6 units) along the offset direction.
                Matrix3d mtx = Matrix3d.Displacement(directionOfOffset.MultiplyBy(xOffset));


                // The reference copy of the path keeps only X and Y. Its single elevation comes
                // from the first point's Z, so any varying Z along a 3D path is flattened.
                var p2d = tr.CreateEntity<Polyline>();
                {

                    p2d.AddPoints(translatedPolyline.Select(x => new Point2d(x.X, x.Y)).ToArray());
                    p2d.Elevation = translatedPolyline.First().Z;
                }


                Entity newSolid = null;

                // Sweeps the cloned base outline, which is already appended to model space, along
                // the picked path. The outline is wrapped in a new profile and manager for this
                // call.
                newSolid = CreateSolidAlongPath(tr,
                    pPathEnt as Teigha.DatabaseServices.Polyline, new ComplexSolidProfileManager(new ComplexSolidProfile(basePolylineEntWrapper)));



                // The returned solid is not yet in the database, so it is appended and registered
                // before the commit.
                tr.MS.AppendEntity(newSolid);
                tr.Tr.AddNewlyCreatedDBObject(newSolid, true);

                tr.Commit();
            }
        }

		/// <summary>
		/// Builds a fixed two-point path and two parallel sets of profile managers for the same
		/// shapes: trapezoid, egg, closed, open and arched rectangle, and circle. The set in
		/// profileCollection2 is placed as flat outlines 3 units below the path. The set in
		/// profileCollection1, which also holds the PipeProfileCircle output, is swept along
		/// sideways copies of the path.
		/// </summary>
		public static void AllProfilesTest()
		{
            // Get the current document and database
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;


            using (TransactionWrapper tr = doc.StartTransaction())
            {

                // Open the Block table record Model space for write
                tr.MS.UpgradeOpen();


                // Open polyline as path for subsequent sweep operation
                var lineEnt = tr.CreateEntity<Polyline>();
                {
                    // The path runs from (1,0) to (1,3) at elevation 1.5, which gives the 3D
                    // points (1,0,1.5) and (1,3,1.5).
                    lineEnt.AddPoints(new Point2d[] { new Point2d(1, 0), new Point2d(1, 3) });
                    lineEnt.Elevation = 1.5;
                }

                Entity pPathEnt = lineEnt;


                IEnumerable<Point3d> secondPointCollection = null;
                // pPathEnt is always the Polyline created above, so the first branch is the one
                // taken here.
                if (pPathEnt is Teigha.DatabaseServices.Polyline pll)
                {
                    secondPointCollection = pll.GetPoints().Select(s => s.FromCADPoint()
                        .GetWithHeight(pll.Elevation).ToCADPoint());
                }
                else
                    secondPointCollection = ((Polyline3d)pPathEnt).GetPoints(tr);


                // Every profile factory below is called with this size.
                double diameter = 2;

                // Keyed by profile manager. True means the outline is turned 180° about Z before it
                // is placed.
                var profileCollectionDic = new Dictionary<object, bool>();




                // Each shape is created once per collection, so the two sets never share entity or
                // manager instances.
                var profileCollection1 = new ComplexSolidEntitiesCollection();
                var profileCollection2 = new ComplexSolidEntitiesCollection();



                #region pipe1

                {

                    var anlage = new AbwassertechnischeAnlagen(null);
                    var kante = new Kante(anlage);
                    anlage.Auswahlelement = kante;
                    kante.Profil = new Profil(kante);
                    // Same scaling as elsewhere: 2 × 1000 = 2000.
                    kante.Profil.Profilbreite = (int)(diameter * 1000);

                    Pipe pipe1 = new Pipe(new SewageObjectsCollection(), anlage, null, null);



                    {
                        // The creator adds its managers straight into profileCollection1, ahead of
                        // the hand-built profiles below.
                        PipeProfileCreators.PipeProfileCircle.Instance.CreateEntityBase(PipeParameters.CreateCircle(diameter), profileCollection1);
                    }


                }


                #endregion



                {
                    // Each manager is a new instance, so Dictionary.Add never gets a duplicate
                    // key. Adding the same manager twice would throw ArgumentException.
                    var profile = TrapezProfil.CreateProfile(diameter);

                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection1.Add(manager);
                    profileCollectionDic.Add(manager, true);
                }

                {
                    var profile = TrapezProfil.CreateProfile(diameter);

                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection2.Add(manager);
                    profileCollectionDic.Add(manager, true);
                }

                {
                    var profile = EggProfile.CreateProfile(diameter);

                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection1.Add(manager);
                    // Egg profiles are flagged false and keep their original orientation; every
                    // other shape here is flagged for the 180° turn.
                    profileCollectionDic.Add(manager, false);
                }

                {
                    var profile = EggProfile.CreateProfile(diameter);

                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection2.Add(manager);
                    profileCollectionDic.Add(manager, false);
                }

                {
                    var profile = RectangleProfileClosed.CreateProfile(diameter);

                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection1.Add(manager);
                    profileCollectionDic.Add(manager, true);
                }

                {
                    var profile = RectangleProfileClosed.CreateProfile(diameter);

                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection2.Add(manager);
                    profileCollectionDic.Add(manager, true);
                }

                {
                    var profile = RectangleProfileOpen.CreateProfile(diameter);
                    
                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection1.Add(manager);
                    profileCollectionDic.Add(manager , true);
                }

                {
                    var profile = RectangleProfileOpen.CreateProfile(diameter);

                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection2.Add(manager);
                    profileCollectionDic.Add(manager , true);
                }
                

                {
                    var profile = RectangleProfilArc.CreateProfile(diameter);
                    
                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection1.Add(manager);
                    profileCollectionDic.Add(manager, true);
                }

                {
                    var profile = RectangleProfilArc.CreateProfile(diameter);
                    
                    
                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection2.Add(manager);
                    profileCollectionDic.Add(manager , true);
                }

                {
                    var profile = CircleProfile.CreateProfile(diameter);
                    
                    
                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection1.Add(manager);
                    profileCollectionDic.Add(manager , true);
                }

                {
                    var profile = CircleProfile.CreateProfile(diameter);
                    
                    
                    var manager = new ComplexSolidProfileManager(profile);
                    profileCollection2.Add(manager);
                    profileCollectionDic.Add(manager , true);
                }


                // For this path the offset direction is (1,0,0), and copies are spaced 2 × 2 = 4
                // units apart.
                double currentOffset = 0;
                var xOffset = diameter * 2;
                var directionOfOffset = secondPointCollection.ElementAt(0).GetVectorTo(
                    secondPointCollection.ElementAt(1));
                directionOfOffset = directionOfOffset.RotateBy(
                        -Math.PI / 2,
                        Vector3d.ZAxis);
                directionOfOffset = directionOfOffset.GetNormal();

				
                {
                	// The outline pass. The i-th profile is placed at the path start plus 4·i
                	// along the offset direction and 3 units lower, so for i = 2, (1,0,1.5)
                	// becomes (9,0,-1.5).
                	foreach(var profile in profileCollection2)
                	{
                        var firstPoint = secondPointCollection.First();
                        firstPoint = firstPoint.Add(directionOfOffset.MultiplyBy(currentOffset));

                        firstPoint = firstPoint.Add(new Vector3d(0, 0, -3));

                          // The indexer throws KeyNotFoundException for a manager that is missing
                          // from the dictionary; every manager in profileCollection2 was added
                          // above.
                          var needToApplyTransformation = profileCollectionDic[profile];
                		
                		var mprofilem = profile.GetProfile();
                		 var profile1 = mprofilem.BaseProfileEntity;


                          {
                              // The rotation turns about the world origin, so it has to run before
                              // the displacement. Reversed, a point already moved to (9,0) would
                              // be swung to (-9,0).
                              Matrix3d mtxRot1 = Matrix3d.Rotation(Math.PI, Vector3d.ZAxis, new Point3d());
                              Matrix3d mtx1 = Matrix3d.Displacement(firstPoint.GetAsVector());

                              if (needToApplyTransformation)
                              {
                              	profile1.TransformBy(mtxRot1);
                              }

                              profile1.TransformBy(mtx1);


                              // Inner entities get the same turn and shift as the outline so they
                              // stay aligned with it, and each is appended to model space right
                              // away.
                              foreach (var e in mprofilem.InnerEntities)
                              {
                                  var ee = e;
                                  if (needToApplyTransformation)
                                  {
                                      ee.TransformBy(mtxRot1);
                                  }


                                  ee.TransformBy(mtx1);
                                  tr.MS.AppendEntity(ee);
                                  tr.Tr.AddNewlyCreatedDBObject(ee, true);
                              }

                              
                          }

                          // Each profile's position is fixed before the step is added, so the
                          // first one sits at offset 0.
                          currentOffset += xOffset;
                		
                		
                		

                        // The outline is appended after its inner entities, and the profile
                        // wrapper is disposed only once all of its entities are in the
                        // transaction.
                        tr.MS.AppendEntity(profile1);
                        tr.Tr.AddNewlyCreatedDBObject(profile1, true);
                        mprofilem.Dispose();
                	}
                	
                	
                }

				
				// Resets the shift so the swept set also starts on the path itself.
				currentOffset = 0;
                xOffset = diameter * 2;
				
                {
                	foreach(var profile in profileCollection1)
                	{
                		var mprofilem = profile.GetProfile();

                        var firstPoint = secondPointCollection.First();
                        firstPoint = firstPoint.Add(directionOfOffset.MultiplyBy(currentOffset));


                        // Computed before currentOffset is increased. ToList fixes the shift now;
                        // the lambda would otherwise read the increased value.
                        var newtranslatedPolyline = secondPointCollection.Select(
                            x => x.Add(directionOfOffset.MultiplyBy(currentOffset))).ToList();


                        currentOffset += xOffset;


                        {

                            // Draws a flat reference copy of each shifted path at the first
                            // point's elevation.
                            var p2d = tr.CreateEntity<Polyline>();
                            {

                                p2d.AddPoints(newtranslatedPolyline.Select(x=>new Point2d(x.X, x.Y)).ToArray());
                                p2d.Elevation = newtranslatedPolyline.First().Z;
                            }



                        }
                        


                        // When flagged, the outline and inner entities are turned 180° about the
                        // origin in place, with no displacement. The sweep below gets the shifted
                        // path points and the manager.
                        var needToApplyTransformation = profileCollectionDic[profile];

                		 var profile1 = mprofilem.BaseProfileEntity;

                        if (needToApplyTransformation)
                        {
                            Matrix3d mtxRot = Matrix3d.Rotation(Math.PI, Vector3d.ZAxis, new Point3d());

                            profile1.TransformBy(mtxRot);
                            foreach (var e in mprofilem.InnerEntities)
                                e.TransformBy(mtxRot);

                        }







                        Entity newSolid = null;



                            // The points are converted with FromCADPoint to pass them to the
                            // CreateSolidAlongPath overload that takes that point type.
                            newSolid = CreateSolidAlongPath(tr,
                                newtranslatedPolyline.Select(x => x.FromCADPoint()), profile);



                        tr.MS.AppendEntity(newSolid);
                        tr.Tr.AddNewlyCreatedDBObject(newSolid, true);
                		
                		
                		// Disposes the profile wrapper only after the solid has been built from
                		// its manager.
                		mprofilem.Dispose();
                	}
                	
                	
					

                }
                

					
				
				
				// A single commit keeps every outline, reference polyline and solid from both
				// passes.
				tr.Commit();
            }

		}

        /// <summary>
        /// Asks whether to use a picked path. It then builds eleven profile kinds from
        /// PipeProfileCreators with one shared size, each kind in its own collection, and sweeps
        /// every manager of a collection along a path shifted further sideways per collection.
        /// </summary>
        public static void All_104_Test()
        {
            

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // With "Yes" as the default, pressing Enter confirms Yes. A cancel returns before any
            // transaction is opened.
            PromptKeywordOptions pko = new PromptKeywordOptions("Use custom polyline?");
            pko.Keywords.Add("Yes");
            pko.Keywords.Add("No");
            pko.Keywords.Default = "Yes";
            var prResult = ed.GetKeywords(pko);
            var useCustomPolyline = true;
            if (prResult.Status != PromptStatus.OK)
                return;
                
            // Any OK answer other than the exact string "Yes" selects the path that is built in
            // code.
            if (prResult.StringResult != "Yes")
                useCustomPolyline = false;



            using (TransactionWrapper tr = doc.StartTransaction())
            {

                // Open the Block table record Model space for write
                tr.MS.UpgradeOpen();





                // Both branches below assign this before use: a picked entity opened for write, or
                // a generated polyline.
                Entity pPathEnt;


                if (useCustomPolyline)
                {

                #region Select path entity
                PromptEntityOptions pPathEntOpt = new PromptEntityOptions("Select polyline");
                pPathEntOpt.SetRejectMessage("Not a polyline");
                pPathEntOpt.AddAllowedClass(typeof(Polyline3d), true);
                pPathEntOpt.AddAllowedClass(typeof(Polyline), true);


                PromptEntityResult pPathEntRes = ed.GetEntity(pPathEntOpt);

                // abort if canceled
                if (pPathEntRes.Status != PromptStatus.OK)
                    return;


                pPathEnt = tr.GetObjectWrite<Entity>(pPathEntRes.ObjectId);
                #endregion

                }
                else
                {
                    #region path entity from variable

                // Open polyline as path for subsequent sweep operation
                    var lineEnt = tr.CreateEntity<Polyline>();
                {
                        // Same generated path as in AllProfilesTest: (1,0) to (1,3) at elevation
                        // 1.5.
                        lineEnt.AddPoints(new Point2d[] { new Point2d(1, 0), new Point2d(1, 3) });
                    

                    lineEnt.Elevation = 1.5;
                }

                    pPathEnt = lineEnt;

                    #endregion
                }



                // As elsewhere, a 2D polyline's vertices take its elevation as Z; the cast in the
                // else branch relies on the prompt admitting only the two polyline classes.
                IEnumerable<Point3d> secondPointCollection = null;
                if (pPathEnt is Teigha.DatabaseServices.Polyline pll)
                {
                    secondPointCollection = pll.GetPoints().Select(s => s.FromCADPoint()
                        .GetWithHeight(pll.Elevation).ToCADPoint());
                }
                else
                    secondPointCollection = ((Polyline3d)pPathEnt).GetPoints(tr);
                



                double diameter = 2;



                // No entry is added to this dictionary in this method, so the lookup further down
                // always falls back to false.
                var profileCollectionDic = new Dictionary<object, bool>();




                var profileCollections = new List<ComplexSolidEntitiesCollection>();
                var profileCollection1 = new ComplexSolidEntitiesCollection();
                var profileCollection2 = new ComplexSolidEntitiesCollection();



                #region pipe1

                {

                    var anlage = new AbwassertechnischeAnlagen(null) { Objektbezeichnung = "123test", Objektart = (int)G100_Objektart.Kante };
                    var kante = new Kante(anlage);
                    anlage.Auswahlelement = kante;
                    kante.Profil = new Profil(kante);
                    kante.Profil.Profilbreite = (int)(diameter * 1000);

                    Pipe pipe1 = new Pipe(new SewageObjectsCollection(), anlage, null, null);

					



                    // One parameter object with diameter 2 is shared by all eleven creator calls
                    // below.
                    var parameters = new PipeParameters(diameter);


                    {
                    	{
                            var profileCollection = new ComplexSolidEntitiesCollection();
                            PipeProfileCreators.PipeProfileCircle.Instance.CreateEntityBase(parameters, profileCollection);
                            profileCollections.Add(profileCollection);
                        }
                        {
                            var profileCollection = new ComplexSolidEntitiesCollection();
                            PipeProfileCreators.PipeProfileEgg.Instance.CreateEntityBase(parameters, profileCollection);
                            profileCollections.Add(profileCollection);
                        }
                        {
						    var profileCollection = new ComplexSolidEntitiesCollection();
						    PipeProfileCreators.PipeProfileMouth.Instance.CreateEntityBase(parameters, profileCollection);
						    profileCollections.Add(profileCollection);
						}
						{
						    var profileCollection = new ComplexSolidEntitiesCollection();
						    PipeProfileCreators.PipeProfileRectangleClosed.Instance.CreateEntityBase(parameters, profileCollection);
						    profileCollections.Add(profileCollection);
						}
                        {
						    var profileCollection = new ComplexSolidEntitiesCollection();
						    PipeProfileCreators.PipeProfileRing.Instance.CreateEntityBase(parameters, profileCollection);
						    profileCollections.Add(profileCollection);
						}

                        {
                            var profileCollection = new ComplexSolidEntitiesCollection();
                            PipeProfileCreators.PipeProfileRectangleOpen.Instance.CreateEntityBase(parameters, profileCollection);
                            profileCollections.Add(profileCollection);
                        }
                        {
                            var profileCollection = new ComplexSolidEntitiesCollection();
                            PipeProfileCreators.PipeProfileEggUnequal.Instance.CreateEntityBase(parameters, profileCollection);
                            profileCollections.Add(profileCollection);
                        }
                        {
                            var profileCollection = new ComplexSolidEntitiesCollection();
                            PipeProfileCreators.PipeProfileMouthUnequal.Instance.CreateEntityBase(parameters, profileCollection);
                            profileCollections.Add(profileCollection);
                        }

                        {
                            var profileCollection = new ComplexSolidEntitiesCollection();
                            PipeProfileCreators.PipeProfileTrapez.Instance.CreateEntityBase(parameters, profileCollection);
                            profileCollections.Add(profileCollection);
                        }
                        {
                            var profileCollection = new ComplexSolidEntitiesCollection();
                            PipeProfileCreators.PipeProfileTrapezDouble.Instance.CreateEntityBase(parameters, profileCollection);
                            profileCollections.Add(profileCollection);
                        }
                        {
                            var profileCollection = new ComplexSolidEntitiesCollection();
                            PipeProfileCreators.PipeProfileRectangleArc.Instance.CreateEntityBase(parameters, profileCollection);
                            profileCollections.Add(profileCollection);
                        }
                        
                    }


                }


                #endregion



                // xOffset starts at 6 but is set to 2 × 2 = 4 before the loop, so copies are 4
                // units apart.
                double currentOffset = 0;
                var xOffset = diameter * 3;
                var directionOfOffset = secondPointCollection.ElementAt(0).GetVectorTo(
                    secondPointCollection.ElementAt(1));
                directionOfOffset = directionOfOffset.RotateBy(
                        -Math.PI / 2,
                        Vector3d.ZAxis);
                directionOfOffset = directionOfOffset.GetNormal();



                {

                    currentOffset = 0;
                    xOffset = diameter * 2;



                    // Collection k (counting from 0) uses the generated path shifted by 4·k.
                    foreach (var profileCollection in profileCollections)
                    {

                        var first = secondPointCollection.First();
                        first = first.Add(directionOfOffset.MultiplyBy(currentOffset));


                        // ToList fixes the current shift before currentOffset is increased a few
                        // lines below.
                        var translatedPolyline = secondPointCollection.Select(
                            x => x.Add(directionOfOffset.MultiplyBy(currentOffset))).ToList();



                        double angl = Math.PI;
                        

                        // With a picked path, the entity itself is moved 4 units on every
                        // iteration, before that collection is swept. Collection k is therefore
                        // swept along the original path shifted by 4·(k+1), and the picked
                        // polyline ends up moved in the drawing when the transaction commits.
                        Matrix3d mtx = Matrix3d.Displacement(directionOfOffset.MultiplyBy(xOffset));

                        if (useCustomPolyline)
                            pPathEnt.TransformBy(mtx);


                        currentOffset += xOffset;





                        // A flat reference copy of the shifted path is drawn for every collection,
                        // whichever path option is in use.
                        var p2d = tr.CreateEntity<Polyline>();
                        {

                            p2d.AddPoints(translatedPolyline.Select(x => new Point2d(x.X, x.Y)).ToArray());
                            p2d.Elevation = translatedPolyline.First().Z;
                        }



                        foreach (var profileManager in profileCollection)
                        {
                            var profile = profileManager.GetProfile();


                            // ContainsKey guards the lookup, so managers that are not in the
                            // dictionary are treated as false.
                            var needToApplyTransformation = profileCollectionDic.ContainsKey(profileManager) ? profileCollectionDic[profileManager] : false;

                        // The outline is appended before any rotation; turning it afterwards is
                        // still possible because the entity stays open in this transaction.
                        var profileEnt = profile.BaseProfileEntity;
                        tr.MS.AppendEntity(profile.BaseProfileEntity);
                        tr.Tr.AddNewlyCreatedDBObject(profile.BaseProfileEntity, true);




                        if (needToApplyTransformation)
                        {
                        	// A half turn about the world origin, applied to the outline and to
                        	// every inner entity.
                        	Matrix3d mtxRot = Matrix3d.Rotation(angl, Vector3d.ZAxis, new Point3d());
                        	
                            profileEnt.TransformBy(mtxRot);
                            foreach(var en in profile.InnerEntities)
                                en.TransformBy(mtxRot);
                            
                            
                        }

                        Entity newSolid = null;
                        // The picked path is passed as an entity; the generated one is passed as
                        // converted points through the other overload.
                        if (useCustomPolyline)
                            newSolid = CreateSolidAlongPath(tr,
                                pPathEnt as Teigha.DatabaseServices.Polyline, profileManager);
                        else
                            newSolid = CreateSolidAlongPath(tr,
                                translatedPolyline.Select(x=>x.FromCADPoint()), profileManager);


                        

                        tr.MS.AppendEntity(newSolid);
                        tr.Tr.AddNewlyCreatedDBObject(newSolid, true);

                        // The profile wrapper is disposed once its solid is appended.
                        profile.Dispose();
                        }
                    }





                }





				
				
                tr.Commit();
            }

        }


        /// <summary>
        /// The caller supplies factories for an outer and an optional inner profile. The path is
        /// picked before any transaction starts. The outer profile alone is swept; if no solid
        /// comes back, the outlines are appended instead so the result can still be seen.
        /// </summary>
        public static void ProfilePipe_Test(Func<ComplexSolidProfile> funcOuter, bool rotate = false,
        	Func<ComplexSolidProfile> funcInner = null)
        {


            // Get the current document and database
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;


            



                // Select path entity
                PromptEntityOptions pPathEntOpt = new PromptEntityOptions("");
                // The prompt text is empty, so the user sees only the editor's selection cue.
                pPathEntOpt.SetRejectMessage("Not a polyline");
                pPathEntOpt.AddAllowedClass(typeof(Polyline3d), true);
                pPathEntOpt.AddAllowedClass(typeof(Polyline), true);
                PromptEntityResult pPathEntRes = ed.GetEntity(pPathEntOpt);

                // abort if canceled
                if (pPathEntRes.Status != PromptStatus.OK)
                    return;



            using (TransactionWrapper tr = doc.StartTransaction())
            {

                // Open the Block table record Model space for write
                tr.MS.UpgradeOpen();






                Entity pPathEnt = tr.GetObjectWrite<Entity>(pPathEntRes.ObjectId);


                IEnumerable<Point3d> secondPointCollection = null;
                if (pPathEnt is Teigha.DatabaseServices.Polyline pll)
                {
                    secondPointCollection = pll.GetPoints().Select(s => s.FromCADPoint()
                        .GetWithHeight(pll.Elevation).ToCADPoint());
                }
                else
                    secondPointCollection = ((Polyline3d)pPathEnt).GetPoints(tr);


                











                {
                    // Each factory is invoked once. When funcInner is null, profile2 stays null
                    // and every later step skips it through the null-conditional operators.
                    var profile1 = funcOuter.Invoke();

                    var profile2 = funcInner?.Invoke();

                    // Create solid along polyline
                    var buildSolidWithWarning = true;



                    // Sweep pipes along poly line
                    if (rotate)
                    {

		                // Both outlines get the same half turn about the world origin, so they
		                // stay aligned with each other.
		                Matrix3d mtxRot1 = Matrix3d.Rotation(Math.PI, Vector3d.ZAxis, new Point3d());

		                profile1.BaseProfileEntity.TransformBy(mtxRot1);
                        profile2?.BaseProfileEntity.TransformBy(mtxRot1);

                    }

                    Entity newSolid = null;

                    if (buildSolidWithWarning)
                    {
                    	// Only the outer profile goes into the sweep; its manager is disposed
                    	// right after the build.
                    	var profileForBuild = new ComplexSolidProfileManager(profile1);
                    	
                    	newSolid = CreateSolidAlongPath(tr,
                            secondPointCollection.Select(x=>x.FromCADPoint()), profileForBuild);
                    	profileForBuild.Dispose();
                    }


                    // When a solid comes back, the outline entities were never appended to the
                    // database, so they are disposed here.
                    if (newSolid != null)
                    {
                        tr.MS.AppendEntity(newSolid);
                        tr.Tr.AddNewlyCreatedDBObject(newSolid, true);


                        profile1.BaseProfileEntity.Dispose();
                        profile2?.BaseProfileEntity?.Dispose();
                    }
                    else
                    {
                        // Without a solid, the outer outline and the inner outline, if there is
                        // one, are appended so the profiles stay visible.
                        tr.MS.AppendEntity(profile1.BaseProfileEntity);
                        tr.Tr.AddNewlyCreatedDBObject(profile1.BaseProfileEntity, true);
                        
                        if (profile2 != null)
                        {
                            tr.MS.AppendEntity(profile2.BaseProfileEntity);
                            tr.Tr.AddNewlyCreatedDBObject(profile2.BaseProfileEntity, true);
                        }
                    }





                }


                tr.Commit();
            }

        }

        /// <summary>
        /// Sweeps a 1.5-diameter circle along a fixed three-point path from (1,0,0) through (2,2,0)
        /// to (3,2,0).
        /// </summary>
        static public void HollowPipe_Test()
        {

            // Get the current document and database
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            
            
            
            using (TransactionWrapper tr = doc.StartTransaction())
            {

                // The path is kept in the MyUtilities point type to suit the matching
                // CreateSolidAlongPath overload.
                List<MyUtilities.Geometry.Point3d> secondPointCollection = new List<MyUtilities.Geometry.Point3d> { new MyUtilities.Geometry.Point3d(1, 0, 0),
            		new MyUtilities.Geometry.Point3d(2, 2, 0),
            		new MyUtilities.Geometry.Point3d(3, 2, 0)};
            	
            	
            	// Both circles are centred on the path start. The inner diameter is 1.5 × 0.9 =
            	// 1.35, but only the outer circle is wrapped and swept.
            	var circOutside = new Circle { Center = secondPointCollection.First().ToCADPoint(), Diameter = 1.5 };
            	var circInside = new Circle { Center = secondPointCollection.First().ToCADPoint(), Diameter = 1.5 * 0.9 };
            	
            	
            	// The using block disposes the profile manager as soon as the sweep call returns.
            	using (var profileMgr = new ComplexSolidProfileManager(new ComplexSolidProfile(circOutside)))
            	{
            		CreateSolidAlongPath(tr, secondPointCollection, profileMgr);
            	}
            	
            	
                tr.Commit();
            }

        }



		/// <summary>
		/// Builds the inner outline of an egg profile of size 2 and appends it to the drawing
		/// through a plain Teigha transaction rather than the TransactionWrapper.
		/// </summary>
		public static void EiprofileBase_Test()
        {

            // Get the current document and database
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            
            
            
            
            // The outline is created before the transaction starts and becomes database-resident
            // only when it is appended below.
            var polylineEnt4 = EggProfile.CreateBaseInner(2);


            using (var tr = db.TransactionManager.StartTransaction())
            {
                // TransactionData supplies the block table record; it is opened for write before
                // the outline is appended and registered with the transaction.
                var transData = new TransactionData(doc, tr);
                transData.Btr.UpgradeOpen();

                
                
                transData.Btr.AppendEntity(polylineEnt4);
                tr.AddNewlyCreatedDBObject(polylineEnt4, true);


                tr.Commit();
            }
        }
        
    }


}
