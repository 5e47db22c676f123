/*
 * Builds sewage networks from a loaded main path of alternating shafts and pipes, then edits them:
 * attaching connection pipes, inserting, moving, splitting and deleting shafts, and editing pipe
 * profile points. Creating a network registers it with the drawing data manager first, fills the
 * main path, attaches connections, recalculates through the path calculator and saves. A failed
 * recalculation is logged and the network is still saved. Most edit methods change the network and
 * its elements in place and save nothing; DeleteConnection, DeleteShaft and CreateConnections
 * save.
 */
using KSopt.Exceptions;
using Microsoft.Win32;
using MyLog;
using MyUtilities;
using MyUtilities.Geometry;
using BrameFen.CADModels;
using BrameFen.CADModels.MainPathCreator;
using BrameFen.Calculations;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using BrameFen.Views.ConnectionPositionsViews;
using C123YardXRXLib;
using SharedUtilities;
using SharedUtilities.GlobalDependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Exception = System.Exception;
using GlobalDI = SharedUtilities.GlobalDependencyInjection.GlobalDI;

namespace BrameFen.Controllers
{
    /// <summary>
    /// Holds the drawing data manager and path calculator passed to the constructor; neither is
    /// null-checked, so a null one fails on first use.
    /// </summary>
    public class NetworkController
    {
        #region Fields
        /// <summary>
        /// Used to register, save and redraw networks.
        /// </summary>
        private IDwgDataManager dwgData;
        #endregion

        #region Properties
        public PathCalculation PathCalculator { get; }
        #endregion

        #region Constructors

        public NetworkController(IDwgDataManager mgr, PathCalculation calculation)
        {
            dwgData = mgr;
            PathCalculator = calculation;
        }
        #endregion

        #region Methods

        /// <exception cref="PathException">Wrong main path structure</exception>
        public SewageNetwork CreateNewNetwork(ICreateMainPath pathManager)
        {
            IEnumerable<SewageElement> mainPath;
            IEnumerable<ConnectionPipeData> connPipes;
            try
            {
                // A null MainElements returns null before any network is created. Path exceptions
                // show a message box and also return null; any other exception propagates.
                pathManager.LoadMainPathElements();
                if ((mainPath = pathManager.MainElements) is null) return null;
            }
            catch (Exception e) when (e is PathException or PathPointsCountException)
            {
                string messageBoxText = """
                        Path is invalid (there are no points, or number of points does not match selected type
                        """;
                MessageBox.Show(messageBoxText, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            #region Create network

            SewageNetwork sn = new();
            // The name is built after this call, so it reads sn.Id from the registered network.
            dwgData.AddAndSaveNewNetwork(sn);
            sn.Name = $"Network {sn.Id}";

            int currentIndex = -1;
            var mainPathElements = mainPath.ToArray();
            // Element 0 must be a Shaft, and each later pass consumes a pipe and a shaft by
            // advancing i inside the body, so the path length must be odd. Example: Shaft, Pipe,
            // Shaft, Pipe, Shaft gives "Shaft 1"; i=1 takes elements 1 and 2 as "Pipe 1", "Shaft
            // 2"; i=3 takes 3 and 4 as "Pipe 2", "Shaft 3". A wrong element type throws
            // InvalidCastException.
            for (int i = 0; i < mainPathElements.Length; i++)
            {
                if (i == 0)
                {
                    Shaft ksoptShaft = (Shaft)mainPathElements[i];

                    sn.TrySetStartShaft(ksoptShaft, true);

                    currentIndex = 1;
                    ksoptShaft.Name = $"Shaft {currentIndex}";
                }
                else
                {
                    // A trailing pipe with no shaft after it throws here, after the network was
                    // already registered at the start of the method.
                    if (i + 1 >= mainPathElements.Length) throw new PathException("Path format must be: Shaft-[Pipe-[Shaft-Pipe]...]-Shaft");

                    Pipe regularPipe = (Pipe)mainPathElements[i++];
                    Shaft shaft = (Shaft)mainPathElements[i];

                    sn.InsertAfterEndShaft(regularPipe, shaft);

                    regularPipe.Name = $"Pipe {currentIndex}";
                    shaft.Name = $"Shaft {++currentIndex}";
                }
            }

            #endregion

            // Runs after the main path is built, because connections attach to main pipes and
            // shafts already in sn.
            createConnections(pathManager, sn);

            try
            {
                // Exceptions are logged and swallowed, so the network is saved below even when
                // recalculation fails.
                PathCalculator.Recalculate(sn);
                MyTraceSource.Information($"Created network: \"{sn.Name}\" with id {sn.Id} and {mainPath.Count()} elements");
            }
            catch (Exception e)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Problems with recalculation of new SewageNetwork({sn.Id})");
                MyTraceSource.Error(sb.ToString());
            }

            dwgData.SaveNetwork(sn);

            return sn;
        }

        /// <summary>
        /// Adds connections to an existing network, then recalculates and saves with the same error
        /// handling as network creation.
        /// </summary>
        public void CreateConnections(ICreateMainPath pathManager, SewageNetwork sn)
        {
            createConnections(pathManager, sn);
            try
            {
                PathCalculator.Recalculate(sn);
            }
            catch (Exception e)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Problems with recalculation of new SewageNetwork({sn.Id})");
                MyTraceSource.Error(sb.ToString());
            }

            dwgData.SaveNetwork(sn);
        }

