using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.Geometry;
using Teigha.Colors;
using Teigha.DatabaseServices;

using CadPlugin.KHNeu.Views.Models;
using CadPlugin.KHNeu.Models.TextDisplay.PipeTexts;
using CadPlugin.KHNeu.Models.TextDisplay.ShaftsTexts;
using CadPlugin.Common;

namespace CadPlugin.KHNeu.Models.TextDisplay
{
    /// <summary>
    /// Creates single line <see cref="MText"/> items to be displayed in the jig
    /// </summary>
    public class JigTextManager
    {
        #region Vars
        TextDisplaySourceData selectedData;
        List<SingleDisplayedText> texts = new List<SingleDisplayedText>();
        List<TextPair> textPairs = new List<TextPair>();
        MText angleDisplay = null;
        event Action UpdateEvent;
        public TransactionWrapper tw { get; private set; } 
        private Point3d lastPosition = new Point3d();
        /// <summary>
        /// Texts are put on this temporary layer and the layer is deleted again in Finish.
        /// </summary>
        private string hiddenLayer = "123_jig_hidden";
        #endregion

        #region Properties
        /// <summary>
        /// Only the jig's drawable texts: the pair texts plus the angle line when it was created.
        /// </summary>
        internal IEnumerable<Entity> Texts
        {
            get
            {
                List<MText> result = textPairs.Select(x => x.Text).Where(y => y != null).ToList();
                if (angleDisplay != null)
                    result.Add(angleDisplay);
                return result;
            }
        }
        #endregion

        /// <summary>
        /// Initializes object
        /// </summary>
        /// <param name="tw">Currently used transaction</param>
        /// <param name="sourceData">Data contained in currently used <see cref="TextDisplayControl"/></param>
        public JigTextManager(TransactionWrapper tw, TextDisplaySourceData sourceData)
        {
            this.tw = tw;
            selectedData = sourceData;
        }

        /// <summary>
        /// ReInitializes all texts and sets the given start position
        /// </summary>
        /// <param name="start">New start position</param>
        internal void Initialize(Point3d start)
        {
            // Texts of an earlier call are erased, as Finish reaches only those made below; the
            // angle text and its handler are made again when it is still shown.
            foreach (var item in textPairs.Where(x => x.Text != null))
                item.Text.Erase();
            if (angleDisplay?.IsErased == false)
                angleDisplay.Erase();
            angleDisplay = null;
            UpdateEvent = null;
            texts.Clear();
            textPairs.Clear();

            // Line spacing is 1.2 times the text height, e.g. 0.6 gives 0.72 per line; each line
            // sits one step below the previous one.
            double height = 0.6;
            double lineY = height * 1.2;
            double curY = 0;

            CADLayerHelper.AddLayerIfDoesntExist(tw.Db, hiddenLayer);

            // The angle line is only shown when a previous pipe exists, since the angle is
            // measured against it.
            if (Settings.Instance.ShowAngle && selectedData.PreviousPipe != null)
            {
                angleDisplay = tw.CreateEntity<MText>();
                angleDisplay.TextHeight = 0.3;
                angleDisplay.Location = start;
                // The angle text is 0.3 high, so the first list line starts 0.6 lower, leaving
                // room for it.
                curY -= angleDisplay.TextHeight * 2; // two empty lines

                UpdateEvent += () =>
                {
                    double angle = selectedData.CurrentPipe.CurrentAngleDeg;
                    angleDisplay.Contents = $"Angle: {angle.ToStringInvariant(2)}°";
                };
            }

            // Shaft texts are stacked first, then pipe texts below them, in Settings order.
            foreach (var item in Settings.Instance.ShaftTexts.Where(x => x.DrawInJig))
            {
                var mtext = tw.CreateEntity<MText>();
                mtext.Color = Color.FromColor(item.TextColor);
                mtext.TextHeight = height;
                mtext.Location = start.Add(new Vector3d(0, curY - lineY, 0));
                curY -= lineY;

                textPairs.Add(new TextPair()
                {
                    Data = item,
                    Text = mtext
                });

                texts.Add(item);
            }

            foreach (var item in Settings.Instance.PipeTexts.Where(x => x.DrawInJig))
            {
                var mtext = tw.CreateEntity<MText>();
                mtext.Color = Color.FromColor(item.TextColor);
                mtext.TextHeight = height;
                mtext.Location = start.Add(new Vector3d(0, curY - lineY, 0));
                curY -= lineY;

                textPairs.Add(new TextPair()
                {
                    Data = item,
                    Text = mtext
                });

                texts.Add(item);
            }

            foreach (var item in textPairs)
            {
                // Assigning the layer needs the layer to exist, which is why it is added at the
                // top of Initialize.
                item.Text.Layer = hiddenLayer;
            }

            this.lastPosition = start;
        }

        /// <summary>
        /// Calculates and sets all texts values based on the given data and calculation property settings 
        /// </summary>
        public virtual void Update()
        {
            // Each text reads its value from the shared source data, so that data must be current
            // before Update is called.
            foreach (var item in textPairs)
            {
                string value = item.Data.GetText(selectedData);
                item.Text.Contents = value;
            }

            UpdateEvent?.Invoke();
        }

        /// <summary>
        /// Removes all created texts
        /// </summary>
        public void Finish()
        {
            foreach (var item in textPairs)
            {
                // Skips pairs already cleared, so calling Finish twice does not erase the same
                // text again; the angle text is cleared the same way.
                if (item.Text == null)
                    continue;
                item.Text.Erase();
                item.Text = null;
            }

            if (angleDisplay != null)
                angleDisplay.Erase();
            angleDisplay = null;

            // Texts are erased first so that the layer no longer holds them when it is deleted.
            CADLayerHelper.DeleteLayers(tw.Db, hiddenLayer);
        }

        /// <summary>
        /// Handles one line of text
        /// </summary>
        private class TextPair
        {
            /// <summary>
            /// Drawable element of this text
            /// </summary>
            public MText Text;
            /// <summary>
            /// Data defining the text elements 
            /// </summary>
            public SingleDisplayedText Data;
        }
    }
}
