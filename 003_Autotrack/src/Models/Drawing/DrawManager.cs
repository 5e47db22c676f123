/*
 * Keeps, for each composite vehicle, two ordered lists of drawing objects against one CAD
 * document: one for the vehicle body and one for the non-vehicle drawers. It runs drawing, removal
 * and deletion over those lists. AddDrawers registers drawers. Draw copies the lists while holding
 * the vehicle's lock, then draws everything in one document-locked transaction on the UI thread.
 * RemoveDrawers detaches drawers, and DeleteDrawers also erases their entities. Mark draws a clone
 * of a vehicle, moves the clone's entities to the mark layer and lets cloneable non-vehicle
 * drawers copy their entities.
 */
using myPlugin = Autotrack.myPlugin;
using Drawings = Teigha.DatabaseServices;
using BricscadApp = Bricscad.ApplicationServices;
using Bricscad.ApplicationServices;
using Autotrack.Models.VehicleModels;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.Drawing.NonVehicleDrawers;
using Autotrack.Models.Drawing.VehicleDrawers;
using System.Diagnostics;
using Autotrack.Models.Drawing.VehicleDrawers.Trailers;
using Bricscad.Runtime;

namespace Autotrack.Models.Drawing
{
    public class DrawManager
    {
        /// <summary>
        /// Document that every lock, transaction, entity deletion and view change made by this
        /// class goes to.
        /// </summary>
        Bricscad.ApplicationServices.Document doc { get; }
        /// <summary>
        /// List of all vehicle drawers
        /// </summary>
        private Dictionary<ComplexVehicle, List<VehicleDrawer>> drawersVehicle { get; } = new Dictionary<ComplexVehicle, List<VehicleDrawer>>();
        /// <summary>
        /// List of all non-vehicle drawers
        /// </summary>
        private Dictionary<ComplexVehicle, List<NonVehicleDrawer>> drawersNonVehicle { get; } = new Dictionary<ComplexVehicle, List<NonVehicleDrawer>>();

        /// <summary>
        /// Thread manager taken from the plugin container at construction and used by RemoveDrawers
        /// and DeleteDrawers to run their work on the UI thread.
        /// </summary>
        private ThreadManager thread;
        /// <summary>
        /// Settings read after each Draw to decide whether the view follows the front vehicle.
        /// </summary>
        private GlobalSettings settings;

        public DrawManager(Bricscad.ApplicationServices.Document doc)
        {
            this.doc = doc;
            this.thread = myPlugin.DI.Get<ThreadManager>();
            this.settings = myPlugin.DI.Get<GlobalSettings>();
        }

        /// <summary>
        /// True only when the vehicle has an entry holding at least one vehicle drawer; non-vehicle
        /// drawers are not counted.
        /// </summary>
        public bool HasDrawers(ComplexVehicle cv) => this.drawersVehicle.ContainsKey(cv) && this.drawersVehicle[cv].Count > 0;

        /// <summary>
        /// Adds vehicle drawer to list
        /// </summary>
        /// <param name="cv">Vehicle to add drawers to</param>
        /// <param name="drawers">Drawers to add</param>
        public void AddDrawers(ComplexVehicle cv, IEnumerable<VehicleDrawer> drawers)
        {
            // New drawers are appended after any already stored. Drawers that are not connection
            // trailers are reversed, and connection-trailer drawers keep their order and go last.
            // Example: input [A, T1, B, T2], where T1 and T2 are ConnectionTrailerDrawer, appends
            // [B, A, T1, T2]. Draw walks the list in this order. The incoming sequence is
            // enumerated twice, once by each filter.
            if (!this.drawersVehicle.ContainsKey(cv))
                this.drawersVehicle.Add(cv, new List<VehicleDrawer>());
            
            var backTrailers = drawers.Where(x => x is ConnectionTrailerDrawer).ToList();
            var remainDrawers = drawers.Where(x => !(x is ConnectionTrailerDrawer)).ToList();
            remainDrawers.Reverse();

            this.drawersVehicle[cv].AddRange(remainDrawers.Concat(backTrailers));
        }

        /// <summary>
        /// Adds non-vehicle drawer to list
        /// </summary>
        /// <param name="cv">Vehicle to add drawers to</param>
        /// <param name="drawers">Drawers to add</param>
        public void AddDrawers(ComplexVehicle cv, IEnumerable<NonVehicleDrawer> drawers)
        {
            // Non-vehicle drawers are appended in the given order, after existing ones, with no
            // duplicate check.
            if (!this.drawersNonVehicle.ContainsKey(cv))
                this.drawersNonVehicle.Add(cv, new List<NonVehicleDrawer>());
            this.drawersNonVehicle[cv].AddRange(drawers);
        }

        /// <summary>
        /// Gets all non vehicke drawers
        /// </summary>
        /// <returns>Copy of all non vehicle drawers</returns>
        public IEnumerable<NonVehicleDrawer> GetAllNonVehicleDrawers(ComplexVehicle cv)
        {
            // Returns a new list so the caller can iterate while the stored list changes; an
            // unknown vehicle gives an empty array.
            if (drawersNonVehicle.ContainsKey(cv))
                return this.drawersNonVehicle[cv].ToList();
            else
                return Array.Empty<NonVehicleDrawer>();
        }

