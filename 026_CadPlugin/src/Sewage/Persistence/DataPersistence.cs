/*
 * Copies pipe, shaft, minimum-value and label settings between the plugin's planning objects and
 * the stored Properties.SewageCreate.Default settings. Shaft heights are stored as deltas rather
 * than absolute values. On load they are rebuilt from the shaft's current TerrainHeight, and for
 * end shafts from PipeOutHeight, so those must be set before loading. The save methods write only
 * the sections the caller selects and then call Save. Labels are stored as LabelPersistence lists
 * in display order and rebuilt by name through TextFactory, which keeps their order across
 * sessions.
 */
namespace CadPlugin.Sewage.Persistence
{
    using CadPlugin.Sewage.Create.Settings;
    using CadPlugin.Sewage.Plannings;
    using CadPlugin.Sewage.Plannings.Texts;
    using System;
    using System.Collections.Generic;

    internal class DataPersistence
    {
        /// <summary>
        /// Copies the stored pipe values into the given pipe unchanged; no height arithmetic is
        /// needed for pipes.
        /// </summary>
        public static void LoadLastPipe(PipeData pipe)
        {
            Properties.SewageCreate settings = Properties.SewageCreate.Default;
            pipe.Diameter = settings.PipeDiameter;
            pipe.SegmentLength = settings.PipeSegment;
            pipe.StartEndSegmentLength = settings.PipeSESegment;
            pipe.SegmentsUsed = settings.PipeSegmentsUsed;
            pipe.AngleSteppingUsed = settings.ShowAnglePipe;
            pipe.AngleStepDeg = settings.PipeAngle;
        }

        /// <summary>
        /// Heights are relative. With TerrainHeight 100 and cover, pipe-out and bottom deltas of
        /// 0.1, 2 and 0.5, the cover lands at 100.1, the pipe-out at 98 and the bottom at 97.5.
        /// </summary>
        public static void LoadLastStartShaft(ShaftData shaft)
        {
            Properties.SewageCreate settings = Properties.SewageCreate.Default;
            shaft.Diameter = settings.ShaftStartDiameter;
            shaft.InnerSlope = settings.ShaftStartInnerSlope;
            shaft.CoverHeight = shaft.TerrainHeight + settings.ShaftStartCoverDelta;
            shaft.PipeOutHeight = shaft.TerrainHeight - settings.ShaftStartPipeOutDelta;
            // Must follow the PipeOutHeight assignment, because the bottom is measured down from
            // the pipe-out height just computed.
            shaft.BottomHeight = shaft.PipeOutHeight - settings.ShaftStartBottomDelta;
            shaft.MinPipeOutDelta = settings.ShaftStartMinDelta;
        }

        /// <summary>
        /// Unlike the start shaft, PipeOutHeight is not restored here. The bottom is derived from
        /// whatever PipeOutHeight the shaft already holds: pipe-out 98 with bottom delta 0.5 gives
        /// 97.5.
        /// </summary>
        public static void LoadLastEndShaft(ShaftData shaft)
        {
            Properties.SewageCreate settings = Properties.SewageCreate.Default;
            shaft.Diameter = settings.ShaftEndDiameter;
            shaft.InnerSlope = settings.ShaftEndInnerSlope;
            shaft.CoverHeight = shaft.TerrainHeight + settings.ShaftEndCoverDelta;
            shaft.BottomHeight = shaft.PipeOutHeight - settings.ShaftEndBottomDelta;
            shaft.MinPipeOutDelta = settings.ShaftEndMinDelta;
            shaft.MinPipeOutDeltaUsed = settings.ShaftEndMinDeltaUsed;
        }

        /// <summary>
        /// Shafts that are null are skipped. LoadLastMinValues runs last, so its minimum-delta
        /// flags are applied after the per-shaft loads.
        /// </summary>
        public static void LoadLastData(PipeShaftData data)
        {
            LoadLastPipe(data.PipeData);
            if (data.StartShaftData != null) LoadLastStartShaft(data.StartShaftData);
            if (data.EndShaftData != null) LoadLastEndShaft(data.EndShaftData);
            LoadLastMinValues(data);
        }

        public static void LoadLastMinValues(PipeShaftData data)
        {
            Properties.SewageCreate settings = Properties.SewageCreate.Default;
            double minPipeSlope = settings.PipeMinSlope;
            // Zero marks the minimum slope as switched off, which matches SaveData storing 0 when
            // it is not applied. A real minimum of 0 therefore always reloads as inactive.
            if (minPipeSlope != 0)
            {
                data.ApplyMinPipeSlope = true;
                data.MinPipeSlope = minPipeSlope;
            }
            else data.ApplyMinPipeSlope = false;
            // The variable is reused to hold the end-shaft minimum pipe-out delta, and it follows
            // the same zero-means-off rule.
            minPipeSlope = settings.ShaftEndMinDelta;
            if (data.EndShaft != null)
            {
                if(minPipeSlope != 0)
                {
                    data.EndShaft.MinPipeOutDeltaUsed = true;
                    data.EndShaft.MinPipeOutDelta = minPipeSlope;
                }
                else data.EndShaft.MinPipeOutDeltaUsed = false;
            }
        }

