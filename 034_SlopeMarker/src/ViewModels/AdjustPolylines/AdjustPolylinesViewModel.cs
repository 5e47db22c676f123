using Bricscad.ApplicationServices;
using SlopeMarker.Markings.Services;
using SlopeMarker.ViewModels.SlopeView;
using Teigha.DatabaseServices;

namespace SlopeMarker.ViewModels.AdjustPolylines;

/// <summary>
/// Behind AdjustPolylinesView: the left edge stays highlighted while the window is open; the user can
/// swap the sides and break closed edges at a common start.
/// </summary>
public class AdjustPolylinesViewModel : Notify, IDisposable
{
	private readonly AdjustPolylinesSource source;
	private readonly Document doc;

	public RelayCommand SwitchLeftRight { get; }
	public RelayCommand BreakClosed { get; }

	public AdjustPolylinesViewModel(AdjustPolylinesSource source, Document doc)
	{
		this.source = source;
		this.doc = doc;
		SwitchLeftRight = new RelayCommand(() =>
		{
			Highlight(false);
			source.SwitchLeftRight();
			Highlight(true);
		});
		BreakClosed = new RelayCommand(() =>
		{
			Highlight(false);
			(source.LeftId, source.RightId) = AdjustClosedPolylinesService.Adjust(doc, source.LeftId, source.RightId);
			Highlight(true);
		});
		Highlight(true);
	}

	private void Highlight(bool on)
	{
		using var tw = doc.StartTransaction();
		var e = tw.GetObjectRead<Entity>(source.LeftId);
		if (on) e.Highlight(); else e.Unhighlight();
	}

	public void Dispose() => Highlight(false);
}
