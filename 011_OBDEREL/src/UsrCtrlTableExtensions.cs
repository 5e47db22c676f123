/*
 * Shows and edits two lengths of a section held by an options object. Initialize keeps the
 * options. DisplayTableExtensions copies the section's DescriptionLength and TailLength into
 * txtLeft and txtRight. StoreTableExtensions parses both boxes back into the section. Initialize
 * must run before the other two, since both reach the section through the kept options.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Interop.C123YardXRXLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL;

[DesignerGenerated]
public partial class UsrCtrlTableExtensions : UserControl
{
	private IContainer components;

	private Label _lblCaption;

	private TextBox _txtLeft;

	private Label _lblLeft;

	private TextBox _txtRight;

	private Label _lblRight;

	private ToolTip _ttip;

	/// <summary>
	/// Set only by Initialize; both Display and Store read the section through its ISect.
	/// </summary>
	private C123SECTOPT _Opt;

	internal virtual Label lblCaption
	{
		get
		{
			return _lblCaption;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_lblCaption = value;
		}
	}

	internal virtual TextBox txtLeft
	{
		get
		{
			return _txtLeft;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_txtLeft = value;
		}
	}

	internal virtual Label lblLeft
	{
		get
		{
			return _lblLeft;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_lblLeft = value;
		}
	}

	internal virtual TextBox txtRight
	{
		get
		{
			return _txtRight;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_txtRight = value;
		}
	}

	internal virtual Label lblRight
	{
		get
		{
			return _lblRight;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_lblRight = value;
		}
	}

	internal virtual ToolTip ttip
	{
		get
		{
			return _ttip;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_ttip = value;
		}
	}

	public UsrCtrlTableExtensions()
	{
		InitializeComponent();
	}

	public void Initialize(ref C123SECTOPT opt)
	{
		_Opt = opt;
	}

	public void DisplayTableExtensions()
	{
		Co123Sect iSect = (Co123Sect)_Opt.ISect;
		// Both lengths are formatted with the shared C123SECTOPT.OffsetFormat, so the two boxes
		// use the same number style.
		txtLeft.Text = iSect.DescriptionLength.ToString(C123SECTOPT.OffsetFormat);
		txtRight.Text = iSect.TailLength.ToString(C123SECTOPT.OffsetFormat);
	}

	public void StoreTableExtensions()
	{
		Co123Sect iSect = (Co123Sect)_Opt.ISect;
		iSect.DescriptionLength = Conversions.ToDouble(txtLeft.Text);
		iSect.TailLength = Conversions.ToDouble(txtRight.Text);
	}
}