        public IEnumerable<VehicleDrawer>? GetAllVehicleDrawers(ComplexVehicle cv)
        {
            // Returns a copy like the non-vehicle variant, but an unknown vehicle gives null
            // rather than an empty sequence.
            if (drawersVehicle.ContainsKey(cv))
                return this.drawersVehicle[cv].ToList();
            else
                return null;
        }

        /// <summary>
        /// Passing no drawers removes every drawer registered for cv; otherwise only the listed
        /// ones are removed, and drawers not registered for cv are ignored. The result lists
        /// vehicle drawers first, then non-vehicle ones. Example: RemoveDrawers(cv) with 3 vehicle
        /// and 2 non-vehicle drawers returns 5 drawers and drops both of cv's dictionary entries.
        /// The removed drawers' entities are left in the drawing.
        /// </summary>
        public IEnumerable<Drawer> RemoveDrawers(ComplexVehicle cv, params Drawer[] drawers)
        {
            var removed = new List<Drawer>();
            // Set for membership tests inside the filters; repeated arguments collapse into one
            // entry.
            var hash = new HashSet<Drawer>(drawers);
            bool deleteAll = drawers.Length == 0;
            Action work = () =>
            {
                // Remove vehicle drawers
                if (this.drawersVehicle.ContainsKey(cv))
                {
                    // Get drawers to remove
                    var remove = this.drawersVehicle[cv].Where(x => deleteAll || hash.Contains(x)).ToList();
                    // Remove from current list
                    foreach (var item in remove)
                    {
                        // The matches were first copied to a list, because removing from
                        // drawersVehicle[cv] while the Where query still enumerates it would
                        // invalidate the enumerator.
                        removed.Add(item);
                        this.drawersVehicle[cv].Remove(item);
                    }
                }

                // Remove nonVehicle drawers
                if (this.drawersNonVehicle.ContainsKey(cv))
                {
                    // Get drawers to remove
                    var remove = this.drawersNonVehicle[cv].Where(x => deleteAll || hash.Contains(x)).ToList();
                    // Remove from current list
                    foreach (var item in remove)
                    {
                        // Non-vehicle removals go into the same result list after the vehicle
                        // drawers.
                        removed.Add(item);
                        this.drawersNonVehicle[cv].Remove(item);
                    }
                }
            };
            // Execute
            this.thread.RunOnUiThread(work);

            // Remove from dictionaries
            if (this.drawersVehicle.ContainsKey(cv) && this.drawersVehicle[cv].Count == 0)
            {
                // An emptied list is dropped together with its key, so HasDrawers turns false and
                // GetAllVehicleDrawers returns null for this vehicle.
                this.drawersVehicle.Remove(cv);
            }
            if (this.drawersNonVehicle.ContainsKey(cv) && this.drawersNonVehicle[cv].Count == 0)
            {
                this.drawersNonVehicle.Remove(cv);
            }

            // The result is filled by the work passed to RunOnUiThread.
            return removed;
        }

        /// <summary>
        /// Unregisters the drawers through RemoveDrawers, then calls Delete(doc) on each removed
        /// drawer on the UI thread. With no drawers passed, everything registered for cv is erased.
        /// </summary>
        public void DeleteDrawers(ComplexVehicle cv, params Drawer[] drawers)
        {
            var removed = RemoveDrawers(cv, drawers);

            Action work = () =>
            {
                // Only the drawers RemoveDrawers actually found are deleted; unknown drawers
                // passed in are skipped.
                foreach (var item in removed)
                {
                    item.Delete(doc);
                }
            };
            // Execute
            this.thread.RunOnUiThread(work);
        }

        /// <summary>
        /// Calls Enqueue on each non-vehicle drawer of the vehicle, iterating a copy of the list;
        /// an unregistered vehicle does nothing.
        /// </summary>
        public void AddToQueue1(ComplexVehicle vehicle)
        {
            var tmpNonV = new List<NonVehicleDrawer>();
            if (this.drawersNonVehicle.ContainsKey(vehicle))
                tmpNonV.AddRange(this.drawersNonVehicle[vehicle]);
            foreach (var item in tmpNonV)
                item.Enqueue();
        }

