/*
 * Listens to property changes on the model's Pipe, Shaft1 and Shaft2 while a next point is valid.
 * For each change it decides whether the point must be picked again (ReselectNeeded) or the
 * current placement only recomputed (RecalculateNeeded). The constructor subscribes to all three
 * models. lastReselect carries the reselect decision to the recalculate check that follows it in
 * the same handler, so both events are not raised together there.
 */
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using System;

namespace CadPlugin.KHNeu.Views.KHNeuModels
{
    internal class NextPointValidCheckDownstream : INextPointValidCheck
    {
        private KHNeuModel model;

        public event Action ReselectNeeded;
        public event Action RecalculateNeeded;

        /// <summary>
        /// Written by every raiseReselectIf call and read straight afterwards.
        /// </summary>
        private bool lastReselect = false;

        public NextPointValidCheckDownstream (KHNeuModel model)
        {
            this.model = model;

            model.Pipe.PropertyChanged += Pipe_PropertyChanged;
            model.Shaft1.PropertyChanged += Shaft1_PropertyChanged;
            model.Shaft2.PropertyChanged += Shaft2_PropertyChanged;
        }

        /// <summary>
        /// IsDrawn is ignored and InnerSlope always recalculates. Diameter and heights reselect
        /// when segments are used or the minimum slope is active with the slope below it. Because
        /// &amp;&amp; binds tighter than ||, the test is (UseMinSlope &amp;&amp; CurrentSlope &lt;
        /// MinSlope) || UseSegments. Otherwise they recalculate, unless segments are used.
        /// </summary>
        private void Shaft2_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!model.NextPointValid) return;

            var s = model.Shaft1;
            var pipe = model.Pipe;

            switch (e.PropertyName)
            {
                case nameof(ShaftModel.IsDrawn):
                    break;
                case nameof(ShaftModel.Diameter):
                    this.raiseReselectIf(pipe.UseMinSlope && pipe.CurrentSlope < pipe.MinSlope || pipe.UseSegments);
                    // Fires only if the reselect above did not; e.g. min slope on and slope below
                    // minimum gives reselect only, while min slope off and segments off gives
                    // recalculate only.
                    this.raiseRecalculateIf(!lastReselect && !pipe.UseSegments);
                    break;
                case nameof(ShaftModel.HeightDMP):
                    this.raiseReselectIf(pipe.UseMinSlope && pipe.CurrentSlope < pipe.MinSlope || pipe.UseSegments);
                    this.raiseRecalculateIf(!lastReselect && !pipe.UseSegments);
                    break;
                case nameof(ShaftModel.HeightSMP):
                    this.raiseReselectIf(pipe.UseMinSlope && pipe.CurrentSlope < pipe.MinSlope || pipe.UseSegments);
                    this.raiseRecalculateIf(!lastReselect && !pipe.UseSegments);
                    break;
                case nameof(ShaftModel.InnerSlope):
                    raiseRecalculateIf();
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Changes to the first shaft never raise a recalculation. Heights and InnerSlope also
        /// reselect whenever Shaft2.UseMinDelta is set.
        /// </summary>
        private void Shaft1_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!model.NextPointValid) return;

            var s1 = model.Shaft1;
            var s2 = model.Shaft2;
            var pipe = model.Pipe;

            switch (e.PropertyName)
            {
                case nameof(ShaftModel.IsDrawn):
                    break;
                case nameof(ShaftModel.Diameter):
                    this.raiseReselectIf(pipe.UseMinSlope && pipe.CurrentSlope < pipe.MinSlope || pipe.UseSegments);
                    break;
                case nameof(ShaftModel.HeightDMP):
                    this.raiseReselectIf((pipe.UseMinSlope && pipe.CurrentSlope < pipe.MinSlope || pipe.UseSegments) || s2.UseMinDelta);
                    break;
                case nameof(ShaftModel.HeightSMP):
                    this.raiseReselectIf((pipe.UseMinSlope && pipe.CurrentSlope < pipe.MinSlope || pipe.UseSegments) || s2.UseMinDelta);
                    break;
                case nameof(ShaftModel.InnerSlope):
                    this.raiseReselectIf((pipe.UseMinSlope && pipe.CurrentSlope < pipe.MinSlope || pipe.UseSegments) || s2.UseMinDelta);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Angle-step changes reselect only when the angle step is on; segment length changes
        /// reselect only when segments are on.
        /// </summary>
        private void Pipe_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!model.NextPointValid) return;
            var pipe = model.Pipe;

            switch (e.PropertyName)
            {
                case nameof(PipeModel.MinSlope):
                    this.raiseReselectIf(pipe.UseSegments);
                    // Without segments, a new minimum slope recalculates only if the minimum slope
                    // is in use.
                    raiseRecalculateIf(!lastReselect && pipe.UseMinSlope);
                    break;
                case nameof(PipeModel.UseSegments):
                    // With result false this fires when segments are switched off; switching them
                    // on raises nothing.
                    this.raiseReselectIf(pipe.UseSegments, false);
                    break;
                case nameof(PipeModel.UseMinSlope):
                    // Toggling the minimum slope reselects when segments are off; when segments
                    // are on it recalculates instead.
                    this.raiseReselectIf(!pipe.UseSegments);
                    raiseRecalculateIf(!lastReselect);
                    break;
                case nameof(PipeModel.UseAngleStep):
                    this.raiseReselectIf(pipe.UseAngleStep);
                    break;
                case nameof(PipeModel.AngleStep):
                    this.raiseReselectIf(pipe.UseAngleStep);
                    break;
                case nameof(PipeModel.StartEndSegmentLength):
                    this.raiseReselectIf(pipe.UseSegments);
                    break;
                case nameof(PipeModel.SegmentLength):
                    this.raiseReselectIf(pipe.UseSegments);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Raises ReselectNeeded when expression equals result, and records in lastReselect whether
        /// it fired.
        /// </summary>
        void raiseReselectIf(bool expression, bool result = true)
        {
            if (expression == result)
            {
                this.ReselectNeeded?.Invoke();
                this.lastReselect = true;
            }
            else
                this.lastReselect = false;
        }

        /// <summary>
        /// Both arguments default to true, so a call without arguments always raises
        /// RecalculateNeeded.
        /// </summary>
        void raiseRecalculateIf(bool expression = true, bool result = true)
        {
            if (expression == result)
                this.RecalculateNeeded?.Invoke();
        }
    }
}