        /// <summary>
        /// For each connection entry, attaches its pipe to a main pipe or a main shaft, counts
        /// existing connections to pick a number, then names the connection pipe and its start
        /// shaft with the first number whose pipe name is unused.
        /// </summary>
        private void createConnections(ICreateMainPath pathManager, SewageNetwork sn)
        {
            int connectionNumber;

            #region Create connections

            foreach (var connData in pathManager.GetConnectionPipes())
            {
                try
                {
                    // A null entry ends the whole loop with return, so entries after it are
                    // skipped.
                    if (connData is null) return;
                }
                catch (Exception e) when (e is PathException or PathPointsCountException)
                {
                }

                #region Create Connection pipe and shaft

                var mainSewageElement = connData.MainElement;
                // With an empty word the shaft name contains two spaces between prefix and number,
                // e.g. "P  3" instead of "P F 3".
                string shaftWord = connData.StartShaft is ConnectionStartShaft ? "F" : "";
                var mainPipe = mainSewageElement as Pipe;
                var mainShaft = mainSewageElement as Shaft;

                // A main element that is neither a Pipe nor a Shaft throws NotSupportedException.
                if (mainPipe is not null)
                {
                    Shaft startShaft = sn.GetStartShaft(mainPipe);

                    // Counted before the new pipe is added: inputs of the pipe's start shaft plus
                    // connections already on the pipe. Example: 2 inputs and 1 connection give
                    // number 3.
                    connectionNumber = sn.GetInputPipes(startShaft).Count();
                    connectionNumber += sn.GetConnectionPipes(mainPipe).Count();

                    // Raises the connection pipe by half the main pipe's diameter before it is
                    // attached.
                    connData.ConnectionPipe.Translate(new(0, 0, mainPipe.Diameter / 2));

                    sn.AddConnectionPipe(connData.ConnectionPipe, mainPipe, connData.Position, connData.StartShaft);

                    // Provisional name; the loop below may replace it with a higher number.
                    connData.ConnectionPipe.Name = $"{KsoptDefaults.Current.PipeConnectionPrefix} {connectionNumber}";

                    // Runs after AddConnectionPipe because the angle update looks the pipe up by
                    // its id in sn.
                    GlobalDI.Get<ConnectionPositionController>().UpdateAngleConnectionPipe(sn, connData.ConnectionPipe.Id);
                }
                else if (mainShaft is not null)
                {
                    // Shaft inputs plus connections on the shaft's output pipe; a shaft without an
                    // output pipe counts only its inputs.
                    connectionNumber = sn.GetInputPipes(mainShaft).Count();
                    Pipe mainShaftOut = sn.GetOutputPipe(mainShaft);
                    if (mainShaftOut is not null) connectionNumber += sn.GetConnectionPipes(mainShaftOut).Count();

                    sn.AddInputPipe(connData.ConnectionPipe, mainShaft, connData.Position, connData.StartShaft);

                    connData.ConnectionPipe.Name = $"{KsoptDefaults.Current.PipeConnectionPrefix} {connectionNumber}";

                    GlobalDI.Get<ConnectionPositionController>().UpdateAngleInputPipe(sn, connData.ConnectionPipe.Id);
                }
                else throw new NotSupportedException();

                // Increments from the counted number until the pipe name is unused in sn; the
                // start shaft then gets the same number as its pipe.
                while (true)
                {
                    string connectionPipeName = $"{KsoptDefaults.Current.PipeConnectionPrefix} {connectionNumber}";
                    if (sn.NameExists(connectionPipeName))
                    {
                        connectionNumber++;
                        continue;
                    }

                    connData.ConnectionPipe.Name = connectionPipeName;
                    connData.StartShaft.Name = $"{KsoptDefaults.Current.ShaftNamePrefix} {shaftWord} {connectionNumber}";
                    break;
                }

                #endregion
            }

            #endregion
        }

