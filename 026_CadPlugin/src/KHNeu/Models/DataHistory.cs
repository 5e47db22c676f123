/*
 * Records a sewer run as it is drawn, as a chain of shaft, pipe and shaft elements. A working trio
 * of Shaft1, Pipe and Shaft2 is refreshed from the UI models. CreateAndMove then commits the trio
 * to the element list and advances, so the finished Shaft2 becomes the next Shaft1 and the list
 * keeps alternating shaft, pipe, shaft. Settings is a lazily created singleton in the same
 * namespace. It holds the drawing flags and the pipe and shaft text lists, which are filled from
 * TextOptionsFactory when it is first used.
 */
using CadPlugin.KHNeu.Models.Datas;
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.KHNeu.Models
{
    public class DataHistory
    {
        /// <summary>
        /// Committed elements: shafts sit at even indices and pipes at odd indices, and once
        /// anything is committed the list starts and ends with a shaft.
        /// </summary>
        private List<Data> _elements = new List<Data>();

        public WaterDirection WaterDirection { get; }
        public virtual ShaftData Shaft1 { get; private set; }
        public virtual PipeData Pipe { get; private set; }
        public virtual ShaftData Shaft2 { get; private set; }
        public IEnumerable<Data> Elements { get => _elements; }

        /// <summary>
        /// Equals the number of committed pipes, so it is 0 until the first CreateAndMove.
        /// </summary>
        public int CurrentPipeIndex { get => CreatedPipes; }
        public int CreatedPipes { get; private set; }

        public virtual bool IsFirstPipe { get => CurrentPipeIndex == 0; }

        public DataHistory(WaterDirection direction)
        {
            this.WaterDirection = direction;

            Shaft1 = new ShaftData();
            Pipe = new PipeData();
            Shaft2 = new ShaftData();
        }

        public virtual PipeData GetLastCreatedPipe()
        {
            if (!_elements.Any()) return null;
            // After each CreateAndMove the list ends with pipe then shaft, so Count - 2 is the
            // latest pipe; e.g. [S1, P, S2] has Count 3, giving index 1.
            return (PipeData)_elements[_elements.Count - 2];
        }

        /// <summary>
        /// The index is 1-based because the counter is incremented before the comparison: index 1
        /// returns the first pipe, while 0 or a number above the pipe count returns null.
        /// </summary>
        public PipeData GetPipe(int index)
        {
            int pipeIndex = 0;
            foreach (var d in _elements)
                if (d is PipeData pd)
                {
                    pipeIndex++;

                    if (pipeIndex == index)
                        return pd;
                }

            return null;
        }


        public void RefreshShaft1(ShaftModel s)
        {
            refreshShaft(Shaft1, s);
        }

        public void RefreshShaft2(ShaftModel s)
        {
            refreshShaft(Shaft2, s);
        }

        /// <summary>
        /// Copies only the diameter, both heights and the drawn flag from the UI model onto the
        /// data object.
        /// </summary>
        void refreshShaft(ShaftData sd, ShaftModel sm)
        {
            sd.Diameter = sm.Diameter;
            sd.HeightDMP = sm.HeightDMP;
            sd.HeightSMP = sm.HeightSMP;
            sd.IsDrawn = sm.IsDrawn;
        }


        /// <summary>
        /// Only the diameter is taken over from the pipe model.
        /// </summary>
        public void RefreshPipe(PipeModel p)
        {
            Pipe.Diameter = p.Diameter;
        }

        public void RefreshAll(ShaftModel shaft1, PipeModel pipe, ShaftModel shaft2)
        {
            this.RefreshShaft1(shaft1);
            this.RefreshPipe(pipe);
            this.RefreshShaft2(shaft2);
        }

        /// <summary>
        /// Shaft1 is added only on the first call. On later calls Shaft1 is the same object as the
        /// Shaft2 added just before, so adding it again would duplicate that entry.
        /// </summary>
        public void CreateAndMove()
        {
            if (!_elements.Any()) _elements.Add(Shaft1);
            _elements.Add(Pipe);
            _elements.Add(Shaft2);

            // Reference assignment: the new Shaft1 is the last committed shaft, so RefreshShaft1
            // afterwards changes that committed element too.
            Shaft1 = Shaft2;
            Pipe = new PipeData();
            // Shaft2 gets a fresh object built from the previous one, so refreshing it no longer
            // touches the committed shaft.
            Shaft2 = new ShaftData(Shaft2);

            CreatedPipes++;
        }
    }

    /// <summary>
    /// Created on first access to Instance; the constructor is private, so other code cannot create
    /// further instances.
    /// </summary>
    public class Settings : Notify
    {
        private static Settings __Instance;
        public static Settings Instance 
        { 
            get
            {
                if (__Instance == null)
                {
                    __Instance = new();
                }
                return __Instance;
            }
        }

        /// <summary>
        /// Read by the SingleDisplayedText constructor as the starting colour of every text entry.
        /// </summary>
        public static System.Drawing.Color DefaultTextColor = System.Drawing.Color.Black;

        public bool EndDrawText { get; set; } = true;
        public bool EndDrawBlocks { get; set; } = true;

        public bool DrawArrowOnPipe { get; set; }
        public bool DrawArrowInText { get; set; }
        public bool ShowAngle { get; set; }
        public bool DrawDMPLine { get; set; }
        public bool DrawSMPLine { get; set; }
        public bool DrawSMPLine2d { get; set; }
        public bool DrawRAPSMPRAPLine { get; set; }
        public System.Drawing.Color ArrowColor { get; set; } = System.Drawing.Color.Black;

        internal System.Collections.ObjectModel.ObservableCollection<CadPlugin.KHNeu.Models.TextDisplay.SingleDisplayedText>
            PipeTexts { get; } = new System.Collections.ObjectModel.ObservableCollection<CadPlugin.KHNeu.Models.TextDisplay.SingleDisplayedText>();
        internal System.Collections.ObjectModel.ObservableCollection<CadPlugin.KHNeu.Models.TextDisplay.SingleDisplayedText>
            ShaftTexts { get; } = new System.Collections.ObjectModel.ObservableCollection<CadPlugin.KHNeu.Models.TextDisplay.SingleDisplayedText>();

        /// <summary>
        /// Adds one text entry per description the factory reports, pipe descriptions to PipeTexts
        /// and shaft descriptions to ShaftTexts.
        /// </summary>
        Settings() 
        {
            var factory = CadPlugin.KHNeu.Models.TextDisplay.TextOptionsFactory.Instance;
            foreach (var d in factory.GetAllPipeDescriptions())
                PipeTexts.Add(new TextDisplay.SingleDisplayedText(TextDisplay.TextDisplayType.Pipe, factory.CreatePipeOptions(d)));
            foreach (var d in factory.GetAllShaftDescriptions())
                ShaftTexts.Add(new TextDisplay.SingleDisplayedText(TextDisplay.TextDisplayType.Shaft, factory.CreateShaftOptions(d)));
        }
    }
}
