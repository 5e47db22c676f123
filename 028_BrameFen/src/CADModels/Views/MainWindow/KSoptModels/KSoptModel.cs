/*
 * Holds the view model for the main window's sewage network panel. It keeps the current
 * SewageNetwork, shows its main path as wrapped elements in ModelElements, and shows the
 * connection paths of the selected element in ModelConnectionElements. It also passes commands,
 * colors and label settings to the view. Initialize must run before the network-backed members are
 * used, because it sets the network and commands and turns on the RefreshDataManager that the
 * constructor leaves disabled. Edits on wrappers lead into RecalculatePath, which recalculates and
 * validates the network, then refreshes wrapper data with refresh suppressed. Drawing is requested
 * only by raising the LabelsChanged, RedrawElement, RedrawAll and RefreshSelection events.
 */
using MyTransaction = Teigha.DatabaseServices.Transaction;


using Isybau2015.Isybau2015.ReferenceTableEnums;


using BrameFen.Calculations;
using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.NetworkLines;
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;
using BrameFen.Isybau;
using BrameFen.Networks;
using BrameFen.SewageElements;
using BrameFen.Views.KSoptModels;


using SewageUtilities.Pipes;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;


using MessageBox = System.Windows.MessageBox;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
	public class KSoptModel : INotifyPropertyChanged
	{
		public ICommand HelpCommand => commands.Help;
		public ICommand PipeCommand => commands.Pipe_Command;
		public ICommand ShaftCommand => commands.Shaft_Command;
		public ICommand NetworkCommand => commands.Network_Command;
		public ICommand DrawCommand => commands.Draw_Command;
		public ICommand IsybauCommand => commands.Isybau_Command;
		public BrameFen.Views.KSoptModels.KsCommands.ContextMenu_CommandCollection ContextCommands => commands.ContextMenuCommands;

		/// <summary>
		/// Any property change on these settings calls UpdateLabels through the handler subscribed
		/// in the constructor.
		/// </summary>
		public NetworkLineSettings NetworkLine { get; } = new();


		/// <summary>
		/// Raised by UpdateLabels, where exceptions from handlers are caught and written to debug
		/// output, and raised once directly by Initialize.
		/// </summary>
		public event Action LabelsChanged;
		public event PropertyChangedEventHandler PropertyChanged;
		public event Action<SewageElement> RefreshSelection;
		public event Action<SewageElement> RedrawElement;
		public event Action RedrawAll;

		public SewageNetwork CurrentNetwork => network;
		public int NumberOfLSections {
			get => _numberOfLSections;
			set { _numberOfLSections = value; OnPropertyChanged(); }
		}

		private Commands commands;
		private SewageNetwork network;
		
		private NameUpdateManager nameUpdateManager;
		private int _numberOfLSections;

		private Color _PipeColor = Colors.Red;
		public Color PipeColor {
			get => _PipeColor;
			set { _PipeColor = value; OnPropertyChanged(); }
		}

		private Color _ShaftColor = Colors.Blue;
		public Color ShaftColor {
			get => _ShaftColor;
			set { _ShaftColor = value; OnPropertyChanged(); }
		}

		private IEnumerable<G205_Profilart> _pipeProfiles;

		private IEnumerable<G305_Aufbauform> _shaftShapes;

		private MainSelection _SelectedElement = MainSelection.None;

		private PipeSelection _CurrentPipe = PipeSelection.Main;

		private ShaftSelection _CurrentShaft = ShaftSelection.Main;

		private bool _TrackSelected = false;

		private bool _ZoomSelected = false;

		private CurrentPathSelection _CurrentSelection = CurrentPathSelection.None;

		private readonly ModelElements _mainElements;

		private readonly ModelConnectionElements _connectionElements;

		/// <summary>
		/// Created in the constructor and passed to every PathCalculation.Recalculate call.
		/// </summary>
		private readonly PathCalculationSettings _pathSettings;

		private IEnumerable<NamedObjectsDictionary.NetworkData> _allNetworks;

		/// <summary>
		/// Supplied by the constructor's caller and reached through the calculation alias below.
		/// </summary>
		private readonly PathCalculation _calculation;

		private bool _DrawPipeLabel = false;
		private bool _DrawShaftLabel = false;

		private bool _drawPipeConnectionLabel = false;
		private bool _drawPipeConnectionApLabel = false;
		private bool _drawPipeConnectionStationLabel = false;

		private SewageUtilities.PipeLabels.LabelTextScale _labelScale;
		private SewageUtilities.PipeLabels.LabelTextScale _labelConnectionScale;

		private string
			_connectionEntwaesserungsart;

		private SewageColorSource _colorSource;

		private bool _drawKsNeuBlocks;

		private bool _drawConnStartShaftBlocks;

		private bool _ksNeuBlocksEnabled;

		/// <summary>
		/// Starts true and is cleared only for the duration of UpdateLabels.
		/// </summary>
		private bool _labelsEnabled = true;

		private bool _IsDrawing = false;

		/// <summary>
		/// Guards _IsDrawing so that reads and writes from different threads go through one lock.
		/// </summary>
		private readonly Object _IsDrawingLock = new Object();

		/// <summary>
		/// Disabled from construction until the end of Initialize, and turned off for the duration
		/// of each SingleRefresh call. Its RefreshDrawingNeeded event leads to UpdateLabels.
		/// </summary>
		private RefreshDataManager _refreshDataManager;

		private bool _alignShaftDMPWithRoadAxis;

		private readonly NetworkStatistics _stats = new NetworkStatistics();

		private LayoutModes _currentMode = LayoutModes.Layout3dVisual;

		private PipeDrawMode _currentPipeMode = PipeDrawMode.SingleLine;

		private PathCalculation calculation => _calculation;

		public SewageColorSource ColorSource {
			get => _colorSource;
			set { _colorSource = value; OnPropertyChanged(); }
		}

		public bool TrackSelected {
			get => _TrackSelected;
			set {
				_TrackSelected = value;
				OnPropertyChanged();
				// If a main selection kind is chosen, this passes the selected main element, which
				// must then exist. Otherwise it passes the selected connection element, which may
				// be null.
				RefreshSelection?.Invoke(SelectedElement != MainSelection.None ? MainElements.SelectedElement!.Element : ConnectionElements.SelectedConnectionElement?.Element);
			}
		}
		public bool ZoomSelected {
			get => _ZoomSelected;
			set {
				_ZoomSelected = value;
				OnPropertyChanged();
				RefreshSelection?.Invoke(SelectedElement != MainSelection.None ? MainElements.SelectedElement!.Element : ConnectionElements.SelectedConnectionElement?.Element);
			}
		}

		public CurrentPathSelection CurrentSelection {
			get => _CurrentSelection;
			set {
				_CurrentSelection = value;
				OnPropertyChanged();
			}
		}

		public MainSelection SelectedElement {
			get => _SelectedElement;
			set {
				_SelectedElement = value;
				OnPropertyChanged();
			}
		}

		public PipeSelection CurrentPipe {
			get => _CurrentPipe;
			set {
				_CurrentPipe = value;
				OnPropertyChanged();
			}
		}

		public ShaftSelection CurrentShaft {
			get => _CurrentShaft;
			set {
				_CurrentShaft = value;
				OnPropertyChanged();
			}
		}

		public bool IsDrawing {
			get {
				bool res;
				lock (_IsDrawingLock) {
					res = _IsDrawing;
				}
				return res;
			}
			set {
				lock (_IsDrawingLock) {
					_IsDrawing = value;
				}
			}
		}

		/// <summary>
		/// Reads and writes the network set by Initialize, so it cannot be used before that call.
		/// </summary>
		public string NetworkName {
			get => network.Name;
			set {
				network.Name = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Each label or block toggle below redraws labels on every set, so Initialize writes their
		/// backing fields directly instead.
		/// </summary>
		public bool DrawPipeLabel {
			get => _DrawPipeLabel;
			set {
				_DrawPipeLabel = value;
				OnPropertyChanged();
				UpdateLabels();
			}
		}

		public bool DrawPipeConnectionLabel {
			get => _drawPipeConnectionLabel;
			set {
				_drawPipeConnectionLabel = value;
				OnPropertyChanged();
				UpdateLabels();
			}
		}

		public bool DrawPipeConnectionAPLabel {
			get => _drawPipeConnectionApLabel;
			set {
				_drawPipeConnectionApLabel = value;
				OnPropertyChanged();
				UpdateLabels();
			}
		}

		public bool DrawPipeConnectionStationLabel {
			get => _drawPipeConnectionStationLabel;
			set {
				_drawPipeConnectionStationLabel = value;
				OnPropertyChanged();
				UpdateLabels();
			}
		}

		public SewageUtilities.PipeLabels.LabelTextScale LabelScale {
			get => _labelScale;
			set { _labelScale = value; OnPropertyChanged(); UpdateLabels(); }
		}

		public SewageUtilities.PipeLabels.LabelTextScale LabelConnectionScale {
			get => _labelConnectionScale;
			set { _labelConnectionScale = value; OnPropertyChanged(); UpdateLabels(); }
		}

		public bool DrawShaftLabel {
			get => _DrawShaftLabel;
			set {
				_DrawShaftLabel = value;
				OnPropertyChanged();
				UpdateLabels();
			}
		}

		public bool LabelsEnabled {
			get => _labelsEnabled;
			set {
				_labelsEnabled = value;
				OnPropertyChanged();
			}
		}

		public bool DrawKSNeuBlocks {
			get => _drawKsNeuBlocks;
			set {
				_drawKsNeuBlocks = value;
				OnPropertyChanged();
				UpdateLabels();
			}
		}

		public bool DrawConnStartShaftBlocks {
			get => _drawConnStartShaftBlocks;
			set {
				_drawConnStartShaftBlocks = value;
				OnPropertyChanged();
				UpdateLabels();
			}
		}

		public NetworkStatistics Stats => _stats;

		/// <summary>
		/// Unlike most properties here, this and CurrentPipeMode raise no change notification.
		/// </summary>
		public LayoutModes CurrentMode {
			get => _currentMode; set => _currentMode = value;
		}

		public PipeDrawMode CurrentPipeMode {
			get => _currentPipeMode; set => _currentPipeMode = value;
		}

		public string ConnectionEntwaesserungsart
		{
			get
			{
				// Reads the last element of the selected connection path. It returns null when no
				// path is selected or the last element is not a pipe connection. Last() requires
				// the path to contain at least one element.
				if ((ConnectionElements.SelectedConnectionPath?.Elements.Last() is PipeConnectionWrapper pipeConnection))
				{
					return EntwaesserungConverter.ToIsybauString(pipeConnection.Pipe.Entwaesserungsart);
				}

				return null;
			}
			set
			{
				// A null or empty value leaves the pipe unchanged, but PropertyChanged is still
				// raised. A valid value is converted, stored on the path's final pipe connection,
				// and the selected main element is recalculated.
				if (!String.IsNullOrEmpty(value))
				{
					PipeWaterType entw = EntwaesserungConverter.ToWaterType(value);

					if (ConnectionElements.SelectedConnectionPath?.Elements.Last() is PipeConnectionWrapper pipeConnection)
					{
						pipeConnection.Entwaesserungsart = entw;
						RefreshCurrent();
					}
				}
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The notification for this property is raised from ConnectionElements_PropertyChanged
		/// whenever the selected path changes.
		/// </summary>
		public bool IsShaftConnection => ConnectionElements.SelectedConnectionPath?.EndElement is Shaft;

		public IEnumerable<G205_Profilart> PipeProfiles {
			get => _pipeProfiles;
			set => _pipeProfiles = value;
		}

		public IEnumerable<String> Entwasserungsart { get; set; }
		
		public IEnumerable<G200_Kantentyp> PipeTypes { get; set; }

		public IEnumerable<G305_Aufbauform> ShaftShapes {
			get => _shaftShapes;
			set => _shaftShapes = value;
		}

		public ModelElements MainElements => _mainElements;
		public ModelConnectionElements ConnectionElements => _connectionElements;

		public PathCalculationSettings PathSettings => _pathSettings;

		public IEnumerable<NamedObjectsDictionary.NetworkData> AllNetworks {
			get => _allNetworks;
			set => _allNetworks = value;
		}

		public bool AlignShaftDMPWithRoadAxis
		{
			get => _alignShaftDMPWithRoadAxis;
			set
			{
				_alignShaftDMPWithRoadAxis = value;
				OnPropertyChanged();
				UpdateLabels();
			}
		}

		public KSoptModel(PathCalculation calculator)
		{
			_mainElements = new ModelElements();
			_connectionElements = new ModelConnectionElements(_mainElements, this);
			MainElements.SelectedElementPropertyChanged += MainElements_SelectedElementPropertyChanged;
			ConnectionElements.PropertyChanged += ConnectionElements_PropertyChanged;
			ConnectionElements.SelectedConnectionElementPropertyChanged += ConnectionElements_SelectedConnectionElementPropertyChanged;
			_pathSettings = new PathCalculationSettings();
			nameUpdateManager = new NameUpdateManager(this);
			_calculation = calculator;
			// The manager needs the name manager and both element collections, so it is created
			// last.
			_refreshDataManager = new RefreshDataManager(nameUpdateManager, _mainElements, _connectionElements);

			// Kept off until Initialize has loaded the network; Initialize re-enables it without
			// triggering a refresh.
			_refreshDataManager.DisableRefresh();
			_refreshDataManager.RefreshDrawingNeeded += _refreshDataManager_RefreshDrawingNeeded;

			NetworkLine.PropertyChanged += NetworkLine_PropertyChanged;
		}

		private void _refreshDataManager_RefreshDrawingNeeded()
		{
			UpdateLabels();

		}

		private void ConnectionElements_SelectedConnectionElementPropertyChanged(SewageElementWrapper arg1, String arg2)
		{

		}

		private void ConnectionElements_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// A new selected path changes both derived properties, so both are notified, stats
				// are refreshed, and only that path is validated against the selected main
				// element.
				case "SelectedConnectionPath":
					OnPropertyChanged("IsShaftConnection");
					OnPropertyChanged("ConnectionEntwaesserungsart");
					
					RefreshStats();

					if (ConnectionElements.SelectedConnectionPath != null)
						calculation.ValidateConnectionPaths(network, MainElements.SelectedElement, new[] { ConnectionElements.SelectedConnectionPath });

					break;
			}
		}

		private void NetworkLine_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateLabels();
		}

		/// <summary>
		/// LabelsEnabled is false only while handlers run. Because handler exceptions are caught,
		/// it is always set back to true.
		/// </summary>
		private void UpdateLabels()
		{
			LabelsEnabled = false;

			try
			{
				LabelsChanged?.Invoke();
			}
			catch (Exception exc)
			{
				Debug.WriteLine("Updating labels exception: " + exc.Message);
			}

			LabelsEnabled = true;
		}

		private void ConnectionElements_SelectedMainChanged(SewageElement obj)
		{

		}

		/// <summary>
		/// Fires for any main-path wrapper, not only the selected one. A pipe's profile or drainage
		/// type change recalculates from the selected main element. A name change on any wrapper
		/// rebuilds the connection list.
		/// </summary>
		private void MainElements_SelectedElementPropertyChanged(SewageElementWrapper arg1, String arg2)
		{
			if (arg1 is PipeWrapper pipeW && (arg2 == "Profile" || arg2 == "Entwaesserungsart"))
			{
				RefreshCurrent();
			}
			else if (arg2 == "Name")
			{
				ConnectionElements.RefreshConnectionsForCurrentMainElement();
			}
		}

		/// <summary>
		/// Must be called once the network exists. Settings are copied into backing fields so that
		/// no per-setting label redraw happens. One RefreshMainElements and one LabelsChanged
		/// follow. Refresh is enabled last, so nothing before that point triggers
		/// RefreshDrawingNeeded.
		/// </summary>
		internal void Initialize(Commands comm, DrawingSettings settings, SewageNetwork network)
		{
			commands = comm;

			// CAD colors are converted channel by channel into WPF colors; the alpha channel comes
			// from Color.FromRgb.
			Teigha.Colors.Color cadColor = settings.Colors.PipeColor;
			Color pipeColor = Color.FromRgb(cadColor.Red, cadColor.Green, cadColor.Blue);
			cadColor = settings.Colors.ShaftColor;
			Color shaftColor = Color.FromRgb(cadColor.Red, cadColor.Green, cadColor.Blue);
			PipeColor = pipeColor;
			ShaftColor = shaftColor;

			this.network = network;
			CurrentMode = settings.LayoutDraw;

			_DrawPipeLabel = settings.DrawPipeLabel;
			_DrawShaftLabel = settings.DrawShaftLabel;
			_drawPipeConnectionLabel = settings.DrawConnectionPipeLabel;
			_drawPipeConnectionApLabel = settings.DrawConnectionAPLabel;
			_drawPipeConnectionStationLabel = settings.DrawConnectionStationLabel;
			_drawKsNeuBlocks = settings.DrawKSNeuBlocks;
			_drawConnStartShaftBlocks = settings.DrawConnStartShaftBlocks;
			_labelScale = settings.LabelScale;
			_labelConnectionScale = settings.LabelConnectionScale;
			_alignShaftDMPWithRoadAxis = settings.AlignShaftDMPWithRoadAxis;

			// Unsubscribing during AssignFrom stops each copied property from calling
			// UpdateLabels.
			NetworkLine.PropertyChanged -= NetworkLine_PropertyChanged;
			NetworkLine.AssignFrom(settings.NetworkLine);
			NetworkLine.PropertyChanged += NetworkLine_PropertyChanged;

			RefreshMainElements();
			LabelsChanged?.Invoke();

			// The profile choices are every G205_Profilart value except the three removed here.
			List<G205_Profilart> profiles = Enum.GetValues(typeof(G205_Profilart)).Cast<G205_Profilart>().ToList();
			profiles.Remove(G205_Profilart.andereProfilart);
			profiles.Remove(G205_Profilart.oval);
			profiles.Remove(G205_Profilart.Bogenfoermig);
			PipeProfiles = profiles;

			// Only the three drainage types KM, KR and KS are offered, converted to their Isybau
			// strings.
			Entwasserungsart = new List<String>
			{
				EntwaesserungConverter.ToIsybauString(G101_Entwaesserungsart.KM),
				EntwaesserungConverter.ToIsybauString(G101_Entwaesserungsart.KR),
				EntwaesserungConverter.ToIsybauString(G101_Entwaesserungsart.KS)
			};

			List<G305_Aufbauform> shapes = Enum.GetValues(typeof(G305_Aufbauform)).Cast<G305_Aufbauform>().ToList();
			ShaftShapes = shapes;

			List<G200_Kantentyp> pipeTypes = Enum.GetValues(typeof(G200_Kantentyp)).Cast<G200_Kantentyp>().ToList();
			// Every edge type except Leitung is offered.
			pipeTypes.Remove(G200_Kantentyp.Leitung);
			PipeTypes = pipeTypes;

			_refreshDataManager.EnableRefresh(triggerRefresh: false);
		}

		/// <summary>
		/// Elements have to be collected from network and then set into MainElements
		/// </summary>
		public void RefreshMainElements()
		{
			// ToList evaluates the network query once before the wrappers are built.
			IEnumerable<SewageElement> elements = network.GetMainPathElements().ToList();
			MainElements.SetMainElements(elements);
			// Connection counts are set only after the new wrappers exist, because SetMainElements
			// replaces the whole list.
			foreach (SewageElementWrapper elementWrapper in MainElements.Elements)
			{
				elementWrapper.RefreshConnectionCount(this);
			}

			RefreshStats();

			RedrawAll?.Invoke();

			UpdateLabels();
		}

		/// <summary>
		/// A null startElement is passed unchanged to Recalculate.
		/// </summary>
		public void RecalculatePath(SewageElement startElement = null)
		{
			calculation.Recalculate(network, PathSettings, startElement);

			// The cast works because ModelElements stores an ObservableCollection, which
			// implements IReadOnlyList.
			calculation.ValidateMainPath(network, (IReadOnlyList<SewageElementWrapper>)MainElements.Elements);

			// Connection paths are built fresh from the network for each main element. Elements
			// other than pipes and shafts give null and are skipped.
			foreach (var mainWrapper in MainElements.Elements)
			{
				var paths = getPathsForElement(mainWrapper.Element);
				if (paths != null && paths.Any())
					calculation.ValidateConnectionPaths(network, mainWrapper,paths);
			}

			// SingleRefresh keeps the wrapper property updates from raising RefreshDrawingNeeded
			// while the data is rewritten.
			SingleRefresh(() => MainElements.RefreshData());

			
			// The selected connection path is a separate object from those built above, so it is
			// validated again before its properties are refreshed.
			if (ConnectionElements.SelectedConnectionPath != null)
			{
				calculation.ValidateConnectionPaths(network, MainElements.SelectedElement, new[]{ConnectionElements.SelectedConnectionPath});
			}

			SingleRefresh(() => ConnectionElements.RefreshProperties());
		}

		

		/// <summary>
		/// CallerMemberName fills in the calling property's name when no name is given.
		/// </summary>
		private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public void RefreshStats()
		{
			Stats.Refresh(network);
		}

		/// <summary>
		/// Recalculates starting at the selected main element, then asks for only that element to
		/// be redrawn. Both receive null when nothing is selected.
		/// </summary>
		public void RefreshCurrent()
		{
			RecalculatePath(MainElements.SelectedElement?.Element);
			RedrawElement?.Invoke(MainElements.SelectedElement?.Element);
		}

		public void RefreshCurrentConnection()
		{
		}

		public void ApplySmpToRapIn()
		{
			// Requires the selected main element to be a ShaftWrapper; the cast throws for any
			// other wrapper type. SMP_Z is copied into RAP_In.
			ShaftWrapper wr = (ShaftWrapper)MainElements.SelectedElement;
			wr.RAP_In = wr.SMP_Z;
		}

		public void ApplySmpToRapOut()
		{
			ShaftWrapper wr = (ShaftWrapper)MainElements.SelectedElement;
			wr.RAP_Out = wr.SMP_Z;
		}

		public void SetConnectionPathsForCurrentElement()
		{
			ConnectionElements.RefreshConnectionsForCurrentMainElement();
		}

		/// <summary>
		/// Every connection pipe of a pipe, or every input pipe of a shaft, becomes one path named
		/// after that pipe. Each path has two elements: its start shaft wrapper first, then the
		/// pipe connection wrapper. Other element types give null.
		/// </summary>
		private IEnumerable<ConnectionInputPath> getPathsForElement(SewageElement element)
		{
			List<ConnectionInputPath> res;

			if (element is Pipe p)
			{
				var connectionPipes = network.GetConnectionPipes(p);

				res = new List<ConnectionInputPath>();

				foreach (Pipe connectionPipe in connectionPipes)
				{
					ConnectionStartShaft startShaft = network.GetConnectionStartShaft(connectionPipe);
					ConnectionInputPath inputPath = new ConnectionInputPath(network, p, connectionPipe.Name);
					inputPath.Elements = new SewageElementWrapper[]
					{
						new StartShaftConnectionWrapper(startShaft),
						new PipeConnectionWrapper(inputPath,connectionPipe)
					};

					res.Add(inputPath);
				}
			}
			else if (element is Shaft s)
			{
				var inputPipes = network.GetInputPipes(s);

				res = new List<ConnectionInputPath>();

				foreach (Pipe inputPipe in inputPipes)
				{
					ConnectionStartShaft startShaft = network.GetConnectionStartShaft(inputPipe);
					ConnectionInputPath inputPath = new ConnectionInputPath(network, s, inputPipe.Name);
					inputPath.Elements = new SewageElementWrapper[]
					{
						new StartShaftConnectionWrapper(startShaft),
						new PipeConnectionWrapper(inputPath,inputPipe)
					};

					res.Add(inputPath);
				}
			}
			else
			{
				res = null;
			}

			return res;
		}

		/// <summary>
		/// Uses the same network queries as getPathsForElement, so the counts match the number of
		/// paths built there. Elements other than pipes and shafts return 0.
		/// </summary>
		public int GetNumberOfConnectionsFor(SewageElement element)
		{
			if (element is Pipe p)
				return network.GetConnectionPipes(p).Count();
			if (element is Shaft s)
				return network.GetInputPipes(s).Count();

			return 0;
		}

		public void RefreshConnections()
		{
			foreach (var connectionInputPath in ConnectionElements.ConnectionPaths)
				connectionInputPath.RefreshName();

			// Adding and then removing a placeholder path leaves the contents as before; its only
			// effect is through the collection's own change handling.
			ConnectionElements.ConnectionPaths.Add(new ConnectionInputPath(null, null, ""));
			ConnectionElements.ConnectionPaths.RemoveAt(ConnectionElements.ConnectionPaths.Count - 1);
			OnPropertyChanged("SelectedConnectionPath");
			OnPropertyChanged("ConnectionPaths");
			UpdateLabels();
		}


		/// <summary>
		/// The manager is re-enabled only if it was enabled on entry, and never with a triggered
		/// refresh. Nested calls, or calls made before Initialize, therefore leave it disabled.
		/// </summary>
		private void SingleRefresh(Action a)
		{
			bool wasEnabled = _refreshDataManager.IsRefreshEnabled;
			_refreshDataManager.DisableRefresh();

			try { 
			a.Invoke();
			}
			finally
			{
				if (wasEnabled)
				{
				_refreshDataManager.EnableRefresh(triggerRefresh: false);
				}
			}
		}

	}
}