        /// <summary>
        /// Resolves the id first and throws SewageNetworkException when the network has no such
        /// pipe.
        /// </summary>
        public void AddConnectionPipe(Pipe connectionPipe, int mainPipeId, SewageNetwork network)
        {
            Pipe mainPipe = network.GetPipe(mainPipeId);
            if (mainPipe is not null) AddConnectionPipe(connectionPipe, mainPipe, network);
            else throw new SewageNetworkException($"Main pipe with id {mainPipeId} doesn't exist in network {network.Id} !");
        }
        /// <summary>
        /// Attaches with a default ConnectionPosition and no start shaft; nothing is recalculated
        /// or saved.
        /// </summary>
        public void AddConnectionPipe(Pipe connectionPipe, Pipe mainPipe, SewageNetwork network)
        {
            ConnectionPosition cp = new();
            Shaft startShaft = null;

            network.AddConnectionPipe(connectionPipe, mainPipe, cp, startShaft);
        }

        /// <summary>
        /// Resolves the shaft id first and throws SewageNetworkException when it is missing.
        /// </summary>
        public void AddInputPipe(Pipe inputPipe, int shaftId, SewageNetwork network)
        {
            Shaft shaft = network.GetShaft(shaftId);
            if (shaft is not null) AddInputPipe(inputPipe, shaft, network);
            else throw new SewageNetworkException($"Main shaft with id {shaftId} doesn't exist in network {network.Id} !");
        }
        /// <summary>
        /// Same as the pipe overload but attaches the pipe as an input of the shaft.
        /// </summary>
        public void AddInputPipe(Pipe inputPipe, Shaft shaft, SewageNetwork network)
        {
            ConnectionPosition cp = new();
            Shaft startShaft = null;

            network.AddInputPipe(inputPipe, shaft, cp, startShaft);
        }

        /// <summary>
        /// Removes the connection, then redraws and saves the network.
        /// </summary>
        public void DeleteConnection(Pipe conn, SewageNetwork network)
        {
            network.DeleteConnectionPipe(conn);
            dwgData.RedrawAll(network);
            dwgData.SaveNetwork(network);
        }

        #region Add shaft

        /// <summary>
        /// Builds a one-segment pipe; PipeHelper moves the zero start and end points, passed by
        /// ref, to positions derived from both shafts' 2D centres, diameters, the start shaft's
        /// outlet height and the end shaft's inlet height.
        /// </summary>
        private Pipe CreateDefaultPipe(SewageNetwork network, Shaft startShaft, Shaft endShaft)
        {
            Pipe createdPipe = new Pipe();

            #region Adjust pipe points

            Point3d start = new();
            Point3d end = new();
            SewageUtilities.Helpers.PipeHelper.AdjustPipePointsToShafts(
                startShaft.CenterSMP.GetAs2d(), startShaft.Diameter, startShaft.PipeOutHeight,
                endShaft.PipeInHeight, ref start, ref end, endShaft.CenterSMP.GetAs2d(), endShaft.Diameter);

            #endregion

            createdPipe.AddPipeSegment(new PipeSegment() { Start = start, End = end });

            return createdPipe;
        }

        /// <summary>
        /// Without a given pipe, a default one runs from the new shaft to the current start shaft.
        /// </summary>
        public void InsertAtBeggining(SewageNetwork network, Shaft newShaft, Pipe newPipe = null)
        {
            if (newPipe is null)
            {
                var endShaft = network.StartShaft;

                newPipe = CreateDefaultPipe(network, newShaft, endShaft);
            }

            network.InsertBeforeStartShaft(newShaft, newPipe);
        }

        public void AppendToEnd(SewageNetwork network, Shaft newShaft, Pipe newPipe = null)
        {
            if (newPipe is null)
            {
                // Throws if the main path is empty or its last element is not a Shaft.
                var startShaft = (Shaft)network.GetMainPathElements().Last();

                newPipe = CreateDefaultPipe(network, startShaft, newShaft);
            }

            network.InsertAfterEndShaft(newPipe, newShaft);
        }
        #endregion

        #region Move shaft

