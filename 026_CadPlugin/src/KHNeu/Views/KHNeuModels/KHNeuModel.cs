using System.Runtime.CompilerServices;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.KHNeu.Models;
using CadPlugin.KHNeu.Models.EntityDrawers;
using CadPlugin.KHNeu.Models.Persistence;
using CadPlugin.KHNeu.Models.SewageCalculators;
using CadPlugin.KHNeu.Models.TerrainHeights;
using CadPlugin.KHNeu.Models.TerrainHeights.TerrainHeightCalculators;
using CadPlugin.KHNeu.Models.TextDisplay;
using CadPlugin.KHNeu.Views.Models;
using CadPlugin.KHNeu.Views.Shared;
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using CadPlugin.Properties;

namespace CadPlugin.KHNeu.Views.KHNeuModels
{
    /// <summary>
    /// The main window's model: the start shaft, the pipe and the end shaft being planned, and
    /// the steps of the window (start shaft, next point, create, finish, cancel).
    /// </summary>
    public class KHNeuModel : Notify
    {
        readonly Document doc;
        readonly NextShaftJigManager jigManager;
        readonly EntitiesDrawerManager entities;
        readonly TextDrawerManager texts;

        public WaterDirection WaterDirection { get; }
        public PipeModel Pipe { get; }
        public ShaftModel Shaft1 { get; } = new ShaftModel();
        public ShaftModel Shaft2 { get; } = new ShaftModel();
        public DataHistory Data { get; }

        private bool _nextPointValid;
        /// <summary>The end shaft's point is picked and the pipe calculated for it.</summary>
        public bool NextPointValid { get => _nextPointValid; set => OnPropertyChanged(() => _nextPointValid = value); }

        private HeightSourceType _heightSource;
        public HeightSourceType HeightSource { get => _heightSource; set => OnPropertyChanged(() => _heightSource = value); }

        private ShaftPointType _startShaftPointType;
        /// <summary>Whether the start point's Z is the start shaft's cover (DMP) or its invert (SMP).</summary>
        public ShaftPointType StartShaftPointType { get => _startShaftPointType; set => OnPropertyChanged(() => _startShaftPointType = value); }

        /// <summary>Depth of the start shaft's invert below its cover.</summary>
        public double StartShaftDelta { get; set; }

        public KHNeuModel(WaterDirection direction)
        {
            WaterDirection = direction;
            Pipe = new PipeModel(direction);
        }

        /// <summary>
        /// A planning in the drawing with the last used values.
        /// </summary>
        public KHNeuModel(Document doc, WaterDirection direction) : this(direction)
        {
            this.doc = doc;
            Data = new DataHistory(direction);
            SewageCalculator calculator = direction == WaterDirection.Downstream ? new DownstreamCalculator() : new UpstreamCalculator();
            jigManager = new NextShaftJigManager(doc, Data, this, calculator);
            entities = new EntitiesDrawerManager(Data, doc);
            texts = new TextDrawerManager(doc, this, Data);
            TerrainHeightFactory.Instance.UpdateDocument(doc);

            var p = KHNEU.Default;
            Pipe.Diameter = p.PipeDiameter;
            Pipe.MinSlope = p.PipeMinSlope;
            Pipe.UseMinSlope = p.PipeUseMinSlope;
            Pipe.SegmentLength = p.PipeSegment;
            Pipe.StartEndSegmentLength = p.PipeSESegment;
            Pipe.UseSegments = p.PipeUseSegment;
            Pipe.AngleStep = p.PipeAngle;
            Pipe.UseAngleStep = p.PipeUseAngle;
            Shaft1.Diameter = p.Shaft1Diameter;
            Shaft1.InnerSlope = p.Shaft1InnerSlope;
            Shaft1.MinDelta = p.Shaft1MinDelta;
            Shaft1.UseMinDelta = p.Shaft1UseMinDelta;
            Shaft1.IsDrawn = p.Shaft1IsDrawn;
            Shaft2.Diameter = p.Shaft2Diameter;
            Shaft2.InnerSlope = p.Shaft2InnerSlope;
            Shaft2.MinDelta = p.Shaft2MinDelta;
            Shaft2.UseMinDelta = p.Shaft2UseMinDelta;
            Shaft2.IsDrawn = p.Shaft2IsDrawn;
            StartShaftDelta = p.Shaft1Delta;
            HeightSource = p.HeightSource;
            StartShaftPointType = p.StartShaftPointType;
            FixedHeight.Instance.Height = p.StaticHeight;
            SettingsPersistence.LoadSettings(Settings.Instance);
        }

        /// <summary>
        /// Picks the start shaft; the point's Z is its cover or its invert.
        /// </summary>
        public bool SelectStartShaft()
        {
            var res = doc.Editor.GetPoint(new PromptPointOptions("\nStartschacht wählen: "));
            if (res.Status != PromptStatus.OK) return false;
            var p = res.Value.FromCADPoint();
            Data.Shaft1.Center = p.GetAs2d();
            if (StartShaftPointType == ShaftPointType.DMP)
            {
                Shaft1.HeightDMP = p.Z;
                Shaft1.HeightSMP = p.Z - StartShaftDelta;
            }
            else
            {
                Shaft1.HeightSMP = p.Z;
                Shaft1.HeightDMP = p.Z + StartShaftDelta;
            }
            Data.RefreshShaft1(Shaft1);
            return true;
        }

        /// <summary>
        /// Drags the end shaft: the pipe is calculated for each position over the chosen terrain.
        /// </summary>
        public bool SelectNextPoint()
        {
            var terrain = TerrainHeightFactory.Instance.GetHeightCalculator(HeightSource);
            if (terrain == null) return false;
            Data.RefreshAll(Shaft1, Pipe, Shaft2);
            jigManager.SelectNextPoint(terrain);
            NextPointValid = true;
            return true;
        }

        /// <summary>
        /// Draws the pipe with its shafts and labels; the end shaft becomes the next start shaft.
        /// </summary>
        public void Create()
        {
            Data.RefreshAll(Shaft1, Pipe, Shaft2);
            entities.DrawCurrent();
            texts.DrawCurrent();
            Data.CreateAndMove();
            texts.MoveNext();
            Shaft1.Diameter = Shaft2.Diameter;
            Shaft1.InnerSlope = Shaft2.InnerSlope;
            Shaft1.HeightDMP = Shaft2.HeightDMP;
            Shaft1.HeightSMP = Shaft2.HeightSMP;
            Shaft1.IsDrawn = Shaft2.IsDrawn;
            NextPointValid = false;
        }

        /// <summary>
        /// Asks the finish options, then puts the shaft blocks on the planned shafts.
        /// </summary>
        public bool Finish()
        {
            if (!ShowFinishDialog()) return false;
            BlockDrawerManager.DrawFinalBlocks(doc, Data);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool ShowFinishDialog() => new FinishDialog().ShowDialog() == true;

        /// <summary>Erases everything this planning drew.</summary>
        public void Cancel()
        {
            entities.DeleteAll();
            texts.Cancel();
        }
    }
}
