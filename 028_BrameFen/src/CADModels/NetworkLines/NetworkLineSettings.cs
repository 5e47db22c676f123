/*
 * Holds switches for whether the SMP and DMP network lines are drawn and which kinds of points
 * feed the SMP line, raising change notifications through Notify. The constructor subscribes the
 * object to its own PropertyChanged, so each raised change re-runs a check that keeps IsDrawnSMP
 * from staying on while no point kind is selected.
 */
using System.ComponentModel;

namespace BrameFen.CADModels.NetworkLines;
public class NetworkLineSettings : Notify
{
	private bool _drawSmp;
	private bool _drawSmp2;
	private bool _drawKmp;
	private bool _drawLhp;
	private bool _drawRap;
	private bool _isDrawnDmp;
	private bool _isDrawnSmp;
	public bool DrawSMP { get => _drawSmp; set => OnPropertyChanged(() => _drawSmp = value); }
	public bool DrawSMP2 { get => _drawSmp2; set => OnPropertyChanged(() => _drawSmp2 = value); }
	public bool DrawRAP { get => _drawRap; set => OnPropertyChanged(() => _drawRap = value); }
	public bool DrawLHP { get => _drawLhp; set => OnPropertyChanged(() => _drawLhp = value); }
	public bool DrawKMP { get => _drawKmp; set => OnPropertyChanged(() => _drawKmp = value); }
	public bool IsDrawnSMP { get => _isDrawnSmp; set => OnPropertyChanged(() => _isDrawnSmp = value); }
	public bool IsDrawnDMP { get => _isDrawnDmp; set => OnPropertyChanged(() => _isDrawnDmp = value); }
	public NetworkLineSettings()
	{
		PropertyChanged += NetworkLineSettings_PropertyChanged;
	}

	private void NetworkLineSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		// Turning IsDrawnSMP on while every point flag is off switches DrawSMP on; clearing the
		// last point flag while the line is drawn switches IsDrawnSMP off instead.
		bool forceDraw = e.PropertyName == nameof(IsDrawnSMP);
		checkActive(forceDraw);
	}

	private void checkActive(bool forceDraw = false)
	{
		bool smpAnyChecked = DrawSMP || DrawSMP2 || DrawRAP || DrawLHP || DrawKMP;
		if (IsDrawnSMP && !smpAnyChecked)
		{
			if (forceDraw)
			{
				DrawSMP = true;
			}
			else
			{
				IsDrawnSMP = false;
			}
		}
	}

	public void AssignFrom(NetworkLineSettings source)
	{
		DrawSMP = source.DrawSMP;
		DrawSMP2 = source.DrawSMP2;
		IsDrawnDMP = source.IsDrawnDMP;
		DrawRAP = source.DrawRAP;
		DrawLHP = source.DrawLHP;
		DrawKMP = source.DrawKMP;
		// Because this assignment comes after the point flags, the check it triggers sees the
		// copied flags rather than the old ones.
		IsDrawnSMP = source.IsDrawnSMP;
	}

	public NetworkLineSettings Clone()
	{
		NetworkLineSettings lel = new();
		lel.AssignFrom(this);
		return lel;
	}
}