        /// <summary>
        /// Shifts the shaft and, by the same offset, the end of the input pipe's last segment and
        /// the start of the output pipe's first segment, so the main path stays joined; connection
        /// pipes are not moved here.
        /// </summary>
        public void MoveMainShaft(SewageNetwork network, Shaft shaft, Vector3d newPositionOffset)
        {
            shaft.MoveShaft(shaft.CenterSMP.Add(newPositionOffset));

            var inputPipe = network.GetInputPipe(shaft);
            var outputPipe = network.GetOutputPipe(shaft);

            if (inputPipe is not null)
            {
                var oldEndPoint = inputPipe.Segments.Last().End;
                inputPipe.ChangeEndPoint(oldEndPoint.Add(newPositionOffset));
            }
            if (outputPipe is not null)
            {
                var oldStartPoint = outputPipe.Segments.First().Start;
                outputPipe.ChangeStartPoint(oldStartPoint.Add(newPositionOffset));
            }
        }
        #endregion

        #region Move LHP point

        /// <summary>
        /// These profile point methods only delegate to the pipe; nothing is recalculated or saved.
        /// </summary>
        public void DeletePipeLHP(SewageNetwork network, Pipe pipe, Point3d lhpPoint)
        {
            pipe.DeleteLHPPoint(lhpPoint);
        }
        public void MovePipeLHP(SewageNetwork network, Pipe pipe, Point3d oldLhp, Point3d newLhp)
        {
            pipe.MoveLHPPoint(oldLhp, newLhp);
        }
        public void AddLHP(SewageNetwork network, Pipe pipe, double distance2d)
        {
            pipe.InsertLHPPoint(distance2d);
        }

        #endregion

        /// <summary>
        /// Moves the connection's start shaft and the connection pipe's start point by the same
        /// offset so they stay joined.
        /// </summary>
        public void MoveConnectionShaft(SewageNetwork network, Shaft shaft, Pipe connectionPipe, Vector3d newPositionOffset)
        {
            shaft.MoveShaft(shaft.CenterSMP.Add(newPositionOffset));

            var oldStartPoint = connectionPipe.Start;
            connectionPipe.ChangeStartPoint(oldStartPoint.Add(newPositionOffset));
        }

        #region Split pipe

        public void SplitPipe(SewageNetwork network, Pipe pipe, double splitLength2d, Shaft splitShaft = null)
        {
            // The dummy element only fixes the anonymous element type of the list; it is cleared
            // at once. Connections and their positions are captured before the split changes the
            // pipe.
            var connections = new[] { new { Pipe = new Pipe(), Position = new ConnectionPosition() } }.ToList();
            connections.Clear();
            foreach (var v in network.GetConnectionPipes(pipe))
                connections.Add(new { Pipe = v, Position = network.GetConnectionPosition(v.Id) });

            // The copy keeps the pipe's other properties; its segments are cleared so the split
            // can fill it with the part after the split distance.
            var newPipe = new Pipe(pipe);
            newPipe.Name += " - 1";
            newPipe.ClearPipeSegments();

            if (!GlobalDI.Get<IPipeCalculatorHelper>().SplitAtDistance2d(splitLength2d, pipe, newPipe))
                throw new SewageNetworkElementException("Unable to split the pipe. Check splitDistance,");

            // Captured before the short-segment trimming below, so the new shaft's 2D centre is
            // the pipe's end as left by the split.
            var pipeEnd = pipe.End.GetAs2d();
            var startShaft = network.GetStartShaft(pipe);
            // Without a split shaft, a copy of the start shaft supplies the diameter used for the
            // trimming thresholds.
            var splitShaftDiameter = (splitShaft ?? new(startShaft)).Diameter;

            // Segments shorter than half the shaft diameter plus a margin would lie inside the
            // shaft. Example: diameter 1.0 removes a last segment under 0.6 and a first new-pipe
            // segment under 0.7.
            if (pipe.Segments.Last().Length2d < (splitShaftDiameter / 2) + 0.1)
                pipe.RemovePipeSegment(pipe.Segments.Last());

            if (newPipe.Segments.First().Length2d < (splitShaftDiameter / 2) + 0.2)
                newPipe.RemovePipeSegment(newPipe.Segments.First());


            Shaft newShaft;
            if (splitShaft is not null) newShaft = splitShaft;
            else
            {
                newShaft = new Shaft(startShaft);
                newShaft.Name += " - 1";

                // Keeps the start shaft's height between its two centres. Example: SMP Z 10 and
                // DMP Z 12 give 2, so DMP ends 2 above the new SMP.
                var offsetUpperFromLower = newShaft.CenterDMP.Z - newShaft.CenterSMP.Z;
                newShaft.CenterSMP = pipeEnd.GetWithHeight(pipe.End.Z);
                newShaft.CenterDMP = newShaft.CenterSMP.Add(new Vector3d(0, 0, offsetUpperFromLower));
            }

            // Both halves now meet at the new shaft's centre.
            pipe.ChangeEndPoint(newShaft.CenterSMP);
            newPipe.ChangeStartPoint(newShaft.CenterSMP);


            network.Insert(pipe, new[] { new Tuple<Shaft, Pipe>(newShaft, newPipe) });

            // Connections past the split plus half the shaft diameter move to the new pipe, with
            // their distance reduced by the remaining pipe length less half the diameter and by
            // the full diameter. Example: Length2d 10, diameter 1 and a connection at 14 give 14 -
            // 9.5 - 1 = 3.5.
            var removeDistance = pipe.Length2d - (newShaft.Diameter / 2d);
            var addDistance = newShaft.Diameter;

            foreach (var c in connections)
            {
                var cp = c.Position;
                var distance2d = cp.Distance2d;

                if (distance2d > splitLength2d + (newShaft.Diameter / 2))
                {
                    var newCp = c.Position;
                    newCp.Distance2d = distance2d - removeDistance - addDistance;
                    network.ReplaceConnectionPosition(c.Pipe.Id, newCp);
                    network.SwitchConnectionPipeMainElement(c.Pipe.Id, newPipe.Id);
                }
                else if (distance2d > splitLength2d - (newShaft.Diameter / 2))
                {
                    var newCp = c.Position;
                    newCp.Distance2d = newShaft.PipeInHeight;
                    network.ReplaceConnectionPosition(c.Pipe.Id, newCp);
                    network.SwitchConnectionPipeMainElement(c.Pipe.Id, newShaft.Id);
                }
            }
        }

