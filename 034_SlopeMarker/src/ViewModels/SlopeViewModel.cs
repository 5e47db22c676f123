/*
 * Holds the bindable state of the slope view: user options, the two selected working polylines and
 * the sections of the current calculation. Most settings pass their assignment to
 * OnPropertyChanged. LineDistance, LineScale, LineLayer and ReferentSide write straight into the
 * shared PathConfig. InitializeCommands creates commands that all delegate to SlopeViewCommands,
 * which calls back into SetSelectedPolylines, SetPath and ClearSelectedPolylines. Changing
 * DrawFrom, HigherPolyline or DrawOnHeight0 clears calculated sections. SlopeViewModelMemento
 * carries the user options so LoadMemento can restore them.
 */
using SlopeMarker.Markings.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SlopeMarker.Markings.Services;
using Teigha.DatabaseServices;

namespace SlopeMarker.ViewModels
{
    /// <summary>
    /// A snapshot of six user options; the selected polylines and calculated results are not part
    /// of it.
    /// </summary>
    class SlopeViewModelMemento
	{
        public SideViewModel DrawFrom { get; set; }
        public SideViewModel? HigherPolyline { get; set; }
        public bool DrawOnHeight0 { get; set; }

        public bool AutoFocus { get; set; }
        public bool HighlightSelected { get; set; }

        public bool CutFillDraw { get; set; }
	}
    class SlopeViewModel : Notify
    {
        private bool arePolylinesSelected;
        private SelectedPolylineModel selectedLeft;
        private SelectedPolylineModel selectedRight;
        private SlopeViewCommands commands;
        private double lineDistance;

        private SideViewModel drawFrom;
        private SideViewModel higherPolyline;
        private bool is2d;
        private List<SectionViewModel> sections;
        private bool autoFocus;
        private SectionViewModel selectedSection;
        private bool drawOnHeight0;
        private bool highlightSelected;
        private bool lockSelectedPolyline;
        private bool cutFillDraw;

        public ICommand SelectPolylines { get; private set; }
        public ICommand FocusPolyline { get; private set; }
        public ICommand CommandCalculate { get; private set; }
        public ICommand CommandInvert { get; private set; }
        public ICommand CommandFocusSection { get; private set; }
        public ICommand CommandClearSections { get; private set; }
        public ICommand CommandApply { get; private set; }
        public ICommand CommandClose { get; private set; }
        public ICommand CommandAdjustView { get; private set; }

        public bool ArePolylinesSelected
        {
            get => arePolylinesSelected;
            private set => OnPropertyChanged(() => arePolylinesSelected = value);
        }
        public SelectedPolylineModel SelectedLeft
        {
            get => selectedLeft;
            private set => OnPropertyChanged(() => selectedLeft = value);
        }
        public SelectedPolylineModel SelectedRight
        {
            get => selectedRight;
            private set => OnPropertyChanged(() => selectedRight = value);
        }

        public double LineDistance 
        {
            get => CalculationConfig.LineStep; 
            set 
            {
                // A step of zero or below falls back to 0.1: -2 becomes 0.1, while 0.5 stays 0.5.
                OnPropertyChanged(() => CalculationConfig.LineStep = value > 0 ? value : 0.1);
            }
        }

        public double LineScale
        {
            get => CalculationConfig.ShortLineWidthScale;
            // Clamps the scale: 1.5 becomes 1, -0.3 becomes 0.1, and values from 0 to 1 stay as
            // given.
            set => OnPropertyChanged(() => CalculationConfig.ShortLineWidthScale = value > 1 ? 1 : value < 0 ? 0.1 : value);
        }

        public SideViewModel DrawFrom 
        {
            get => drawFrom;
            set
            {
                OnPropertyChanged(() => drawFrom = value);
                ResetSections(); //new sections will be drawn from other side
            }
        }

        public SideViewModel HigherPolyline
        {
            get => higherPolyline;
            set
            {
                OnPropertyChanged(() => higherPolyline = value);
                ResetSections(); //new sections will contain between entities from other side
            }
        }

        public bool DrawOnHeight0
		{
            get => drawOnHeight0;
            set
            {
                OnPropertyChanged(() => drawOnHeight0 = value);
                // As with DrawFrom, a change clears calculated sections.
                ResetSections();
			}
		}

        public bool AutoFocus { get => autoFocus; set => OnPropertyChanged(() => autoFocus = value); }

        public bool Is2d { get => is2d; set => OnPropertyChanged(() => is2d = value); }    
       
        public Path? Source { get; set; }
        public PathConfig CalculationConfig { get; private set; }
        public List<SectionViewModel> Sections { get => sections; 
            private set 
            {
                OnPropertyChanged(() => sections = value); 
                // IsCalculated is derived from Sections, so its change is raised as well.
                OnPropertyChanged(nameof(IsCalculated));
            }
        }

        public SectionViewModel SelectedSection 
        { 
            get => selectedSection; 
            set 
            {
                OnPropertyChanged(() => selectedSection = value); 
                // InitializeCommands must already have set commands, because this call has no null
                // check.
                commands.ExecuteSectionChanged();
            } 
        }


