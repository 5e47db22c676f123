/*
 * Recomputes and checks the geometry of a sewage network's main path. Recalculate walks the
 * main-path elements as alternating shaft, pipe, shaft. For each pipe it moves the end points onto
 * its shafts, can enforce slope and deepen shafts, and re-attaches the input and connection pipes
 * to the moved elements. Changes flow downstream because each pipe's end height is written into
 * the next shaft before that shaft starts the next pipe. ValidateMainPath and
 * ValidateConnectionPaths read the resulting values and record errors on the view wrappers'
 * problem lists, clearing earlier entries first. The MinSlope that Recalculate stamps on pipes is
 * the value the slope checks later compare against.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using MyExceptions;
using MyUtilities.Geometry;


using BrameFen.SewageElements;

using SewageUtilities.Helpers;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.Views.KSoptModels;
using BrameFen.Calculations.Connections;
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;

namespace BrameFen.Calculations
{
    public class PathCalculation
    {
        public PathCalculation()
        {

        }
        /// <summary>
        /// Recalculation of whole main path.
        /// </summary>
        /// <param name="network"></param>
        /// <param name="settings"></param>
        /// <param name="startElement">Element recalculation will start from.</param>
        public virtual void Recalculate(
            SewageNetwork network,
            PathCalculationSettings? settings = null, SewageElement? startElement = null)
        {
            // A null settings argument means defaults: downstream calculation on, no SMP update,
            // no slope enforcement, and a minimum slope of 2, which is in percent because it is
            // divided by 100 below.
            if (settings == null) settings = new PathCalculationSettings();
            if (settings.CalculateDownstream == false) settings = new PathCalculationSettings();

            var elements = network.GetMainPathElements().ToList();

            // test from wich element to start recalculating
            bool execute = startElement == null;
            // A start element that is not on the main path blocks nothing: recalculation then runs
            // from the first shaft, as if null had been passed.
            if (startElement != null && !elements.Any(x => x.Id == startElement.Id))
                execute = true;
            // Elements must alternate shaft, pipe, shaft, so stepping by 2 lands on a shaft each
            // time; elements[i+1] is the pipe leaving it and elements[i+2] the shaft it runs into.
            // A list that breaks this order fails one of the casts and ends in the
            // InvalidCastException handler.
            for (int i = 0; i < elements.Count; i += 2)
            {
                try
                {
                    // is current recalculating iteration valid
                    if (!execute)
                    {
                        // Windows before the start element are skipped. The first window whose
                        // upstream shaft, pipe or downstream shaft is the start element switches
                        // execute on, and every later window runs, so only downstream elements are
                        // touched. For S0 P0 S1 P1 S2 with start P1, i=0 is skipped and work
                        // begins at i=2; with start S1 it begins at i=0.
                        if (startElement.Id == elements[i].Id ||
                            startElement.Id == elements[i + 1].Id ||
                            startElement.Id == elements[i + 2].Id)
                        {
                            execute = true;
                        }
                        else
                            continue;
                    }
                    Shaft shaft = (Shaft)elements[i];
                    // Adjusting input pipes start point to shafts
                    foreach (Pipe inputPipe in network.GetInputPipes(shaft))
                    {
                        // Each pipe that GetInputPipes returns for this shaft gets the current
                        // minimum slope. Its end moves to the point given by its stored connection
                        // position on the shaft, and its start moves to its own start shaft.
                        inputPipe.MinSlope = settings.MinimumSlope;
                        // correcting input pipe start point
                        ConnectionPosition position = network.GetConnectionPosition(inputPipe.Id);
                        Point3d outPoint = PipeConnectionCalculation.CalculateInputPoint(position, shaft);
                        inputPipe.ChangeEndPoint(outPoint);
                        // correcting input pipe end point
                        Shaft inPipeStart = network.GetConnectionStartShaft(inputPipe);
                        // The start is first placed at the start shaft's DMP centre at that
                        // shaft's PipeOutHeight. It is then pushed horizontally toward the pipe's
                        // end by half of DiameterCover, and a negative value gives no shift.
                        inputPipe.ChangeStartPoint(inPipeStart.CenterDMP.GetOnZ(inPipeStart.PipeOutHeight));
                        double radius = inPipeStart.DiameterCover / 2;
                        radius = radius > 0 ? radius : 0;
                        // The direction is made a unit vector before its Z is dropped, so on a
                        // sloped pipe the horizontal shift is shorter than the radius: direction
                        // (3,0,4) with radius 0.5 gives unit (0.6,0,0.8), then (0.6,0,0), then a
                        // shift of (0.3,0,0).
                        Vector3d shift = inputPipe.Start.GetVectorTo(inputPipe.End);
                        shift = shift.GetUnitVector();
                        shift = shift.GetWithZ(0);
                        Vector3d shVector = shift.Multiply(radius);
                        inputPipe.ChangeStartPoint(inputPipe.Start.Add(shVector));
                    }
                    // ending shaft was reached
                    if (i + 1 >= elements.Count)
                        return;

                    // When the shaft at i is the last element, the check just above returns after
                    // its input pipes have been refitted; otherwise the outgoing pipe and the next
                    // shaft are read here.
                    Pipe pipe = (Pipe)elements[i + 1];
                    Shaft nextShaft = (Shaft)elements[i + 2];

                    // recalculating points of pipes and shafts
                    Point3d p1 = new();
                    Point3d p2 = new();
                    // A single-segment pipe is fitted between the two shaft centres in 2D,
                    // starting at the upstream shaft's PipeOutHeight and ending at the downstream
                    // shaft's PipeInHeight, which yields p1 and p2.
                    if (pipe.Segments.Count() == 1)
                    {

                        PipeHelper.AdjustPipePointsToShafts(
                            shaft.CenterSMP.GetAs2d(),
                            shaft.Diameter,
                            shaft.PipeOutHeight,
                            nextShaft.PipeInHeight,
                            ref p1,
                            ref p2,
                            nextShaft.CenterSMP.GetAs2d(),
                            nextShaft.Diameter);
                    }
                    else
                    {
                        // For a multi-segment pipe only the two outer segments are refitted. The
                        // first call fits the shaft centre to the end of the first segment and
                        // keeps its start as p1. The second fits the start of the last segment to
                        // the next shaft centre and keeps its end as p2. Inner vertices are not
                        // passed to the helper.
                        Point3d _pl1Start = pipe.Segments.First().End;
                        Point3d _pl1End = pipe.Segments.Last().Start;
                        Point3d _pl2Start = new();
                        Point3d _pl2End = new();
                        // adjust polyline pipe to pipe
                        PipeHelper.AdjustPipePointsToShafts(
                            shaft.CenterSMP.GetAs2d(),
                            shaft.Diameter,
                            shaft.PipeOutHeight,
                            nextShaft.PipeInHeight,
                            ref _pl2Start,
                            ref _pl2End,
                            _pl1Start.GetAs2d(),
                            nextShaft.Diameter);
                        p1 = _pl2Start;
                        // adjust polyline pipe to pipe
                        PipeHelper.AdjustPipePointsToShafts(
                            _pl1End.GetAs2d(),
                            shaft.Diameter,
                            shaft.PipeOutHeight,
                            nextShaft.PipeInHeight,
                            ref _pl2Start,
                            ref _pl2End,
                            nextShaft.CenterSMP.GetAs2d(),
                            nextShaft.Diameter);
                        p2 = _pl2End;
                    }

                    // adjust end point height of pipe to match slope 
                    if (settings.KeepSlope)
                    {
                        // Slope is held in percent, so 2 becomes 0.02; p2's height is recomputed
                        // from p1 so the pipe keeps its current slope over its new length.
                        double slope = pipe.Slope / 100;
                        p2 = PipeHelper.AdjustPipeEndHeight(p1, p2, slope);
                    }

                    // adjust end point height of pipe to match min slope
                    if (settings.ApplyMinimumSlope)
                    {
                        // This runs after KeepSlope, so when the pipe's current slope is under the
                        // minimum, its result replaces the kept slope: with Slope 1.5 and
                        // MinimumSlope 2, p2 is recomputed at 0.02. The comparison uses the slope
                        // from before p1 and p2 are applied.
                        if (pipe.Slope < settings.MinimumSlope)
                        {
                            double oldSlope = pipe.Slope;
                            p2 = PipeHelper.AdjustPipeEndHeight(p1, p2, settings.MinimumSlope / 100);
                        }
                    }
                    // Set on every processed main-path pipe even when ApplyMinimumSlope is off;
                    // checkPipe compares the pipe's slope against this value.
                    pipe.MinSlope = settings.MinimumSlope;
                    // applies changes
                    pipe.ChangeStartPoint(p1);
                    pipe.ChangeEndPoint(p2);
                    // Writing the pipe's end height into the next shaft carries changes
                    // downstream, and the next window starts its pipe from that shaft's
                    // PipeOutHeight.
                    nextShaft.PipeInHeight = pipe.End.Z;

                    // This block only ever lowers SMP to meet a pipe height and only ever raises
                    // DMP to cover a pipe top, so it can grow a shaft's depth but not reduce it.
                    if (settings.UpdateSMP)
                    {
                        // Update shaft SMP to adjust to RAP
                        if (shaft.PipeOutHeight < shaft.CenterSMP.Z)
                            shaft.CenterSMP = shaft.CenterSMP.GetOnZ(shaft.PipeOutHeight);
                        if (nextShaft.PipeInHeight < nextShaft.CenterSMP.Z)
                            nextShaft.CenterSMP = nextShaft.CenterSMP.GetOnZ(nextShaft.PipeInHeight);
                        // Keeps the next shaft's outgoing height no higher than its incoming
                        // height, which also lowers the start of the next pipe: in 101.2 and out
                        // 101.5 give out 101.2.
                        if (nextShaft.PipeOutHeight > nextShaft.PipeInHeight)
                            nextShaft.PipeOutHeight = nextShaft.PipeInHeight;

                        // Update shaft DMP to have enough depth for pipes 
                        double z = p1.Z + pipe.Diameter;
                        // The pipe top (height plus diameter) must fit under DMP: for p1.Z 100.0
                        // and diameter 0.3, a DMP at 100.2 is raised to 100.3.
                        if (z > shaft.CenterDMP.Z)
                            shaft.CenterDMP = shaft.CenterDMP.GetOnZ(z);
                        z = p2.Z + pipe.Diameter;
                        if (z > nextShaft.CenterDMP.Z)
                            nextShaft.CenterDMP = nextShaft.CenterDMP.GetOnZ(z);

                        // TotalDepth is refreshed after both adjustments so it stays equal to DMP
                        // Z minus SMP Z.
                        shaft.TotalDepth = shaft.CenterDMP.Z - shaft.CenterSMP.Z;
                        nextShaft.TotalDepth = nextShaft.CenterDMP.Z - nextShaft.CenterSMP.Z;
                    }

                    #region Connection pipes
                    //recalculating points of connection pipes
                    foreach (Pipe connPipe in network.GetConnectionPipes(pipe))
                    {
                        // The main pipe has just moved, so each pipe that GetConnectionPipes
                        // returns for it is re-attached at its stored 2D distance along that pipe.
                        connPipe.MinSlope = settings.MinimumSlope;
                        //Calculating shift of pipes start point
                        ConnectionPosition position = network.GetConnectionPosition(connPipe.Id);
                        Point3d start = pipe.GetPointAtDistance2d(position.Distance2d);
                        double offset = start.Z + pipe.Radius;

                        double wh = -connPipe.Segments.Last().Start.Z + offset;
                        Vector3d wVector = new(0, 0, wh);
                        // yardiam is half the connection pipe's diameter plus 10%. The stored
                        // distance is clamped into [yardiam, Length2d - yardiam] and written back
                        // to the network. With diameter 0.2 (yardiam 0.11) on a Length2d of 10, a
                        // distance of 9.95 becomes 9.89 and 0.05 becomes 0.11.
                        double yardiam = connPipe.Diameter / 2 * 1.1;
                        if (position.Distance2d + yardiam > pipe.Length2d)
                        {
                            position.Distance2d = pipe.Length2d - yardiam;
                            network.ReplaceConnectionPosition(connPipe.Id, position);
                        }
                        else if (position.Distance2d < yardiam)
                        {
                            position.Distance2d = yardiam;
                            network.ReplaceConnectionPosition(connPipe.Id, position);
                        }
                        // The end point comes from the clamped position; the start is then set
                        // from the connection's start shaft in the same way as for input pipes.
                        Point3d p = PipeConnectionCalculation.CalculateConnectionPoint(position, pipe);
                        double dif = p.Z - connPipe.End.Z;
                        Vector3d sVector = new(0, 0, dif - pipe.Radius);

                        connPipe.ChangeEndPoint(p);
                        // correcting connection pipe start point
                        Shaft inPipeStart = network.GetConnectionStartShaft(connPipe);
                        connPipe.ChangeStartPoint(inPipeStart.CenterDMP.GetOnZ(inPipeStart.PipeOutHeight));
                        double radius = inPipeStart.DiameterCover / 2;
                        radius = radius > 0 ? radius : 0;
                        Vector3d shift = connPipe.Start.GetVectorTo(connPipe.End);
                        shift = shift.GetUnitVector();
                        shift = shift.GetWithZ(0);
                        Vector3d shVector = shift.Multiply(radius);
                        connPipe.ChangeStartPoint(connPipe.Start.Add(shVector));
                    }
                    #endregion
                }
                catch (InvalidCastException ex)
                {
                    // A cast failure means the list did not alternate shaft and pipe, and an index
                    // error comes from reading past the end of the list. Both are logged and
                    // rethrown wrapped in GeneralException with the original as the inner
                    // exception, which ends the recalculation. Changes already applied to earlier
                    // windows remain.
                    MyLog.MyTraceSource.Error("Order of sewage elements is invalid." + ex);
                    throw new GeneralException("", ex);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    MyLog.MyTraceSource.Error("Some problem with recalculation collection of elements" + ex);
                    throw new GeneralException("", ex);
                }
                ;
            }
        }

        /// <summary>
        /// Validation of elements diameters and checks if pipe is
        /// bellow minimum slope.
        /// </summary>
        /// <param name="network"></param>
        /// <param name="wrappers"></param>
        public void ValidateMainPath(
            SewageNetwork network,
            IReadOnlyList<SewageElementWrapper> wrappers)
        {
            // Each wrapper is dispatched by its runtime type; wrappers that are neither
            // ShaftWrapper nor PipeWrapper (or subclasses of them) are skipped.
            int count = wrappers.Count;
            for (int i = 0; i < count; i++)
            {
                SewageElementWrapper wrapper = wrappers[i];

                var shaftWrapper = wrapper as ShaftWrapper;
                var pipeWrapper = wrapper as PipeWrapper;

                if (shaftWrapper != null)
                {
                    checkShaft(network, shaftWrapper);
                }
                else if (pipeWrapper != null)
                {
                    checkPipe(network, pipeWrapper);
                }
            }
        }

        /// <summary>
        /// Clears earlier diameter and slope problems so that only current values count. It then
        /// flags a pipe wider than either end shaft, and a slope below the MinSlope that
        /// Recalculate stamped.
        /// </summary>
        private static void checkPipe(SewageNetwork network, PipeWrapper pipeW)
        {
            Pipe pipe = pipeW.Pipe;
            pipeW.DiameterProblem.ClearProblems();
            pipeW.SlopeProblem.ClearProblems();
            Shaft startShaft = network.GetStartShaft(pipe);
            Shaft endShaft = network.GetEndShaft(pipe);
            // Diameter check
            if (startShaft.Diameter < pipe.Diameter)
                pipeW.DiameterProblem.AddProblem(
                    "Diameter is bigger than Start shaft",
                    ValueProblemType.Error);
            if (endShaft.Diameter < pipe.Diameter)
                pipeW.DiameterProblem.AddProblem(
                    "Diameter is bigger than End shaft",
                    ValueProblemType.Error);
            // Slope check
            if (pipe.Slope < pipe.MinSlope)
                pipeW.SlopeProblem.AddProblem(
                    "Less than minimum slope!",
                    ValueProblemType.Error);
        }

        /// <summary>
        /// Clears earlier depth and pipe-height problems. It flags a negative TotalDepth, and on
        /// each side that has a pipe it flags a pipe height below SMP or a pipe top above DMP.
        /// </summary>
        private static void checkShaft(SewageNetwork network, ShaftWrapper shaftW)
        {
            #region Checks
            Shaft shaft = shaftW.Shaft;
            shaftW.DepthProblem.ClearProblems();
            shaftW.RAP_InProblem.ClearProblems();
            shaftW.RAP_OutProblem.ClearProblems();
            // Check SMP and DMP diffrence
            if (shaft.TotalDepth < 0)
                shaftW.DepthProblem.AddProblem(
                    "SMP is above DMP.",
                    ValueProblemType.Error);

            // Check if elements fits shaft
            Pipe? inputPipe = network.GetInputPipe(shaft);
            if (inputPipe != null)
            {
                if (shaft.CenterSMP.Z > shaft.PipeInHeight)
                    shaftW.RAP_InProblem.AddProblem(
                        "Pipe in under SMP.",
                        ValueProblemType.Error);
                // The pipe-top checks read DMP_Z from the wrapper: PipeInHeight 100.0 with
                // diameter 0.4 against a DMP_Z of 100.3 reaches 100.4 and is an error.
                if (shaft.PipeInHeight + inputPipe.Diameter > shaftW.DMP_Z)
                    shaftW.RAP_InProblem.AddProblem(
                        "Input pipe top is above DMP (check diameter)",
                        ValueProblemType.Error);
            }
            Pipe? outputPipe = network.GetOutputPipe(shaft);
            if (outputPipe != null)
            {
                if (shaft.CenterSMP.Z > shaft.PipeOutHeight)
                    shaftW.RAP_OutProblem.AddProblem(
                        "Pipe out under SMP.",
                        ValueProblemType.Error);
                if (shaft.PipeOutHeight + outputPipe.Diameter > shaftW.DMP_Z)
                    shaftW.RAP_OutProblem.AddProblem(
                        "Output pipe top is above DMP (check diameter)",
                        ValueProblemType.Error);
                if (shaft.PipeOutHeight < shaftW.SMP_Z)
                    shaftW.RAP_OutProblem.AddProblem(
                        "Pipe out is below SMP",
                        ValueProblemType.Error);
            }
            #endregion
        }

        /// <summary>
        /// Validation of connection elements diameters and checks if pipe is
        /// bellow minimum slope.
        /// </summary>
        /// <param name="network"></param>
        /// <param name="mainElement"></param>
        /// <param name="paths"></param>
        public void ValidateConnectionPaths(
            SewageNetwork network,
            SewageElementWrapper mainElement,
             IEnumerable<ConnectionInputPath> paths)
        {
            #region Checks
            // The main element's connection problems are cleared once before the loop, so each
            // failing path adds one summary entry for this run.
            mainElement.ConnectionProblem.ClearProblems();
            int cnt = paths.Count();
            for (int i = 0; i < cnt; i++)
            {
                ConnectionInputPath path = paths.ElementAt(i);
                //Shaft
                ShaftConnectionWrapper shaftW = (ShaftConnectionWrapper)path.Elements.First();
                checkShaft(network, shaftW);

                //Pipe
                PipeConnectionWrapper pipeW = (PipeConnectionWrapper)path.Elements.ElementAt(1);
                bool hasError = false;
                #region Pipe checks
                Pipe pipe = (Pipe)pipeW.Element;
                pipeW.DiameterProblem.ClearProblems();
                pipeW.SlopeProblem.ClearProblems();
                ConnectionStartShaft? startShaft = network.GetConnectionStartShaft(pipe);
                if (startShaft != null && startShaft.Diameter < pipe.Diameter)
                {
                    pipeW.DiameterProblem.AddProblem(
                        "Diameter is bigger than Start shaft",
                        ValueProblemType.Error);
                    hasError = true;
                }
                Shaft? endShaft = network.GetEndShaft(pipe);
                Pipe? endPipe = network.GetEndPipe(pipe);
                // A pipe ending in a shaft is checked for diameter and for fitting between that
                // shaft's SMP and DMP. One with no end shaft but an end pipe is only checked for
                // not being wider than that pipe.
                if (endShaft != null)
                {
                    if (endShaft.Diameter < pipe.Diameter)
                    {
                        pipeW.DiameterProblem.AddProblem(
                            "Diameter is bigger than connection shaft",
                            ValueProblemType.Error);
                        hasError = true;
                    }
                    if (endShaft.CenterDMP.Z < pipe.End.Z + pipe.Diameter)
                    {
                        pipeW.DiameterProblem.AddProblem(
                            "Pipe goes over DMP",
                            ValueProblemType.Error);
                        hasError = true;
                    }
                    if (endShaft.CenterSMP.Z > pipe.End.Z)
                    {
                        pipeW.DiameterProblem.AddProblem(
                            "Pipe is below SMP",
                            ValueProblemType.Error);
                        hasError = true;
                    }
                }
                else if (endPipe != null)
                {
                    if (endPipe.Diameter < pipe.Diameter)
                    {
                        pipeW.DiameterProblem.AddProblem(
                            "Diameter is bigger than main pipe",
                            ValueProblemType.Error);
                        hasError = true;
                    }
                }

                // Slope check
                if (pipe.Slope < pipe.MinSlope)
                {
                    pipeW.SlopeProblem.AddProblem(
                        "Less than minimum slope!",
                        ValueProblemType.Error);
                    hasError = true;
                }

                // One summary entry naming the path is added however many pipe problems it had.
                if (hasError)
                {
                    mainElement.ConnectionProblem.AddProblem(
                        "Error(s) in: " + path.Name,
                        ValueProblemType.Error);
                }
                #endregion
            }
            #endregion
        }

    }

    /// <summary>
    /// Bindable options for Recalculate; each setter stores the value and raises PropertyChanged
    /// with the property name, even when the value is unchanged.
    /// </summary>
    public class PathCalculationSettings : INotifyPropertyChanged
    {
        private bool calculateDownstream = true;

        public bool CalculateDownstream
        {
            get { return calculateDownstream; }
            set
            {
                calculateDownstream = value;
                OnPropertyChanged("CalculateDownstream");
            }
        }
        private bool updateSMP = false;

        public bool UpdateSMP
        {
            get { return updateSMP; }
            set
            {
                updateSMP = value;
                OnPropertyChanged("UpdateSMP");
            }
        }
        private bool applyMinimumSlope = false;

        public bool ApplyMinimumSlope
        {
            get { return applyMinimumSlope; }
            set
            {
                applyMinimumSlope = value;
                OnPropertyChanged("ApplyMinimumSlope");
            }
        }
        /// <summary>
        /// In percent: Recalculate divides it by 100, so the default 2 means a slope of 0.02.
        /// </summary>
        private double minimumSlope = 2;

        public double MinimumSlope
        {
            get { return minimumSlope; }
            set
            {
                minimumSlope = value;
                OnPropertyChanged("MinimumSlope");
            }
        }
        private bool keepSlope = false;

        public bool KeepSlope
        {
            get { return keepSlope; }
            set
            {
                keepSlope = value;
                OnPropertyChanged("KeepSlope");
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Plain holder for a property name, its old and new values, an error text and an error flag;
    /// it has no behaviour of its own.
    /// </summary>
    public class ReportItem
    {
        public object NewValue { get; set; }
        public object OldValue { get; set; }
        public string PropertyName { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsError { get; set; }
    }
}
