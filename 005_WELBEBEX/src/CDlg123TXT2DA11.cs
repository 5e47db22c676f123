#define DEBUG

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;

namespace WELBEBEX
{
    public class CDlg123TXT2DA11 : System.Windows.Forms.Form
    {
        [DllImport("user32", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        private string m_strFileIn;
        private string m_strFileOut;
        private C123Defaults m_Defaults;
        private C123Defaults m_DefaultsREB;

        private const string C123_RN_REB_DA11_START_WITH_PAGE = "Int_DA11_Start_With_Page_Number"; // 1 - 9999

        private const int WM_SETREDRAW = 0x000B;
        private const int WM_USER = 0x0400;
        private const int EM_GETEVENTMASK = (WM_USER + 59);
        private const int EM_SETEVENTMASK = (WM_USER + 69);

#pragma warning disable CS8618 // fields initialized in InitializeComponent() via designer
        private System.Windows.Forms.ComboBox cmbValueColumn;
        private System.Windows.Forms.CheckBox chkIgnoreFirstLine;
        private System.Windows.Forms.ComboBox cmbFactorColumn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox rtbInput;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;
        private System.Windows.Forms.SaveFileDialog dlgSaveFile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbPosColumn;
#pragma warning restore CS8618

        private System.ComponentModel.Container components = null;

        public CDlg123TXT2DA11()
        {
            InitializeComponent();
            m_Defaults = new C123Defaults();
            m_Defaults.Key = "Software\\talnorio\\TXT2DA11";

            m_DefaultsREB = new C123Defaults();
            m_DefaultsREB.Key = "Software\\talnorio\\REB";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDlg123TXT2DA11));
            this.rtbInput = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbFactorColumn = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbValueColumn = new System.Windows.Forms.ComboBox();
            this.cmbPosColumn = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chkIgnoreFirstLine = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtbInput
            // 
            this.rtbInput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbInput.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbInput.Location = new System.Drawing.Point(2, 195);
            this.rtbInput.Name = "rtbInput";
            this.rtbInput.ReadOnly = true;
            this.rtbInput.Size = new System.Drawing.Size(523, 216);
            this.rtbInput.TabIndex = 0;
            this.rtbInput.Text = "";
            this.rtbInput.WordWrap = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(143, 21);
            this.label2.TabIndex = 10;
            this.label2.Text = "Eingabe-Datei:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(423, 26);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(95, 23);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "DA11 Speichern";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(423, 60);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(95, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Schliessen";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(307, 26);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(95, 23);
            this.btnBrowse.TabIndex = 7;
            this.btnBrowse.Text = "Durchsuchen";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(9, 27);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(287, 20);
            this.txtPath.TabIndex = 6;
            this.txtPath.Text = "";
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.DefaultExt = "*.txt";
            this.dlgOpenFile.Filter = "TXT Dateien|*.txt|Alle Dateien|*.*";
            // 
            // dlgSaveFile
            // 
            this.dlgSaveFile.DefaultExt = "d11";
            this.dlgSaveFile.Filter = "DA11 Dateien|*.d11|Alle Dateien|*.*";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbFactorColumn);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cmbValueColumn);
            this.groupBox1.Controls.Add(this.cmbPosColumn);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(20, 60);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(239, 119);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Spalten ";
            // 
            // cmbFactorColumn
            // 
            this.cmbFactorColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFactorColumn.Items.AddRange(new object[] {
            "1. Spalte",
            "2. Spalte",
            "3. Spalte",
            "4. Spalte",
            "5. Spalte",
            "6. Spalte",
            "7. Spalte",
            "8. Spalte",
            "9. Spalte",
            "10. Spalte",
            "11. Spalte",
            "12. Spalte",
            "13. Spalte",
            "14. Spalte",
            "15. Spalte",
            "16. Spalte"});
            this.cmbFactorColumn.Location = new System.Drawing.Point(120, 82);
            this.cmbFactorColumn.Name = "cmbFactorColumn";
            this.cmbFactorColumn.Size = new System.Drawing.Size(97, 21);
            this.cmbFactorColumn.TabIndex = 29;
            this.cmbFactorColumn.SelectedIndexChanged += new System.EventHandler(this.cmbFactorColumn_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 20);
            this.label1.TabIndex = 28;
            this.label1.Text = "Faktor:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbValueColumn
            // 
            this.cmbValueColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbValueColumn.Items.AddRange(new object[] {
            "1. Spalte",
            "2. Spalte",
            "3. Spalte",
            "4. Spalte",
            "5. Spalte",
            "6. Spalte",
            "7. Spalte",
            "8. Spalte",
            "9. Spalte",
            "10. Spalte",
            "11. Spalte",
            "12. Spalte",
            "13. Spalte",
            "14. Spalte",
            "15. Spalte",
            "16. Spalte"});
            this.cmbValueColumn.Location = new System.Drawing.Point(120, 54);
            this.cmbValueColumn.Name = "cmbValueColumn";
            this.cmbValueColumn.Size = new System.Drawing.Size(97, 21);
            this.cmbValueColumn.TabIndex = 27;
            this.cmbValueColumn.SelectedIndexChanged += new System.EventHandler(this.cmbValueColumn_SelectedIndexChanged);
            // 
            // cmbPosColumn
            // 
            this.cmbPosColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPosColumn.Items.AddRange(new object[] {
            "1. Spalte",
            "2. Spalte",
            "3. Spalte",
            "4. Spalte",
            "5. Spalte",
            "6. Spalte",
            "7. Spalte",
            "8. Spalte",
            "9. Spalte",
            "10. Spalte",
            "11. Spalte",
            "12. Spalte",
            "13. Spalte",
            "14. Spalte",
            "15. Spalte",
            "16. Spalte"});
            this.cmbPosColumn.Location = new System.Drawing.Point(120, 26);
            this.cmbPosColumn.Name = "cmbPosColumn";
            this.cmbPosColumn.Size = new System.Drawing.Size(97, 21);
            this.cmbPosColumn.TabIndex = 26;
            this.cmbPosColumn.SelectedIndexChanged += new System.EventHandler(this.cmbPosColumn_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(19, 54);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(66, 20);
            this.label6.TabIndex = 19;
            this.label6.Text = "Menge:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(19, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 20);
            this.label3.TabIndex = 14;
            this.label3.Text = "Positionsnummer:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkIgnoreFirstLine
            // 
            this.chkIgnoreFirstLine.Location = new System.Drawing.Point(301, 155);
            this.chkIgnoreFirstLine.Name = "chkIgnoreFirstLine";
            this.chkIgnoreFirstLine.Size = new System.Drawing.Size(141, 24);
            this.chkIgnoreFirstLine.TabIndex = 16;
            this.chkIgnoreFirstLine.Text = "Erste Zeile ignorieren";
            this.chkIgnoreFirstLine.CheckedChanged += new System.EventHandler(this.chkIgnoreFirstLine_CheckedChanged);
            // 
            // CDlg123TXT2DA11
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(527, 413);
            this.Controls.Add(this.chkIgnoreFirstLine);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.rtbInput);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(535, 412);
            this.Name = "CDlg123TXT2DA11";
            this.Text = "TXT in DA11 umwandeln";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            if (dlgOpenFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_strFileIn = dlgOpenFile.FileName;
                txtPath.Text = m_strFileIn;
                m_Defaults.SetString("Last_Filename", m_strFileIn);
                btnSave.Enabled = (m_strFileIn.Length > 0);
                LoadInputFile();
                ColorizeLines();
            }
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            dlgSaveFile.FileName = System.IO.Path.GetFileNameWithoutExtension(m_strFileIn);