        /// <summary>
        /// Draw vehicle drawers, non-vehicle drawer (as is it present in queue <see cref="NonVehicleDrawer.Enqueue()"/>).
        /// </summary>
        /// <param name="parts">Parts of vehicle to draw.</param>
        public void Draw(ComplexVehicle cv, DrawParts parts = DrawParts.All)
        {
            // Lock is tried with the argument 10. If it fails, the frame is skipped with only a
            // debug message. Returning before the try keeps the finally block's Unlock from
            // running when no lock was taken.
            if (!cv.Lock(10))
            {
                Debug.WriteLine("Failed to acquire lock");
                return;
            }
            try
            {
                // Copy lists
                var listV = new List<VehicleDrawer>();
                // Snapshots are taken while the lock is held, so the UI-thread lambda iterates
                // fixed copies of the stored lists.
                var listNV = new List<NonVehicleDrawer>();
                // Vehicle drawers are copied when either Vehicle or Wheels is requested;
                // non-vehicle drawers only for the NonVehicle flag.
                if ((parts.HasFlag(DrawParts.Vehicle) || parts.HasFlag(DrawParts.Wheels)) && drawersVehicle.ContainsKey(cv))
                    listV.AddRange(this.drawersVehicle[cv]);
                if (parts.HasFlag(DrawParts.NonVehicle) && (drawersNonVehicle.ContainsKey(cv)))
                    listNV.AddRange(this.drawersNonVehicle[cv]);

                var th = myPlugin.DI.Get<ThreadManager>();
                th.RunOnUiThread(() =>
                {
                    // One document lock and one transaction cover every drawer, and the
                    // transaction is committed once after all of them have drawn.
                    using (this.doc.LockDocument())
                    {
                        // Start new transaction
                        using (var tw = this.doc.StartTransaction())
                        {
                            foreach (var drawer in listV)
                            {
                                // When both Vehicle and Wheels are set, the full Draw wins and
                                // DrawWheels is not called. Example: parts = Wheels calls only
                                // DrawWheels on each drawer.
                                if (parts.HasFlag(DrawParts.Vehicle))
                                    drawer.Draw(tw);
                                else if (parts.HasFlag(DrawParts.Wheels))
                                    drawer.DrawWheels(tw);
                            }
                            foreach (var item in listNV)
                            {
                                // Each non-vehicle drawer is enqueued immediately before it draws,
                                // inside the same transaction.
                                item.Enqueue();
                                item.Draw(tw);
                            }
                            // End transaction
                            tw.Commit();
                        }

                        // After the commit the view is recentred on the front point of the front
                        // vehicle. While driving this needs TrackVehiclePosition; when not driving
                        // it needs TrackVehiclePositionHistory.
                        if (settings.IsDriving)
                        {
                            if (settings.TrackVehiclePosition)
                                this.doc.Editor.SetViewCenter(CADGraphicsConverter.ToCADPoint(cv.FrontVehicle.Position.FrontPoint.GetAsPoint3d()));
                        }
                        else if (settings.TrackVehiclePositionHistory)
                        {
                            this.doc.Editor.SetViewCenter(CADGraphicsConverter.ToCADPoint(cv.FrontVehicle.Position.FrontPoint.GetAsPoint3d()));
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // The exception is only logged; the caller receives no signal that drawing failed.
                MyLog.MyTraceSource.Error("Error DrawManager.Draw. (is CurrentDocument changed)" + ex.Message);
            }
            finally
            {
                cv.Unlock();
            }
        }

        /// <summary>
        /// Draws a clone of sourceVehicle as a mark and returns the ids of the clone's vehicle
        /// entities. NonVehicleObjects stays empty here.
        /// </summary>
        public MarkResult Mark(ComplexBuilder builder, ComplexVehicle sourceVehicle, ComplexBuilderFactory factory)
        {
            var r = new MarkResult();
            // IsMarkVehicle is true only around cloning and drawing, and is reset before the layer
            // changes.
            factory.IsMarkVehicle = true;

            var mark = factory.CreateClone(sourceVehicle, builder);
            // Steering angles are copied unit by unit using the clone's indices, so sourceVehicle
            // needs at least mark.Count units.
            for (int i = 0; i < mark.Count; i++)
            {
                var vSource = sourceVehicle[i];
                var vMark = mark[i];
                vMark.SteerAngleDeg = vSource.SteerAngleDeg;
            }

            // Draws the drawers registered for the clone; if the clone's lock cannot be taken,
            // nothing is drawn.
            this.Draw(mark, DrawParts.All);

            factory.IsMarkVehicle = false;

            // A separate transaction, run on the calling thread, moves each vehicle entity of the
            // clone to the mark layer.
            using (var tw = this.doc.StartTransaction())
            {
                var markLayer = myPlugin.DI.Get<GlobalSettings>().Layers.Mark;
                foreach (var drawer in GetAllVehicleDrawers(mark))
                {
                    var ids = drawer.GetObjectIds();
                    if (drawer is not null)
                        r.VehicleObjects.AddRange(ids);
                    foreach (var id in ids)
                    {
                        var entity = tw.GetObjectWrite<Drawings.Entity>(id);
                        entity.Layer = markLayer;
                    }
                    // The chassis hatch colour index is set to 256 on each drawer of the clone.
                    drawer.SetChasisHatchColorIndex(this.doc, 256);
                }

                // Non-vehicle drawers come from the source vehicle, not the clone; only those
                // implementing INonVehicleDrawerCloneable copy their entities, inside this
                // transaction.
                foreach (NonVehicleDrawer drawer in GetAllNonVehicleDrawers(sourceVehicle))
                {
                    if (drawer is not INonVehicleDrawerCloneable cloneable)
                        continue;
                    cloneable.CloneEntities(tw);
                }

                tw.Commit();
            }

            return r;
        }
    }
}
