/*
 * Creates and refreshes the MText labels shown while a pipe is placed with a jig. Initialize adds
 * one label to model space, inside the given transaction, for each text entry marked DrawInJig,
 * plus an optional angle label. Update rewrites each label from the current data, and Finish
 * erases them. The constructor uses the water direction to pick whose shaft values the labels
 * show. When an updater is passed, it hooks Update to the updater's DataUpdated event so the
 * labels follow each cursor move. Texts hands the jig the label entities to draw.
 */
using MyUtilities.Geometry;
using Teigha.DatabaseServices;

using CadPlugin.PipeEntitiesJigs;
using CadPlugin.Sewage.Create.Settings;
using System.Collections.Generic;
using CadPlugin.Sewage.Create.AdditionalSettings;
using MyUtilities.Helpers;
using CadPlugin.Sewage.Create;
using System.Linq;
using CadPlugin.Sewage.Plannings;
using System;

namespace CadPlugin.Sewage.Plannings
{
    public class JigTextManager
    {
        /// <summary>
        /// Ties a created label to the display entry that produces its text. Finish sets Text to
        /// null once the label is erased.
        /// </summary>
        class TextPair
        {
            public MText Text;
            public TextDisplaySingle Data;
        }

        public virtual PipeShaftDataManager PipeShaftDataManager { get; private set; }

        /// <summary>
        /// Returns a new list on each call, skipping erased labels and adding the angle label last
        /// when it exists.
        /// </summary>
        internal IEnumerable<Entity> Texts
        {
            get
            {
                var result = this.textPairs.Select(x => x.Text).Where(y => y != null).ToList();
                if (angleDisplay != null)
                    result.Add(angleDisplay);
                return result;
            }
        }

        public Transaction tr { get; private set; }
        public BlockTableRecord modelSpace { get; private set; }

        private event Action UpdateEvent;

        List<TextDisplaySingle> texts = new List<TextDisplaySingle>();
        List<TextPair> textPairs = new List<TextPair>();

        MText angleDisplay = null;
        private DisplaySelectedData selectedData;

        public JigTextManager(PipeShaftDataManager manager, Transaction tr, BlockTableRecord modelSpace,
                              WaterDirection waterDir = WaterDirection.Downstream, JigDataUpdater updater = null)
        {
            this.tr = tr;
            this.modelSpace = modelSpace;
            this.PipeShaftDataManager = manager;

            
            // Downstream shows values of the end shaft and upstream those of the start shaft.
            // selectedData is passed to every GetText call in Update.
            switch (waterDir)
            {
                case WaterDirection.Downstream:
                    selectedData = DisplaySelectedData.CreateWithEndShaft(manager);
                    break;

                case WaterDirection.Upstream:
                    selectedData = DisplaySelectedData.CreateWithStartShaft(manager);
                    break;
            }


            if(updater != null)
                updater.DataUpdated += Update;
        }

        internal void Initialize(TextDisplayOrdered display, Teigha.Geometry.Point3d start)
        {
            this.texts.Clear();
            this.textPairs.Clear();

            // Labels are 0.6 high and stacked downward at 1.2 times that height. The first sits
            // 0.72 below start and the next 1.44 below, continuing through the shaft entries and
            // then the pipe entries.
            var height = 0.6;
            var distance = height * 1.2;
            var deltaY = 0d;

            // The angle label needs a previous pipe to compare with, so it is made only when
            // history exists and the setting is on. It sits 0.39 (0.3 × 1.3) above the current
            // start point.
            if (CadPlugin.Sewage.Create.AdditionalSettings.AdditionalSettings.Instance.ShowAngle && PipeShaftDataManager.PreviousDataExists)
            {
                angleDisplay = new MText();
                modelSpace.AppendEntityCurrentLayer(angleDisplay);
                tr.AddNewlyCreatedDBObject(angleDisplay, true);
                angleDisplay.TextHeight = 0.3;
                angleDisplay.Location = CADGraphicsConverter.ToCADPoint(PipeShaftDataManager.Data.StartPoint.Add(new Vector3d(0, angleDisplay.TextHeight * 1.3, 0)));

                var start2 = PipeShaftDataManager.Data.StartPoint;

                // The previous direction is taken once here, from the previous pipe's start to the
                // current start point. The handler below only re-reads the current pipe direction
                // on each Update and prints the angle with two decimals.
                var prevPipe = PipeShaftDataManager.DataHistory.Last().Pipe.StartPoint.GetVectorTo(start2).GetAs2d();
                
                UpdateEvent += () =>
                {
                    var angle = prevPipe.GetAngleDeg(PipeShaftDataManager.Data.Pipe.Direction.GetAs2d());
                    angleDisplay.Contents = "Angle: " + angle.ToStringInvariant(2) + "°";
                };
            }

            foreach (var text in display.ShaftDisplayOrder)
            {
                if (!text.DrawInJig)
                    continue;

                var mText = new MText();
                modelSpace.AppendEntityCurrentLayer(mText);
                tr.AddNewlyCreatedDBObject(mText, true);
                mText.TextHeight = height;
                mText.Location = start.Add(new Teigha.Geometry.Vector3d(0, deltaY - distance, 0));
                deltaY -= distance;

                textPairs.Add(new TextPair() { Data = text, Text = mText });
                texts.Add(text);
            }

            foreach (var text in display.PipeDisplayOrder)
            {
                if (!text.DrawInJig)
                    continue;

                var mText = new MText();
                modelSpace.AppendEntityCurrentLayer(mText);
                tr.AddNewlyCreatedDBObject(mText, true);
                mText.TextHeight = height;
                mText.Location = start.Add(new Teigha.Geometry.Vector3d(0, deltaY - distance, 0));
                deltaY -= distance;

                textPairs.Add(new TextPair() { Data = text, Text = mText });
                texts.Add(text);
            }
        }

        /// <summary>
        /// Each label's text comes from its entry, using the shaft chosen in the constructor. The
        /// angle handler then runs if one was added. Because of this, Update should follow a
        /// recalculation of the planning data.
        /// </summary>
        public virtual void Update()
        {
            foreach(var pair in textPairs)
            {
                var contents = pair.Data.GetText(selectedData);
                pair.Text.Contents = contents;
            }

            if (UpdateEvent != null)
                UpdateEvent();
        }

        /// <summary>
        /// The labels are erased and cleared from their pairs, so Texts no longer returns them.
        /// </summary>
        public void Finish()
        {
            foreach(var pair in textPairs)
            {
                if (pair.Text == null)
                    continue;

                pair.Text.Erase();
                pair.Text = null;
            }

            if (angleDisplay != null)
                angleDisplay.Erase();
        }
    }
}