            if (dlgSaveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_strFileOut = dlgSaveFile.FileName;

                System.IO.StreamWriter outputFile;

                try
                {
                    outputFile = new System.IO.StreamWriter(m_strFileOut);
                }
                catch
                {
                    MessageBox.Show("Ein Fehler ist aufgetreten!" + "\n" + "Datei konnte nicht gespeichert werden.");
                    return;
                }

                // Verarbeite Datei
                Hashtable htItems = new Hashtable();

                int iLines = rtbInput.Lines.Length;
                int iPageNumber = m_DefaultsREB.Int(C123_RN_REB_DA11_START_WITH_PAGE) + 1;

                if (iPageNumber <= 0 || iPageNumber > 9999) iPageNumber = 1;

                char cDA11Letter = 'A';
                cDA11Letter--;

                for (int iLine = 0; iLine < iLines; iLine++)
                {
                    string strLine = rtbInput.Lines[iLine];
                    char[] chLine = strLine.ToCharArray();

                    int iCharIndex = 0;
                    int iColIndex = 0;
                    int iPosStart = -1;
                    int iPosLen = 0;
                    int iValueStart = -1;
                    int iValueLen = 0;
                    int iFakStart = -1;
                    int iFakLen = 0;

                    while (iCharIndex < chLine.Length && (chLine[iCharIndex] == ' ' || chLine[iCharIndex] == '\t'))
                    {
                        iCharIndex++;
                    }

                    while (iCharIndex < chLine.Length)
                    {
                        if (
                            (iCharIndex == 0 || chLine[iCharIndex - 1] == ' ' || chLine[iCharIndex - 1] == '\t')
                            &&
                            chLine[iCharIndex] != ' ' && chLine[iCharIndex] != '\t'
                        )
                        {
                            if (iColIndex == cmbPosColumn.SelectedIndex)
                            {
                                iPosStart = iCharIndex;
                            }

                            if (iColIndex == cmbValueColumn.SelectedIndex)
                            {
                                iValueStart = iCharIndex;
                            }

                            if (iColIndex == cmbFactorColumn.SelectedIndex)
                            {
                                iFakStart = iCharIndex;
                            }

                            if (iPosStart >= 0 && iPosLen == 0) iPosLen = iCharIndex - iPosStart;
                            if (iValueStart >= 0 && iValueLen == 0) iValueLen = iCharIndex - iValueStart;
                            if (iFakStart >= 0 && iFakLen == 0) iFakLen = iCharIndex - iFakStart;

                            iColIndex++;
                        }

                        iCharIndex++;
                    }

                    if (iPosStart >= 0 && iPosLen == 0) iPosLen = iCharIndex - iPosStart;
                    if (iValueStart >= 0 && iValueLen == 0) iValueLen = iCharIndex - iValueStart;
                    if (iFakStart >= 0 && iFakLen == 0) iFakLen = iCharIndex - iFakStart;

                    string? strVar = null;
                    double dVal = double.MinValue;
                    int iFak = int.MinValue;

                    if (iLine > 0 || !chkIgnoreFirstLine.Checked)
                    {
                        if (iPosStart >= 0 && iPosLen > 0)
                        {
                            strVar = strLine.Substring(iPosStart, iPosLen).Trim();
                        }

                        if (iValueStart >= 0&& iValueLen > 0)
                        {
                            int iStart, iLength;

                            ExtractValue(strLine.Substring(iValueStart, iValueLen), out dVal, out iStart, out iLength);
                        }

                        if (iFakStart >= 0 && iFakLen > 0)
                        {
                            int iStart, iLength;

                            ExtractValue(strLine.Substring(iFakStart, iFakLen), out iFak, out iStart, out iLength);
                        }

                        if (strVar != null && dVal != double.MinValue)
                        {
                            if (htItems.ContainsKey(strVar))
                            {
                                htItems[strVar] = (double)htItems[strVar] + (dVal * (iFak == int.MinValue ? 1 : iFak));
                            }
                            else
                            {
                                htItems.Add(strVar, dVal * (iFak == int.MinValue ? 1 : iFak));
                            }
                        }
                    }
                }

                // Erzeuge DA11 Datei
                foreach (DictionaryEntry de in htItems)
                {
                    GetNextDA11Letter(ref cDA11Letter, ref iPageNumber);

                    string strDA11 = "11" +
                            ((string)de.Key).PadLeft(8) +
                            "  Z                  " +
                            (((double)de.Value) * 1000.0).ToString("0", CultureInfo.InvariantCulture).PadLeft(9) +
                            "=                            " +
                            iPageNumber.ToString("#0000") +
                            cDA11Letter.ToString() + "0";

                    outputFile.WriteLine(strDA11);
                }

                outputFile.Close();

                m_DefaultsREB.SetInteger(C123_RN_REB_DA11_START_WITH_PAGE, iPageNumber);

                MessageBox.Show("Datei wurde gespeichert!");
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            m_Defaults.SetInteger("Pos_Column", cmbPosColumn.SelectedIndex);
            m_Defaults.SetInteger("Value_Column", cmbValueColumn.SelectedIndex);
            m_Defaults.SetInteger("Factor_Column", cmbFactorColumn.SelectedIndex);
            m_Defaults.SetInteger("Form_Width", this.Size.Width);
            m_Defaults.SetInteger("Form_Height", this.Size.Height);
            m_Defaults.SetInteger("Bool_Ingore_1st_Line", chkIgnoreFirstLine.Checked ? 1 : 0);

            Close();
        }