        #endregion

        #region Delete shaft

        /// <summary>
        /// Only when the shaft has both an input and an output pipe are the pipes merged and
        /// connections moved; otherwise the shaft is deleted directly.
        /// </summary>
        public void DeleteShaft(SewageNetwork network, Shaft shaftToDelete)
        {
            Pipe inputPipe = network.GetInputPipe(shaftToDelete);
            Pipe outputPipe = network.GetOutputPipe(shaftToDelete);

            var newSegment = new PipeSegment();

            if (inputPipe is not null && outputPipe is not null)
            {
                // Bridging segment from the input pipe's end to the output pipe's start, so the
                // merged pipe passes through the deleted shaft's position.
                newSegment.Start = inputPipe.End;
                newSegment.End = outputPipe.Start;

                inputPipe.AddPipeSegment(newSegment);

                // Length up to the output pipe's start, used to shift connections. Example: 20
                // places the shaft's input connections at 20 - 0.5 for diameter 1, and moves an
                // output connection at 5 to 25.
                var oldOutputLength2d = inputPipe.Length2d;

                // copy through for every new LHP(profile) point
                var outputSegments = outputPipe.Segments.ToArray();
                inputPipe.AddPipeSegment(outputSegments);


                List<Pipe> inputConnections = network.GetInputPipes(shaftToDelete).ToList();
                var outputConnections = network.GetConnectionPipes(outputPipe).ToList();


                foreach (var conn in inputConnections)
                {
                    network.SwitchConnectionPipeMainElement(conn.Id, inputPipe.Id);

                    var oldCp = network.GetConnectionPosition(conn.Id);
                    oldCp.Distance2d = oldOutputLength2d - (shaftToDelete.Diameter / 2);

                    network.ReplaceConnectionPosition(conn.Id, oldCp);
                }
                foreach (var conn in outputConnections)
                {
                    network.SwitchConnectionPipeMainElement(conn.Id, inputPipe.Id);

                    var oldCp = network.GetConnectionPosition(conn.Id);
                    oldCp.Distance2d += oldOutputLength2d;

                    network.ReplaceConnectionPosition(conn.Id, oldCp);
                }

                // Verifies nothing still hangs on the shaft or output pipe before deleting;
                // otherwise throws and deletes nothing.
                if (network.GetInputPipes(shaftToDelete).Any())
                    throw new SewageNetworkException("Shaft input pipes are not deleted!");
                if (outputPipe is not null && network.GetConnectionPipes(outputPipe).Any())
                    throw new SewageNetworkException("Output pipe connections are not deleted!");
            }

            // Runs for end shafts too, where one of the pipes is missing, then saves the network.
            network.DeleteWithReconnect(shaftToDelete);
            dwgData.SaveNetwork(network);
        }
        #endregion

        #endregion
    }


}