        /// <summary>
        /// The three flags pick which sections are written. PipeMinSlope is written every time,
        /// whatever the flags. func returns its argument unchanged, so every value is stored as
        /// read.
        /// </summary>
        public static void SaveData(PipeShaftData data, bool startShaft, bool pipe, bool endShaft)
        {
            Properties.SewageCreate settings = Properties.SewageCreate.Default;
            Func<double, double> func = (x) => { return x; };
            settings.PipeMinSlope = data.ApplyMinPipeSlope ? func(data.MinPipeSlope) : 0;
            if (pipe)
            {
                settings.PipeDiameter = func(data.Pipe.Diameter);
                settings.PipeSegment = func(data.Pipe.SegmentLength);
                settings.PipeSESegment = func(data.Pipe.StartEndSegmentLength);
                settings.PipeAngle = func(data.Pipe.AngleStepDeg);
                settings.PipeSegmentsUsed = data.Pipe.SegmentsUsed;
                settings.ShowAnglePipe = data.Pipe.AngleSteppingUsed;
            }
            if (startShaft && data.StartShaftData != null)
            {
                settings.ShaftStartDiameter = func(data.StartShaft.Diameter);
                settings.ShaftStartInnerSlope = func(data.StartShaft.InnerSlope);
                // Each delta is the inverse of the arithmetic in LoadLastStartShaft, so a save
                // followed by a load restores the same heights. For example, cover 100.1 over
                // terrain 100 stores 0.1.
                settings.ShaftStartCoverDelta = func(data.StartShaft.CoverHeight - data.StartShaft.TerrainHeight);
                settings.ShaftStartPipeOutDelta = func(data.StartShaft.TerrainHeight - data.StartShaft.PipeOutHeight);
                settings.ShaftStartBottomDelta = func(data.StartShaft.PipeOutHeight - data.StartShaft.BottomHeight);
                // Stored as is, without the apply-flag check that the end shaft uses.
                settings.ShaftStartMinDelta = data.StartShaft.MinPipeOutDelta;
            }
            if (endShaft && data.EndShaftData != null)
            {
                settings.ShaftEndDiameter = func(data.EndShaft.Diameter);
                settings.ShaftEndInnerSlope = func(data.EndShaft.InnerSlope);
                // No pipe-out delta is stored for the end shaft, matching LoadLastEndShaft, which
                // keeps the shaft's existing PipeOutHeight.
                settings.ShaftEndCoverDelta = func(data.EndShaft.CoverHeight - data.EndShaft.TerrainHeight);
                settings.ShaftEndBottomDelta = func(data.EndShaft.PipeOutHeight - data.EndShaft.BottomHeight);
                // When ApplyEndShaftPipeOutDelta is false, 0 is stored, which LoadLastMinValues
                // later reads as the minimum being unused.
                settings.ShaftEndMinDelta = data.ApplyEndShaftPipeOutDelta ? func(data.EndShaft.MinPipeOutDelta) : 0;
                settings.ShaftEndMinDeltaUsed = data.EndShaft.MinPipeOutDeltaUsed;
            }
            // Writes all assignments above to storage in one step. Without this call they would
            // stay in memory only.
            settings.Save();
        }