        private void frmMain_Load(object sender, System.EventArgs e)
        {
            int iWidth = m_Defaults.Int("Form_Width");
            int iHeight = m_Defaults.Int("Form_Height");
            if (iWidth > 0 && iHeight > 0) this.Size = new Size(iWidth, iHeight);

            m_strFileIn = m_Defaults.String("Last_Filename");
            txtPath.Text = m_strFileIn;
            btnSave.Enabled = (m_strFileIn.Length > 0);

            cmbPosColumn.SelectedIndex = m_Defaults.Int("Pos_Column");
            cmbValueColumn.SelectedIndex = m_Defaults.Int("Value_Column");
            cmbFactorColumn.SelectedIndex = m_Defaults.Int("Factor_Column");

            chkIgnoreFirstLine.Checked = (m_Defaults.Int("Bool_Ingore_1st_Line") != 0);

            rtbInput.BackColor = Color.White;

            LoadInputFile();
            ColorizeLines();
        }

        private int LoadInputFile()
        {
            if (m_strFileIn == null || m_strFileIn.Length == 0) return 0;

            try
            {
                rtbInput.LoadFile(m_strFileIn, RichTextBoxStreamType.PlainText);
            }
            catch (Exception ex)
            {
#if DEBUG
                System.Diagnostics.Debug.WriteLine(ex.Message);
#endif
                return 0;
            }

            return 1;
        }

