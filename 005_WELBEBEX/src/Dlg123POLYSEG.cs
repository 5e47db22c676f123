/*
 * Collects the settings for placing a chosen block along the segments of the object given by
 * _iObjectOldId, then configures and runs _pComMgr.IPolySeg with them. The constructor builds a
 * fixed list of CPolySegAttribute entries and loads each one's saved settings through C123Defaults
 * under C123_POLY_SEG_REG_KEY. While the dialog is open, lstAttributeFunctions selects which entry
 * the edit controls show. StoreAttribute copies the controls back into that entry before another
 * entry is loaded. On OK the settings are saved and validated, then passed to IPolySeg in a fixed
 * order, and Go runs after the form closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C123YardXRXLib;

namespace WELBEBEX
{
	/// <summary>
	/// Zusammenfassung für Dlg123POLYSEG.
	/// </summary>
	public partial class Dlg123POLYSEG : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox cmbPrecision;
		private System.Windows.Forms.Label lblPrecision;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.TextBox txtSuffix;
		private System.Windows.Forms.Label lblSuffix;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.Label lblPrefix;
		private System.Windows.Forms.ComboBox cmbAttributes;
		private System.Windows.Forms.Label lblAttributes;
		private System.Windows.Forms.ListBox lstAttributeFunctions;
		private System.Windows.Forms.Button btnLoadBlock;
		private System.Windows.Forms.ComboBox cmbBlocks;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shared by the dialog's _Defaults and by every CPolySegAttribute, so dialog-level values
		/// and per-attribute values are kept under the same key; btnLoadBlock_Click switches
		/// _Defaults away from it only for the duration of the file dialog.
		/// </summary>
		public const string C123_POLY_SEG_REG_KEY	= "Software\\talnorio\\PolySeg";
		private const string REG_STR_BLOCK			= "LastBlock";
		private const string REG_STR_OFFSET_TYPE	= "OffsetType";
		private const string REG_STR_OFFSET_VALUE_1	= "OffsetVal0";
		private const string REG_STR_OFFSET_VALUE_2	= "OffsetVal1";
		private const string REG_STR_OFFSET_VALUE_3	= "OffsetVal2";
		private const string REG_STR_ALIGNED_ROTATION = "AlignedRotation";
		private const string REG_STR_ROTATION_PLUS_INDEX = "Rotation";	
		private const string REG_STR_LOAD_BLOCK_FILE_FIR = "PolySeg";
		/// <summary>
		/// Serves two roles: as the only entry of cmbBlocks when no block is available, and as
		/// entry 0 of cmbAttributes meaning "not assigned". Several checks compare control text
		/// against it.
		/// </summary>
		private const string STR_NO_SELECTION		= "<kein>";
		private const short C123HELP_POLY_SEG		= 25;
		private ComManager _pComMgr;
		private double[] _arCoords;
		/// <summary>
		/// Packs two numbers: bits 32 to 55 hold the part number and the low 32 bits the element
		/// number; btnOk_Click splits them for SetSource.
		/// </summary>
		private long _iObjectOldId;
		/// <summary>
		/// The attribute whose values the edit controls currently show; StoreAttribute writes the
		/// control values back into this object.
		/// </summary>
		private CPolySegAttribute _pActiveAttr = null;
		private C123Defaults _Defaults = null;
		private ArrayList _arAttributes;
		/// <summary>
		/// The three offsets are parsed in ValidateUserInput only when cmbOffsetType is not 0;
		/// otherwise they keep their previous values.
		/// </summary>
		private double _dOffset1;
		private double _dOffset2;
		private double _dOffset3;
		/// <summary>
		/// Passed to SetSource as 1 or 0.
		/// </summary>
		private bool _bTurnDirection;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel pnlPreview;
		private System.Windows.Forms.ComboBox cmbSign;
		private System.Windows.Forms.Label lblSign;
		private System.Windows.Forms.ComboBox cmbScale;
		private System.Windows.Forms.Label lblScale;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox cmbAlignRotation;
		private System.Windows.Forms.CheckBox chkAlignRotation;
		private System.Windows.Forms.TextBox txtOffset3;
		private System.Windows.Forms.Label lblOffset3;
		private System.Windows.Forms.TextBox txtOffset2;
		private System.Windows.Forms.Label lblOffset2;
		private System.Windows.Forms.TextBox txtOffset1;
		private System.Windows.Forms.Label lblOffset1;
		private System.Windows.Forms.TextBox txtSpecial;
		private System.Windows.Forms.Label lblSpecial;
		private System.Windows.Forms.ListView lstPreview;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ComboBox cmbOffsetType;

		/// <summary>
		/// Erforderlicher Designer-Konstruktor.
		/// </summary>
		public Dlg123POLYSEG(ComManager pComMgr, long iObjectOldId,  double[] arCoords)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			
			System.Console.WriteLine($"Invoked DlgPolySeg with id: {iObjectOldId}");

			_pComMgr		= pComMgr;
			_iObjectOldId	= iObjectOldId;
			_arCoords		= arCoords;
			_Defaults		= new C123Defaults();
			_Defaults.Key	= C123_POLY_SEG_REG_KEY;
			InitializeAttributes();
			// Starting with no active attribute makes the first StoreAttribute call return at
			// once, so empty controls are never copied into an attribute before one has been
			// displayed.
			_pActiveAttr = null;
			_bTurnDirection = false;
			// Seitenvorschau wegmachen.
			// Vom Layout-Manager etwas weniger Platz einfordern... :-)
			Height = Height - 264;
			return;
		}

		/// <summary>
		/// Liest die Attribute aus der Registry
		/// </summary>
		private void InitializeAttributes()
		{			
			// The third argument is the type code that CPolySegAttribute compares with numAtType;
			// for example, 6 makes Special true. The first argument is also the prefix of the
			// saved keys, e.g. "Slope_Sign". This list order is the display order and the order in
			// which btnOk_Click passes attributes to IPolySeg.
			_arAttributes = new ArrayList();
			_arAttributes.Add(new CPolySegAttribute("Numbering",  "Nummerierung", 0));
			_arAttributes.Add(new CPolySegAttribute("Descr0",     "Festtext 1",   1));
			_arAttributes.Add(new CPolySegAttribute("Descr1",     "Festtext 2",   1));
			_arAttributes.Add(new CPolySegAttribute("Descr2",     "Festtext 3",   1));
			_arAttributes.Add(new CPolySegAttribute("2dLength",   "2D-Länge des Segments", 2));
			_arAttributes.Add(new CPolySegAttribute("3dLength",   "3D-Länge des Segments", 3));
			_arAttributes.Add(new CPolySegAttribute("Slope",      "Neigung",      4));
			_arAttributes.Add(new CPolySegAttribute("DeltaZ",     "Delta Z",      5));
			_arAttributes.Add(new CPolySegAttribute("Special0",    "Spezialfeld 1",    6));
			_arAttributes.Add(new CPolySegAttribute("Special1",    "Spezialfeld 2",    6));
			// Each entry loads its own saved assignment and format settings once, when the dialog
			// is created.
			foreach(CPolySegAttribute pAttr in _arAttributes)
			{
				pAttr.ReadFromRegistry();
			}
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void Dlg123POLYSEG_Load(object sender, System.EventArgs e)
		{
			// Combo-Box mit Blocknamen füllen
			FillBlockComboBox(_Defaults.String(REG_STR_BLOCK));
			// Liste der Attribute-Funktionen füllen
			FillAttributeFunctionsList();
			// Selecting the first entry shows that attribute function in the edit controls;
			// _pActiveAttr is still null here, so nothing is stored first.
			lstAttributeFunctions.SelectedIndex = 0;
			HandleNoBlockLoaded();
			// Versatz und Drehung einlesen und anzeigen
			cmbOffsetType.SelectedIndex = _Defaults.Int(REG_STR_OFFSET_TYPE);
			// "#0.000" always shows three decimals, e.g. a stored 1.5 becomes "1.500" with the
			// current culture's decimal separator.
			txtOffset1.Text = _Defaults.Double(REG_STR_OFFSET_VALUE_1).ToString("#0.000");
			txtOffset2.Text = _Defaults.Double(REG_STR_OFFSET_VALUE_2).ToString("#0.000");
			txtOffset3.Text = _Defaults.Double(REG_STR_OFFSET_VALUE_3).ToString("#0.000");
			chkAlignRotation.Checked = _Defaults.Boolean(REG_STR_ALIGNED_ROTATION);
			// Der Checkbox ist nur im Code eingeschränkt Enabled oder Disabled!
			chkAlignRotation_CheckedChanged(null, null);
			cmbAlignRotation.SelectedIndex = _Defaults.Int(REG_STR_ROTATION_PLUS_INDEX);
		}
		// -------------------------------------------------------------------------
		// HandleNoBlockLoaded
		// -------------------------------------------------------------------------
		private void HandleNoBlockLoaded()
		{
			// The placeholder text stands for "no block". The controls that assign and format
			// block attributes are disabled then, because there are no attribute names to choose
			// from.
			bool blocksAvail = (cmbBlocks.Text != STR_NO_SELECTION);

			cmbAttributes.Enabled	= blocksAvail;
			txtValue.Enabled		= blocksAvail;
			txtPrefix.Enabled		= blocksAvail;
			txtSuffix.Enabled		= blocksAvail;
			cmbPrecision.Enabled	= blocksAvail;	
		}
		// -------------------------------------------------------------------------
		// FillBlockComboBox
		// -------------------------------------------------------------------------
		private void FillBlockComboBox(string strNewSelectedBlock)
		{
			cmbBlocks.Items.Clear();
			// Rebuilds the combo from the block names ComManager reports. The requested name is
			// selected if present. If it is not present and the name is non-empty, the block
			// definition is loaded by name and appended. For example, names {"A","B"} with request
			// "C" that loads successfully gives items A, B, C and index 2 selected. If loading
			// fails, index 0 ("A") is selected.
			ArrayList arBlocks = _pComMgr.GetBlockNames();
			int iNewSelected = -1;
			for(int i=0; i<arBlocks.Count; i++)
			{
				int iRef = cmbBlocks.Items.Add(arBlocks[i]);

				if(strNewSelectedBlock != null && (string)arBlocks[i] == strNewSelectedBlock)
				{
					iNewSelected = iRef;
				}
			}

			// An empty name means "no preselection" and never triggers loading.
			if(strNewSelectedBlock.Length != 0 && iNewSelected == -1 )
			{
				if(_pComMgr.LoadBlockDefinition(strNewSelectedBlock))
				{
					iNewSelected = cmbBlocks.Items.Add(strNewSelectedBlock);
				}
			}

			// An empty combo gets the placeholder so that index 0 below is always valid.
			if(cmbBlocks.Items.Count == 0)
			{
				cmbBlocks.Items.Add(STR_NO_SELECTION);
			}

			// Clearing left SelectedIndex at -1, so this assignment always changes the selection
			// and the attribute combo is refilled for the chosen block.
			cmbBlocks.SelectedIndex = (iNewSelected < 0) ? 0 : iNewSelected;
		}
		// -------------------------------------------------------------------------
		// FillAttributeFunctionsList
		// -------------------------------------------------------------------------
		private void FillAttributeFunctionsList()
		{
			lstAttributeFunctions.Items.Clear();
			foreach(CPolySegAttribute pAttr in _arAttributes)
			{
				// The attribute objects themselves are stored as items; the selection handler
				// casts SelectedItem back to CPolySegAttribute.
				lstAttributeFunctions.Items.Add(pAttr);
			}
		}
		// -------------------------------------------------------------------------
		// btnLoadBlock_Click
		// -------------------------------------------------------------------------
		private void btnLoadBlock_Click(object sender, System.EventArgs e)
		{
			// Uses the file dialog's own key so the last block directory is remembered separately;
			// the key is set back to the PolySeg key at the end in both the OK and the cancel
			// path.
			_Defaults.Key = ComManager.C123_FILE_DLG_REG_KEY;
			openFileDialog.InitialDirectory = _Defaults.String(REG_STR_LOAD_BLOCK_FILE_FIR);
			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string strLoadedName;
				if(_pComMgr.LoadBlockDefinition(openFileDialog.FileName, out strLoadedName))
				{
					// The loaded block is added and selected. _pActiveAttr is cleared so the
					// following selection handler does not store control values chosen for the old
					// block. The handler then redisplays the current function against the new
					// block's attribute names.
					FillBlockComboBox(strLoadedName);
					_pActiveAttr = null;
					lstAttributeFunctions_SelectedIndexChanged(sender, e);
				}
				// The directory is remembered even when loading the chosen file failed.
				_Defaults.SetString(REG_STR_LOAD_BLOCK_FILE_FIR, System.IO.Path.GetDirectoryName(openFileDialog.FileName));
			}
			_Defaults.Key		= C123_POLY_SEG_REG_KEY;
		}
		// -------------------------------------------------------------------------
		// cmbBlocks_SelectedIndexChanged
		// -------------------------------------------------------------------------
		private void cmbBlocks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Entry 0 of cmbAttributes is always the placeholder, so real attribute names start at
			// index 1. StoreAttribute and the selection handler rely on this offset.
			ArrayList arAttributes = _pComMgr.GetAttributesOfBlock(cmbBlocks.SelectedItem.ToString());
			HandleNoBlockLoaded();
			cmbAttributes.Items.Clear();
			cmbAttributes.Items.Add(STR_NO_SELECTION);
			for(int i=0; i<arAttributes.Count; i++)
			{
				cmbAttributes.Items.Add(arAttributes[i]);
			}
		}
		// -------------------------------------------------------------------------
		// lstAttributeFunctions_SelectedIndexChanged
		// -------------------------------------------------------------------------
		private void lstAttributeFunctions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Änderungen am letzten Attribut-Funktion speichern
			StoreAttribute();
			// Objekt holen
			_pActiveAttr = (CPolySegAttribute)lstAttributeFunctions.SelectedItem;
			// Attributname holen
			if(_pActiveAttr.Attr == null)
			{
				cmbAttributes.SelectedIndex = 0;
			}
			else
			{
				int i = cmbAttributes.FindStringExact(_pActiveAttr.Attr);
				// FindStringExact returns -1 when the name is not found, for example after a change of
				// block. Both -1 and 0 fall back to the placeholder, so a stored name that no
				// longer exists in the block is shown as unassigned.
				cmbAttributes.SelectedIndex = (i<=0) ? 0 : i;
			}
			// Controls versorgen
			cmbPrecision.SelectedIndex	= _pActiveAttr.Precision;
			// Prefix and suffix are shown only for functions that are neither static text nor
			// special, and sign and scale only for the types whose HasSign and HasScale are true.
			txtPrefix.Text				= _pActiveAttr.Prefix;
			txtSuffix.Text				= _pActiveAttr.Suffix;
			txtValue.Text				= _pActiveAttr.Value;
			cmbSign.SelectedIndex		= _pActiveAttr.Sign;
			cmbScale.SelectedIndex		= _pActiveAttr.ScaleInt;

			// Prefix und Suffix Controls entfernen
			lblPrefix.Visible			= (!_pActiveAttr.Static && !_pActiveAttr.Special);
			txtPrefix.Visible			= (!_pActiveAttr.Static && !_pActiveAttr.Special);
			lblSuffix.Visible			= (!_pActiveAttr.Static && !_pActiveAttr.Special);
			txtSuffix.Visible			= (!_pActiveAttr.Static && !_pActiveAttr.Special);
			// Vorzeichen und Faktor Controls entfernen
			lblSign.Visible				= _pActiveAttr.HasSign;
			cmbSign.Visible				= _pActiveAttr.HasSign;
			lblScale.Visible			= _pActiveAttr.HasScale;
			cmbScale.Visible			= _pActiveAttr.HasScale;

			// Controls sortieren		
			if(_pActiveAttr.Static == true)
			{
				// A static text function uses the value box as the text itself, placed higher at y
				// 88.
				lblValue.Text			= "Wert:";
				lblValue.Location		= new Point(168, 88);
				txtValue.Location		= new Point(248, 88);
			}
			else if(_pActiveAttr.HasCorrValue)
			{
				// Length functions (HasCorrValue) show the value box as a correction value at y
				// 136, so precision moves down to y 160 below it. All other non-static functions
				// share the y 136 slot with precision.
				lblValue.Text			= "Korrekturwert:";
				lblValue.Location		= new Point(168, 136);
				txtValue.Location		= new Point(248, 136);
			}
			else
			{
				lblValue.Text			= "Startwert:";
				lblValue.Location		= new Point(168, 136);
				txtValue.Location		= new Point(248, 136);
			}
			// Numerische Formateinstellungen verschieben
			if(_pActiveAttr.HasCorrValue)
			{
				lblPrecision.Location	= new Point(168, 160);
				cmbPrecision.Location	= new Point(248, 160);
			}
			else
			{
				lblPrecision.Location	= new Point(168, 136);
				cmbPrecision.Location	= new Point(248, 136);
			}
			// Checkboxen sichtbar/unsichtbar machen
			lblPrecision.Visible		= _pActiveAttr.Numeric;
			cmbPrecision.Visible		= _pActiveAttr.Numeric;

			// The value box is shown for non-numeric functions and for numeric ones with a
			// correction value, but never for special functions, which use txtSpecial instead.
			lblValue.Visible			= ((!_pActiveAttr.Numeric || _pActiveAttr.HasCorrValue) && !_pActiveAttr.Special);
			txtValue.Visible			= ((!_pActiveAttr.Numeric || _pActiveAttr.HasCorrValue) && !_pActiveAttr.Special);

			lblSpecial.Visible			= _pActiveAttr.Special;
			txtSpecial.Visible			= _pActiveAttr.Special;
			// Only special functions load their text into txtSpecial. For the others the box keeps
			// its last text, which StoreAttribute still copies into SpecialText; it is saved only
			// for Special types.
			if(_pActiveAttr.Special)
				txtSpecial.Text			= _pActiveAttr.SpecialText;
		}
		// -------------------------------------------------------------------------
		// ValidateUserInput
		// -------------------------------------------------------------------------
		private bool ValidateUserInput()
		{
			// Null-Block nicht zulässig!
			if(cmbBlocks.Text == STR_NO_SELECTION)
			{
				// A block must be selected; the placeholder is rejected before anything else is
				// checked.
				MessageBox.Show("Es wurde kein Block gewählt.");
				return false;
			}
			// Versatz darf kein Fremdzeichensatz sein!
			if (cmbOffsetType.SelectedIndex != 0)
			{ 
				try 
				{
					_dOffset1	= Convert.ToDouble(txtOffset1.Text);
					_dOffset2	= Convert.ToDouble(txtOffset2.Text);
					_dOffset3	= Convert.ToDouble(txtOffset3.Text);
				}
				catch 
				{
					MessageBox.Show("Versatz-Werte konnten nicht umgewandelt werden.");
					return false;
				}
			}
			// Liste Blockattribute muss eindeutig sein!
			foreach(string strOuter in cmbAttributes.Items)
			{
				// For each block attribute name, counts how many functions are assigned to it; the
				// second match fails. For example, Descr0 and Descr1 both set to "NAME" are
				// rejected. Only names present in the current block's list are checked.
				bool bFound = false;
				foreach(CPolySegAttribute pAttr in _arAttributes)
				{
					if(pAttr.Attr != null && strOuter == pAttr.Attr)
					{
						if(bFound)
						{
							MessageBox.Show("Das Attribut " + strOuter + " ist mehrfach vergeben.");
							return false;
						}
						bFound = true;
					}
				}
			}
			return true;
		}
		// -------------------------------------------------------------------------
		// btnOk_Click
		// -------------------------------------------------------------------------
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Werte letztes Attribut speichern
			StoreAttribute();
			// Defaults schreiben
			_Defaults.SetString(REG_STR_BLOCK,			cmbBlocks.Text);
			// All settings except the offset values are saved before validation, so a rejected OK
			// still keeps the assignments and combo choices.
			foreach(CPolySegAttribute pAttr in _arAttributes)
			{
				pAttr.WriteToRegistry();
			}
			_Defaults.SetInteger(REG_STR_OFFSET_TYPE,	cmbOffsetType.SelectedIndex);
			_Defaults.SetBoolean(REG_STR_ALIGNED_ROTATION, chkAlignRotation.Checked);
			_Defaults.SetInteger(REG_STR_ROTATION_PLUS_INDEX, cmbAlignRotation.SelectedIndex);

			// Eingabe validieren
			if(!ValidateUserInput()) return;
			// Offset values are saved only after validation, since only then do the fields hold
			// freshly parsed numbers.
			_Defaults.SetDouble(REG_STR_OFFSET_VALUE_1,	_dOffset1);
			_Defaults.SetDouble(REG_STR_OFFSET_VALUE_2,	_dOffset2);
			_Defaults.SetDouble(REG_STR_OFFSET_VALUE_3,	_dOffset3);
			// Reset comes before every Set call of this run.
			_pComMgr.IPolySeg.Reset();
			// Parameter im IPolySeg speichern und ausführen
			int iPartNr		= (int)((_iObjectOldId >> 32) & 0x00FFFFFF);
			int iElementNr  = (int)(_iObjectOldId & 0xFFFFFFFF);
			_pComMgr.IPolySeg.SetSource(iPartNr, iElementNr, 
				_bTurnDirection ? 1 : 0);
			_pComMgr.IPolySeg.SetBlock(cmbBlocks.Text);
			int iNumber = 0;
			// Only functions with an assigned block attribute are passed on. The conditions are
			// independent, so an attribute whose flags match several branches makes several calls.
			foreach(CPolySegAttribute pAttr in _arAttributes)
			{
				if(pAttr.Numeric && pAttr.Attr != null)
				{
					_pComMgr.IPolySeg.SetNumericAttr(pAttr.Type,
						                             pAttr.Attr, 
						                             pAttr.Prefix, 
						                             pAttr.Suffix, 
						                             pAttr.Precision, 
						                             pAttr.Sign,
													 pAttr.Scale, 
						                             pAttr.CorrValue);
				}
				if(pAttr.Static && pAttr.Attr != null)
				{
					_pComMgr.IPolySeg.SetDescr(pAttr.Attr, pAttr.Value);
				}
				if(pAttr.Numbering && pAttr.Attr != null)
				{
					// The numbering start value must be an integer. On failure the dialog stays
					// open, and the next OK starts again from Reset.
					try { iNumber = Convert.ToInt32(pAttr.Value); }
					catch 
					{
						MessageBox.Show("Startwert der Nummerierung konnte nicht umgewandelt werden.");
						return;
					}
					_pComMgr.IPolySeg.SetNumberingAttribute(pAttr.Attr, 
						                                     pAttr.Prefix, 
						                                     pAttr.Suffix, 
						                                     iNumber);
				}
				if(pAttr.Special && pAttr.Attr != null)
				{
					_pComMgr.IPolySeg.SetSpecialAttribute(pAttr.Attr, pAttr.SpecialText);
				}
			}
			_pComMgr.IPolySeg.SetOffset(cmbOffsetType.SelectedIndex,
				                         _dOffset1,
				                         _dOffset2,
				                         _dOffset3);
			if(chkAlignRotation.Checked)
			{
				// Each rotation index is a quarter turn in radians: index 1 gives π/2, 2 gives π
				// and 3 gives 3π/2.
				double dRotateToAlign = cmbAlignRotation.SelectedIndex
					 * Math.PI / 2.0;
				_pComMgr.IPolySeg.SetRotation(dRotateToAlign);
			}
			// Wenn Nullblock, dann Dialog schließen, ohne das IPolySeg was macht
			if(cmbBlocks.Text == STR_NO_SELECTION)
			{
				Close();
				return;
			}
			// The dialog closes before Go runs.
			Close();
			int iRetVal = _pComMgr.IPolySeg.Go();
		}
		// -------------------------------------------------------------------------
		// StoreAttribute
		// -------------------------------------------------------------------------
		private void StoreAttribute()
		{
			// Nothing is stored while no block is loaded, because the attribute controls are
			// disabled then and hold no valid assignment.
			if(_pActiveAttr == null || cmbBlocks.Text == STR_NO_SELECTION) return;

			// Index 0 is the placeholder, so it and no selection (-1) both map to Attr = null,
			// meaning "not assigned".
			if(cmbAttributes.SelectedIndex > 0)
			{
				_pActiveAttr.Attr		= cmbAttributes.SelectedItem.ToString();
			}
			else
			{
				_pActiveAttr.Attr		= null;
			}
			_pActiveAttr.Value			= txtValue.Text;
			_pActiveAttr.Prefix			= txtPrefix.Text;
			_pActiveAttr.Suffix			= txtSuffix.Text;
			_pActiveAttr.Precision		= cmbPrecision.SelectedIndex;
			_pActiveAttr.Sign			= cmbSign.SelectedIndex;
			// Stores the raw combo index; Scale turns it into a factor only for types with
			// HasScale.
			_pActiveAttr.ScaleInt = cmbScale.SelectedIndex;
			_pActiveAttr.SpecialText	= txtSpecial.Text;
		}
		// -------------------------------------------------------------------------
		// btnHelp_Click
		// -------------------------------------------------------------------------
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			// Passes the fixed help topic number to the host application.
			_pComMgr.IApp.CallHelp(C123HELP_POLY_SEG);
		}
		// -------------------------------------------------------------------------
		// chkAlignRotation_CheckedChanged
		// -------------------------------------------------------------------------
		private void chkAlignRotation_CheckedChanged(object sender, System.EventArgs e)
		{
			cmbAlignRotation.Enabled = chkAlignRotation.Checked;
		}
		// -------------------------------------------------------------------------
		// cmbOffsetType_SelectedIndexChanged
		// -------------------------------------------------------------------------
		private void cmbOffsetType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The three offset fields are editable only for offset types other than 0.
			txtOffset1.Enabled = cmbOffsetType.SelectedIndex != 0;
			txtOffset2.Enabled = cmbOffsetType.SelectedIndex != 0;
			txtOffset3.Enabled = cmbOffsetType.SelectedIndex != 0;

			// Types 0 to 2 label the first two offsets as station and distance, and types 3 and 4
			// as X and Y. Types 2 and 4 label the third field "Z:" instead of "Delta Z:".
			switch (cmbOffsetType.SelectedIndex) 
			{
				case 0:
					lblOffset1.Text = "Delta Station:";
					lblOffset2.Text = "Delta Abstand:";
					lblOffset3.Text = "Delta Z:";
					break;
				case 1:
					lblOffset1.Text = "Delta Station:";
					lblOffset2.Text = "Delta Abstand:";
					lblOffset3.Text = "Delta Z:";
					break;
				case 2:
					lblOffset1.Text = "Delta Station:";
					lblOffset2.Text = "Delta Abstand:";
					lblOffset3.Text = "Z:";
					break;
				case 3:
					lblOffset1.Text = "Delta X:";
					lblOffset2.Text = "Delta Y:";
					lblOffset3.Text = "Delta Z:";
					break;
				case 4:
					lblOffset1.Text = "Delta X:";
					lblOffset2.Text = "Delta Y:";
					lblOffset3.Text = "Z:";
					break;
				default:
					break;
			}
		}
	}
	// ---------------------------------------------------------------------------
	// Die für die VBDLG entwickelten CBlockAttribute-Klasse hat (bis auf ein
	// paar andere Registry-Einstellungen) genau die erforderlichen Eigenschaften.
	// Zusätzlich halten wir noch ein String-Attribut für den Spezial-Modus und
	// verbessern die CorrValue-Property (auch als String).
	// ---------------------------------------------------------------------------
	public class CPolySegAttribute : BlockAttribute
	{
		/// <summary>
		/// Sign, scale, special text and correction value extend BlockAttribute and are saved under
		/// RegString plus a suffix, for only the types that use them.
		/// </summary>
		private int _iSign;
		private int _iScale;
		private string _sSpecial;
		private double _dCorrValue;

		public CPolySegAttribute(string strRegString, string strText, int iType):
			base(strRegString, strText, iType) 
		{
			// Set after the base constructor so that later reads and writes of this attribute use
			// the PolySeg key.
			_Defaults.Key	= Dlg123POLYSEG.C123_POLY_SEG_REG_KEY;
		}
		public override bool Numeric
		{
			// Covers type codes from numAtType.Length upward, except Special, which is handled as
			// text.
			get { return (_iType >= (int)numAtType.Length) && (_iType != (int)numAtType.Special); }
		}
		public bool Special
		{
			get { return (_iType == (int)numAtType.Special); }
		}
		public int Sign
		{
			get 
			{
				return _iSign; 
			}
			set
			{
				_iSign = value;
			}
		}
		public int ScaleInt
		{
			get
			{
				return _iScale; 
			}
			set
			{
				_iScale = value;
			}
		}
		public double Scale
		{
			get
			{
				// Only slope functions scale. For them ScaleInt 0 gives 100, 1 gives 1000 and any
				// other value gives 1; all other types give 1.
				if(!HasScale)
					return 1.0;
				else
					return ((_iScale == 0) ? 100.0 : (_iScale == 1) ? 1000.0 : 1.0);
			}
		}
		public bool HasSign
		{
			get
			{
				// Sign choices apply only to slope and delta Z functions.
				return (_iType == (int)numAtType.Slope) || (_iType == (int)numAtType.DeltaZ);
			}
		}
		public bool HasScale
		{
			get
			{
				return _iType == (int)numAtType.Slope;
			}
		}
		public bool HasCorrValue
		{
			get { return (_iType == (int)numAtType.LenXy) || (_iType == (int)numAtType.LenXyz); }
		}		
		public string SpecialText
		{
			get { return _sSpecial; }
			set { _sSpecial = value; }
		}
		public double CorrValue
		{
			get
			{ 
				// Parses Value on every read and falls back to 0.0 if it is not a number. The
				// result is also kept in _dCorrValue, which WriteToRegistry saves; that field
				// changes only when this getter runs or ReadFromRegistry loads it.
				try { _dCorrValue = Convert.ToDouble(Value); }
				catch { _dCorrValue = 0.0; }
				return _dCorrValue;
			}
		}
		// -------------------------------------------------------------------------
		// ReadFromRegistry
		// -------------------------------------------------------------------------
		public override void ReadFromRegistry()
		{
			base.ReadFromRegistry();
			// Each extra setting is read only for types that use it, so unused keys are neither
			// read nor created.
			if(HasSign)
				_iSign			= _Defaults.Int(RegString + "_Sign");
			if(HasScale)
				_iScale			= _Defaults.Int(RegString + "_Scale");
			if(Special)
				_sSpecial		= _Defaults.String(RegString + "_Special");
			if(Static)
				Value			= _Defaults.String(RegString + "_Static");
			if(HasCorrValue)
			{
				// The correction value is stored as a number but shown in the value box as text
				// with two decimals; for example, 0.25 becomes "0.25".
				_dCorrValue		= _Defaults.Double(RegString + "_CorrValue");
				Value			= _dCorrValue.ToString("#0.00");
			}
			
			return;
		}
		// -------------------------------------------------------------------------
		// WriteToRegistry
		// -------------------------------------------------------------------------
		public override void WriteToRegistry()
		{
			// Mirrors ReadFromRegistry key by key, so a value written here is read back under the
			// same suffix.
			base.WriteToRegistry();
			if(HasSign)
				_Defaults.SetInteger(RegString + "_Sign",	_iSign);
			if(HasScale)
				_Defaults.SetInteger(RegString + "_Scale",	_iScale);
			if(Special)
				_Defaults.SetString(RegString + "_Special",	_sSpecial);
			if(Static)
				_Defaults.SetString(RegString + "_Static",	Value);
			if(HasCorrValue)
			{
				_Defaults.SetDouble(RegString + "_CorrValue",	_dCorrValue);
			}
		}
	}
}