        /// <summary>
        /// Rebuilds both stored label lists from scratch in display order, so removed or reordered
        /// labels are reflected. It also saves the arrow and angle options.
        /// </summary>
        public static void SaveLabels(TextDisplayOrdered collection)
        {
            Properties.SewageCreate settings = Properties.SewageCreate.Default;
            List<LabelPersistence> pipelist = new List<LabelPersistence>();
            List<LabelPersistence> shaftlist = new List<LabelPersistence>();
            foreach (TextDisplaySingle s in collection.PipeDisplayOrder)
            {
                LabelPersistence l = new LabelPersistence
                {
                    Color = new ColorPersistence(s.TextColor),
                    LabelName = s.Name,
                    DescriptionText = s.Description,
                    TextSize = s.TextSize,
                    DrawJig = s.DrawInJig,
                    DrawFinal = s.DrawAsFinal,
                    SuffixText = s.Suffix
                };
                // Digits and Scale are set only for labels that implement these interfaces. Other
                // labels keep the LabelPersistence defaults, which LoadLabels copies back only
                // onto matching label types.
                if (s is Plannings.ITextDecimals) l.Digits = ((Plannings.ITextDecimals)s).Digits;
                // The scale is stored as an int, and LoadLabels casts it back to DisplayScale.
                if (s is Plannings.IDisplayScaled) l.Scale = (int)((Plannings.IDisplayScaled)s).Scale;
                pipelist.Add(l);
            }
            settings.PipeLabels = pipelist;
            foreach (TextDisplaySingle s in collection.ShaftDisplayOrder)
            {
                LabelPersistence l = new LabelPersistence
                {
                    Color = new ColorPersistence(s.TextColor),
                    LabelName = s.Name,
                    DescriptionText = s.Description,
                    TextSize = s.TextSize,
                    DrawJig = s.DrawInJig,
                    DrawFinal = s.DrawAsFinal,
                    SuffixText = s.Suffix
                };
                if (s is Plannings.ITextDecimals) l.Digits = ((Plannings.ITextDecimals)s).Digits;
                if (s is Plannings.IDisplayScaled) l.Scale = (int)((Plannings.IDisplayScaled)s).Scale;
                shaftlist.Add(l);
            }
            settings.ShaftLabels = shaftlist;
            settings.PipeArrowColor = new ColorPersistence(Create.AdditionalSettings.AdditionalSettings.Instance.ArrowColor);
            settings.DrawPipeDirectionArrow = Create.AdditionalSettings.AdditionalSettings.Instance.DrawArrowOnPipe;
            settings.DrawPipeDirectionArrowText = Create.AdditionalSettings.AdditionalSettings.Instance.DrawArrowInText;
            // ShowAnglePipe is also written by SaveData from the pipe's AngleSteppingUsed, so
            // whichever save runs last decides the stored value.
            settings.ShowAnglePipe = Create.AdditionalSettings.AdditionalSettings.Instance.ShowAngle;
            settings.Save();
        }

        /// <summary>
        /// Rebuilds both label orders from storage and restores the arrow and angle options onto
        /// the AdditionalSettings instance.
        /// </summary>
        public static void LoadLabels(TextDisplayOrdered collection)
        {
            // Clearing first makes the loaded pipe and shaft labels replace the current ones
            // instead of adding to them.
            collection.PipeDisplayOrder.Clear();
            collection.ShaftDisplayOrder.Clear();
            Properties.SewageCreate sc = Properties.SewageCreate.Default;
            if (sc.PipeLabels != null)
            {
                foreach (LabelPersistence l in sc.PipeLabels)
                {
                    // Labels are recreated by name. A stored name the factory does not return is
                    // skipped, so unknown labels drop out instead of failing.
                    TextDisplaySingle t = TextFactory.Instance.GetPipe(l.LabelName);
                    if (t == null) continue;
                    t.Description = l.DescriptionText;
                    t.Suffix = l.SuffixText;
                    t.TextColor = l.Color.ToColor();
                    t.TextSize = l.TextSize;
                    t.DrawInJig = l.DrawJig;
                    t.DrawAsFinal = l.DrawFinal;
                    if (t is Plannings.ITextDecimals) ((Plannings.ITextDecimals)t).Digits = l.Digits;
                    // Casts the stored int back to DisplayScale, the reverse of the cast in
                    // SaveLabels.
                    if (t is Plannings.IDisplayScaled) ((Plannings.IDisplayScaled)t).Scale = (DisplayScale)l.Scale;
                    collection.PipeDisplayOrder.Add(t);
                }
            }
            // The shaft labels follow the same steps as the pipe labels, but are looked up with
            // GetShaft.
            if (sc.ShaftLabels != null)
            {
                foreach (LabelPersistence l in sc.ShaftLabels)
                {
                    TextDisplaySingle t = TextFactory.Instance.GetShaft(l.LabelName);
                    if (t == null) continue;
                    t.Description = l.DescriptionText;
                    t.Suffix = l.SuffixText;
                    t.TextColor = l.Color.ToColor();
                    t.TextSize = l.TextSize;
                    t.DrawInJig = l.DrawJig;
                    t.DrawAsFinal = l.DrawFinal;
                    if (t is Plannings.ITextDecimals) ((Plannings.ITextDecimals)t).Digits = l.Digits;
                    if (t is Plannings.IDisplayScaled) ((Plannings.IDisplayScaled)t).Scale = (DisplayScale)l.Scale;
                    collection.ShaftDisplayOrder.Add(t);
                }
            }
            // The arrow color is restored only when one was stored, so the current color is kept
            // otherwise. The three flags below are copied every time.
            if (sc.PipeArrowColor != null)
                Create.AdditionalSettings.AdditionalSettings.Instance.ArrowColor = sc.PipeArrowColor.ToColor();
            Create.AdditionalSettings.AdditionalSettings.Instance.ShowAngle = sc.ShowAnglePipe;
            Create.AdditionalSettings.AdditionalSettings.Instance.DrawArrowOnPipe = sc.DrawPipeDirectionArrow;
            Create.AdditionalSettings.AdditionalSettings.Instance.DrawArrowInText = sc.DrawPipeDirectionArrowText;
        }
    }
}