        private void ColorizeLines()
        {
            IntPtr iptrORIGEN = IntPtr.Zero;

            try
            {
                SendMessage(rtbInput.Handle, WM_SETREDRAW, 0, IntPtr.Zero);

                iptrORIGEN = SendMessage(rtbInput.Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);

                int iLines = rtbInput.Lines.Length;
                int iLineStart = 0;

                for (int iLine = 0; iLine < iLines; iLine++)
                {
                    string strLine = rtbInput.Lines[iLine];

                    rtbInput.SelectionStart = iLineStart;
                    rtbInput.SelectionLength = strLine.Length;
                    rtbInput.SelectionColor = Color.DarkGray;

                    char[] chLine = strLine.ToCharArray();

                    int iCharIndex = 0;
                    int iColIndex = 0;
                    int iPosStart = -1;
                    int iPosLen = 0;
                    int iValueStart = -1;
                    int iValueLen = 0;
                    int iFakStart = -1;
                    int iFakLen = 0;

                    while (iCharIndex < chLine.Length && (chLine[iCharIndex] == ' ' || chLine[iCharIndex] == '\t'))
                    {
                        iCharIndex++;
                    }

                    while (iCharIndex < chLine.Length)
                    {
                        if (
                            (iCharIndex == 0 || chLine[iCharIndex - 1] == ' ' || chLine[iCharIndex - 1] == '\t')
                            &&
                            chLine[iCharIndex] != ' ' && chLine[iCharIndex] != '\t'
                        )
                        {
                            if (iColIndex == cmbPosColumn.SelectedIndex)
                            {
                                iPosStart = iCharIndex;
                            }

                            if (iColIndex == cmbValueColumn.SelectedIndex)
                            {
                                iValueStart = iCharIndex;
                            }

                            if (iColIndex == cmbFactorColumn.SelectedIndex)
                            {
                                iFakStart = iCharIndex;
                            }

                            if (iPosStart >= 0 && iPosLen == 0) iPosLen = iCharIndex - iPosStart;
                            if (iValueStart >= 0 && iValueLen == 0) iValueLen = iCharIndex - iValueStart;
                            if (iFakStart >= 0 && iFakLen == 0) iFakLen = iCharIndex - iFakStart;

                            iColIndex++;
                        }

                        iCharIndex++;
                    }

                    if (iPosStart >= 0 && iPosLen == 0) iPosLen = iCharIndex - iPosStart;
                    if (iValueStart >= 0 && iValueLen == 0) iValueLen = iCharIndex - iValueStart;
                    if (iFakStart >= 0 && iFakLen == 0) iFakLen = iCharIndex - iFakStart;

                    if (iLine > 0 || !chkIgnoreFirstLine.Checked)
                    {
                        // POSNO

                        if (iPosStart >= 0 && iPosLen > 0)
                        {
                            rtbInput.SelectionStart = iPosStart + iLineStart;
                            rtbInput.SelectionLength = iPosLen;
                            rtbInput.SelectionColor = Color.Black;
                        }

                        // VALUE COLUMN

                        if (iValueStart >= 0 && iValueLen > 0)
                        {
                            double dValue;
                            int iStart, iLength;

                            ExtractValue(strLine.Substring(iValueStart, iValueLen), out dValue, out iStart, out iLength);

                            rtbInput.SelectionStart = iValueStart + iStart + iLineStart;
                            rtbInput.SelectionLength = iLength;
                            rtbInput.SelectionColor = Color.Blue;
                        }

                        // FACTOR COLUMN

                        if (iFakStart >= 0 && iFakLen > 0)
                        {
                            int iValue;
                            int iStart, iLength;

                            ExtractValue(strLine.Substring(iFakStart, iFakLen), out iValue, out iStart, out iLength);

                            rtbInput.SelectionStart = iFakStart + iStart + iLineStart;
                            rtbInput.SelectionLength = iLength;
                            rtbInput.SelectionColor = Color.Cyan;
                        }
                    }

                    iLineStart += (strLine.Length + 1);
                }

                rtbInput.SelectionLength = 0;
            }
            finally
            {
                SendMessage(rtbInput.Handle, EM_SETEVENTMASK, 0, iptrORIGEN);
                SendMessage(rtbInput.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
            }
                
            Refresh();
        }

        private void cmbPosColumn_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ColorizeLines();
        }