        public string LineLayer { get => CalculationConfig.LayerShortLine; set { OnPropertyChanged(()=> CalculationConfig.LayerShortLine = value); } }
        public SideViewModel ReferentSide
        {
            // Maps the config's side enum to the shared SourceSideElements instances, so the
            // getter returns the same objects that Sides contains.
            get => CalculationConfig.ReferentSide == Markings.Models.PathSectionSide.Left ? SourceSideElements.Left : SourceSideElements.Right; 
            set
            {
                CalculationConfig.ReferentSide = value.Side;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// False when Sections is null or empty.
        /// </summary>
        public bool IsCalculated => Sections?.Any() ?? false;
        public bool HighlightSelected { get => highlightSelected; set => OnPropertyChanged(() => highlightSelected = value); }
        public bool LockSelectedPolyline { get => lockSelectedPolyline; set => OnPropertyChanged(() => lockSelectedPolyline = value); }
        public bool CutFillDraw { get => cutFillDraw; set => OnPropertyChanged(() => cutFillDraw = value); }

        //existing sections wont be able to update their styles because it requires calculation (Polyline3d). So reset should be done

        public SlopeViewModel() : this(null) { }

        /// <summary>
        /// config may be null, which is what the parameterless constructor passes. Setting DrawFrom
        /// and HigherPolyline here calls ResetSections, which does nothing yet because commands is
        /// unset.
        /// </summary>
        public SlopeViewModel(PathConfig? config) 
        {
            CalculationConfig = config;
            DrawFrom = SourceSideElements.Left;
            HigherPolyline = null;
        }


        public SlopeViewModelMemento CreateMemento()
		{
            return new SlopeViewModelMemento() 
            {
                DrawFrom = DrawFrom,
                HigherPolyline = HigherPolyline,
                DrawOnHeight0 = DrawOnHeight0,
                AutoFocus = AutoFocus,
                HighlightSelected = HighlightSelected,
                CutFillDraw = CutFillDraw
            };
		}

        public void LoadMemento(SlopeViewModelMemento m)
		{
            // Assigning DrawFrom, HigherPolyline and DrawOnHeight0 each clears calculated sections
            // once commands exist.
            DrawFrom = m.DrawFrom;
            HigherPolyline = m.HigherPolyline;
            DrawOnHeight0 = m.DrawOnHeight0;
            AutoFocus = m.AutoFocus;
            HighlightSelected = m.HighlightSelected;
            CutFillDraw = m.CutFillDraw;
		}

        private void ResetSections()
		{
            // The null check lets option setters run before InitializeCommands.
            commands?.ExecuteClearSections();
		}

        public void InitializeCommands(SlopeViewCommands commands)
        {
            this.commands = commands;
            SelectPolylines = new RelayCommand(commands.ExecuteSelectPolylines);
            // Handlers that take a parameter use Core.RelayCommand<T>, which casts the bound
            // command parameter to T.
            FocusPolyline = new Core.RelayCommand<SelectedPolylineModel>(commands.ExecuteFocusPolyline);
            CommandCalculate = new RelayCommand(commands.ExecuteCalculate);
            CommandInvert = new Core.RelayCommand<SectionViewModel>(commands.ExecuteToggleSectionSide);
            CommandFocusSection = new Core.RelayCommand<SectionViewModel>(commands.ExecuteFocusSection);
            CommandClearSections = new RelayCommand(commands.ExecuteClearSections);
            CommandApply = new RelayCommand(commands.ExecuteApply);
            CommandClose = new RelayCommand(commands.ExecuteClose);
            CommandAdjustView = new RelayCommand(commands.ExecuteAdjustView);
            
        }

        public void SetSelectedPolylines(SelectedPolylineModel left, SelectedPolylineModel right, bool is2d)
        {
            SelectedLeft = left;
            SelectedRight = right;
            ArePolylinesSelected = true;
            Is2d = is2d;
            // A 2D pair always gets the left side as the higher one, and a 3D pair gets none. The
            // setter also clears any calculated sections.
            if (is2d) HigherPolyline = SourceSideElements.Left;
            else HigherPolyline = null;
        }

        public void ClearSelectedPolylines()
        {
            SelectedLeft = null;
            SelectedRight = null;
            ArePolylinesSelected = false;
            // The backing field is set directly, so no change is raised for Is2d here.
            is2d = false;
        }

        public void SetPath(Path path = null)
        {
            // Each path section is wrapped in a SectionViewModel. A null path leaves Sections
            // null, so IsCalculated is false.
            Source = path;
            if (Source != null)
            {
                var list = new List<SectionViewModel>();
                foreach(var p in path.Sections)
				{
                    list.Add(new SectionViewModel(p));
				}
                Sections = list;
            }
            else
            {
                Sections = null;
            }
        }

		public void Closing()
		{
            // Runs the same close logic as CommandClose, including the prompt to keep sections.
            commands.ExecuteClose();
		}
    }
}