        private void cmbValueColumn_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ColorizeLines();
        }

        private void cmbFactorColumn_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ColorizeLines();
        }

        private void chkIgnoreFirstLine_CheckedChanged(object sender, System.EventArgs e)
        {
            ColorizeLines();
        }

        // "Double"
        private void ExtractValue(string strIn, out double dValue, out int iStart, out int iLength)
        {
            dValue = 0;
            iStart = -1;
            iLength = 0;

            int iLen = strIn.Length;
            char[] ch = strIn.ToCharArray();
            int iIndex = 0;

            while (iIndex < iLen)
            {
                if (iStart < 0 && ((ch[iIndex] >= '0' && ch[iIndex] <= '9') || ch[iIndex] == '+' || ch[iIndex] == '-' || ch[iIndex] == '.'))
                {
                    iStart = iIndex;
                }

                if (iStart >= 0 && iIndex > iStart && ((ch[iIndex] < '0' || ch[iIndex] > '9') && ch[iIndex] != '.'))
                {
                    iLength = iIndex - iStart;
                    double.TryParse(strIn.Substring(iStart, iLength), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue);
                    return;
                }

                iIndex++;
            }

            if (iStart >= 0)
            {
                iLength = iLen - iStart;
                double.TryParse(strIn.Substring(iStart, iLength), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue);
            }
        }

        // "Integer"
        private void ExtractValue(string strIn, out int iValue, out int iStart, out int iLength)
        {
            iValue = 0;
            iStart = -1;
            iLength = 0;

            int iLen = strIn.Length;
            char[] ch = strIn.ToCharArray();
            int iIndex = 0;

            while (iIndex < iLen)
            {
                if (iStart < 0 && (ch[iIndex] >= '0' && ch[iIndex] <= '9'))
                {
                    iStart = iIndex;
                }

                if (iStart >= 0 && (ch[iIndex] < '0' || ch[iIndex] > '9'))
                {
                    iLength = iIndex - iStart;
                    iValue = Convert.ToInt32(strIn.Substring(iStart, iLength));
                    return;
                }

                iIndex++;
            }

            if (iStart >= 0)
            {
                iLength = iLen - iStart;
                int.TryParse(strIn.Substring(iStart, iLength), out iValue);
            }
        }

        private void GetNextDA11Letter(ref char cLetter, ref int iPageNumber)
        {
            switch (cLetter)
            {
                case 'H':
                    cLetter = 'K';
                    break;
                case 'N':
                    cLetter = 'P';
                    break;
                case 'R':
                    cLetter = 'T';
                    break;
                case 'Z':
                    cLetter = 'A';
                    iPageNumber++;
                    if (iPageNumber > 9999) iPageNumber = 1;
                    break;
                default:
                    cLetter++;
                    break;
            }
        }
    }
}
