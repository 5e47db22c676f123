/*
 * Defines a fixed-size Windows Forms dialog for activating licensed modules. It has a tab for
 * online login, a tab for exchanging a request code and an activation code, and a group of eight
 * module rows showing expiry dates. The form holds almost no logic: it exposes its controls
 * through IActivationView getters so other code can fill in texts, attach click handlers and show
 * errors. ActivationMode maps both ways onto the selected tab. Every getter returns a field that
 * InitializeComponent creates, so the constructor must run InitializeComponent before anything
 * else.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;

using Manager;

namespace Manager
{
	/// <summary>
	/// Hands out the live control instances rather than copies of their values, so whatever a
	/// caller changes on a returned control shows up on screen at once.
	/// </summary>
	internal class ActivationView : Form, IActivationView
	{
		/// <summary>
		/// Owns the two ErrorProviders, which are created with it as their container; Dispose
		/// releases it.
		/// </summary>
		private IContainer components;

		private TabControl tabControlActivation;
		private TabPage tabPageOnline;
		private TabPage tabPageOffline;

		private TextBox textBoxPassword;
		private TextBox textBoxUsername;
		private TextBox textBoxActivation;
		private TextBox textBoxRequest;

		private Button buttonRequestCopy;
		private Button buttonActivateOnline;
		private Button buttonActivationPaste;
		private Button buttonActivateOffline;
		private Button buttonClose;

		private GroupBox groupBox1;

		private Label labelDays8;
		private Label labelModule8;
		private Label labelDays7;
		private Label labelModule7;
		private Label labelDays6;
		private Label labelModule6;
		private Label labelDays5;
		private Label label24;
		private Label labelModule5;
		private Label labelDays4;
		private Label labelModule4;
		private Label labelDays3;
		private Label labelModule3;
		private Label labelDays2;
		private Label labelModule2;
		private Label labelDays1;
		private Label label9;
		private Label label8;
		private Label labelModule1;
		private Label label3;
		private Label label4;
		private Label label6;
		private Label label5;
		private Label label2;
        private Label label27;

        private TextBox textBoxModule8;
		private TextBox textBoxModule7;
		private TextBox textBoxModule6;
		private TextBox textBoxModule5;
		private TextBox textBoxModule4;
		private TextBox textBoxModule3;
		private TextBox textBoxModule2;
		private TextBox textBoxModule1;

        private PictureBox pictureBox2;
		private PictureBox pictureBoxLogo;
		private PictureBox pictureBox4;
        private PictureBox pictureBox8;
        private PictureBox pictureBox7;
        private PictureBox pictureBox6;
        private PictureBox pictureBox5;
        private PictureBox pictureBox3;
		private PictureBox pictureBox1;
		private PictureBox pictureBoxOnlineUsername;
		private PictureBox pictureBoxOnlinePassword;
		private PictureBox pictureBoxOfflineAKey;
		/// <summary>
		/// Bottom-left version text, written only through the Version setter.
		/// </summary>
		private Label labelVersion;
		/// <summary>
		/// Borderless, read-only, multiline greeting block in the top-left corner; nothing outside
		/// InitializeComponent touches it.
		/// </summary>
		private TextBox textBox2;

        /// <summary>
        /// Each tab has an info label on its bottom row, at the same height as its info picture
        /// box, for status text set by the caller.
        /// </summary>
        private Label labelOnlineInfo;
        private Label labelOfflineInfo;
        private CheckBox checkBoxAutoconnect;

        /// <summary>
        /// There is one ErrorProvider per tab, so errors on the online and offline tabs can be set
        /// and cleared independently.
        /// </summary>
        private ErrorProvider errorProviderLabelOnline;
        private ErrorProvider errorProviderLabelOffline;
        private PictureBox pictureBoxOfflineLabelInfo;
        private PictureBox pictureBoxOnlineLabelInfo;


        /// <summary>
        /// The checkbox caption is set after InitializeComponent because the checkbox does not
        /// exist before that call; it replaces the designer caption.
        /// </summary>
        public ActivationView()
		{
			InitializeComponent();
            checkBoxAutoconnect.Text = "Direkt Verbindung";
        }

        /// <summary>
        /// Reads and writes only the tab selection. Reading reports OFFLINE for any tab other than
        /// the online one, and setting any value other than ONLINE selects the offline tab.
        /// </summary>
        public ActivationMode ActivationMode
        {
            get
            {
                if (tabControlActivation.SelectedTab == tabPageOnline)
                    return ActivationMode.ONLINE;
                else            
                    return ActivationMode.OFFLINE;
            }
            set
            {
                if (value == ActivationMode.ONLINE)
                    tabControlActivation.SelectedTab = tabPageOnline;
                else
                    tabControlActivation.SelectedTab = tabPageOffline;
            }
        }

        /// <summary>
        /// The online activate, offline activate, paste and copy buttons get no Click handler in
        /// this class, so they do nothing until a caller subscribes.
        /// </summary>
        public Button Button_ActivateOffline
        {
            get
            {
                return this.buttonActivateOffline;
            }
        }

        public Button Button_ActivateOnline
        {
            get
            {
                return this.buttonActivateOnline;
            }
        }

        public Button Button_ActivationPaste
        {
            get
            {
                return this.buttonActivationPaste;
            }
        }

        public Button Button_RequestCopy
        {
            get
            {
                return this.buttonRequestCopy;
            }
        }

        /// <summary>
        /// The days labels sit in the right-hand column of each module row. They keep designer
        /// sample values such as "171" or "*" until a caller overwrites them.
        /// </summary>
        public Label Label_DaysModule1
        {
            get
            {
                return this.labelDays1;
            }
        }

        public Label Label_DaysModule2
        {
            get
            {
                return this.labelDays2;
            }
        }

        public Label Label_DaysModule3
        {
            get
            {
                return this.labelDays3;
            }
        }

        public Label Label_DaysModule4
        {
            get
            {
                return this.labelDays4;
            }
        }

        public Label Label_DaysModule5
        {
            get
            {
                return this.labelDays5;
            }
        }

        public Label Label_DaysModule6
        {
            get
            {
                return this.labelDays6;
            }
        }

        public Label Label_DaysModule7
        {
            get
            {
                return this.labelDays7;
            }
        }

        public Label Label_DaysModule8
        {
            get
            {
                return this.labelDays8;
            }
        }

        /// <summary>
        /// PictureBox1 to PictureBox4 belong to the left column of module rows, top to bottom, and
        /// 5 to 8 to the right column. Boxes 7 and 8 start hidden, like labels 7 and 8.
        /// </summary>
        public PictureBox PictureBox_Module1
        {
            get
            {
                return this.pictureBox1;
            }
        }

        public PictureBox PictureBox_Module2
        {
            get
            {
                return this.pictureBox2;
            }
        }

        public PictureBox PictureBox_Module3
        {
            get
            {
                return this.pictureBox3;
            }
        }

        public PictureBox PictureBox_Module4
        {
            get
            {
                return this.pictureBox4;
            }
        }

        public PictureBox PictureBox_Module5
        {
            get
            {
                return this.pictureBox5;
            }
        }

        public PictureBox PictureBox_Module6
        {
            get
            {
                return this.pictureBox6;
            }
        }

        public PictureBox PictureBox_Module7
        {
            get
            {
                return this.pictureBox7;
            }
        }

        public PictureBox PictureBox_Module8
        {
            get
            {
                return this.pictureBox8;
            }
        }

        /// <summary>
        /// This box is multiline, so a pasted activation code keeps any line breaks it contains.
        /// </summary>
        public TextBox TextBox_ActivationKey
        {
            get
            {
                return this.textBoxActivation;
            }
        }

        /// <summary>
        /// All eight date boxes are disabled, so the user cannot edit them. Box 2 is also read-only
        /// and starts empty.
        /// </summary>
        public TextBox TextBox_Module1
        {
            get
            {
                return this.textBoxModule1;
            }
        }

        public TextBox TextBox_Module2
        {
            get
            {
                return this.textBoxModule2;
            }
        }

        public TextBox TextBox_Module3
        {
            get
            {
                return this.textBoxModule3;
            }
        }

        public TextBox TextBox_Module4
        {
            get
            {
                return this.textBoxModule4;
            }
        }

        public TextBox TextBox_Module5
        {
            get
            {
                return this.textBoxModule5;
            }
        }

        public TextBox TextBox_Module6
        {
            get
            {
                return this.textBoxModule6;
            }
        }

        public TextBox TextBox_Module7
        {
            get
            {
                return this.textBoxModule7;
            }
        }

        public TextBox TextBox_Module8
        {
            get
            {
                return this.textBoxModule8;
            }
        }

        /// <summary>
        /// The password box masks typed characters with '#'.
        /// </summary>
        public TextBox TextBox_Password
        {
            get
            {
                return this.textBoxPassword;
            }
        }

        /// <summary>
        /// The request box is read-only; the copy button is the intended way to get its text out.
        /// </summary>
        public TextBox TextBox_RequestKey
        {
            get
            {
                return this.textBoxRequest;
            }
        }

        public TextBox TextBox_Username
        {
            get
            {
                return this.textBoxUsername;
            }
        }

         /// <summary>
         /// Module labels 2 and 4 start disabled (greyed out), and labels 7 and 8 start hidden.
         /// Callers must change Enabled or Visible to show those rows as active.
         /// </summary>
         public Label Label_Module1
        {
            get
            {
                return this.labelModule1;
            }
        }

        public Label Label_Module2
        {
            get
            {
                return this.labelModule2;
            }
        }

        public Label Label_Module3
        {
            get
            {
                return this.labelModule3;
            }
        }

        public Label Label_Module4
        {
            get
            {
                return this.labelModule4;
            }
        }

        public Label Label_Module5
        {
            get
            {
                return this.labelModule5;
            }
        }

        public Label Label_Module6
        {
            get
            {
                return this.labelModule6;
            }
        }

        public Label Label_Module7
        {
            get
            {
                return this.labelModule7;
            }
        }

        public Label Label_Module8
        {
            get
            {
                return this.labelModule8;
            }
        }

        public PictureBox PictureBox_OnlineUsername
        {
            get
            {
                return this.pictureBoxOnlineUsername;
            }
        }

        public PictureBox PictureBox_OnlinePassword
        {
            get
            {
                return this.pictureBoxOnlinePassword;
            }
        }

        public PictureBox PictureBox_Offline
        {
            get
            {
                return this.pictureBoxOfflineAKey;
            }
        }

        /// <summary>
        /// Both providers never blink and are bound to this form. A caller attaches an error to a
        /// specific control through the returned provider.
        /// </summary>
        public ErrorProvider ErrorProvider_Label_OnlineInfo
        {
            get
            {
                return errorProviderLabelOnline;
            }
        }

        public ErrorProvider ErrorProvider_Label_OfflineInfo
        {
            get
            {
                return errorProviderLabelOffline;
            }
        }

        public CheckBox CheckBox_Online_Autoconnect
        {
            get
            {
                return this.checkBoxAutoconnect;
            }
        }


        public Label Label_OnlineInfo
        {
            get
            {
                return this.labelOnlineInfo;
            }
        }

        public Label Label_OfflineInfo
        {
            get
            {
                return this.labelOfflineInfo;
            }
        }

        public PictureBox PictureBox_LabelOfflineInfo
        {
            get
            {
                return this.pictureBoxOfflineLabelInfo;
            }
        }

        public PictureBox PictureBox_LabelOnlineInfo
        {
            get
            {
                return this.pictureBoxOnlineLabelInfo;
            }
        }


        /// <summary>
        /// The property is write-only: it replaces the version label's "v 0.0" text and offers no
        /// way to read it back.
        /// </summary>
        public string Version
        {
            set
            {
                this.labelVersion.Text = value;
            }
        }

        /// <summary>
        /// This button already has buttonClose_Click attached, so any handler a caller adds runs
        /// alongside that close handler.
        /// </summary>
        public Button Button_Close
        {
            get
            {
                return this.buttonClose;
            }
        }

      
        
        
        	
		/// <summary>
		/// Closing here happens regardless of the activation state; a dialog shown with ShowDialog
		/// returns to its caller at this point.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void textBoxPassword_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// Managed components are released only when disposing is true, which covers the
		/// ErrorProviders. The base call always runs, so child controls are disposed through the
		/// form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates every control, then suspends layout and calls BeginInit on the picture boxes and
		/// error providers so that the many property sets do not trigger repeated layout. After
		/// assigning parents and properties, it resumes layout and calls EndInit in matching order.
		/// The logo image and the window icon are loaded from this type's resources by name, so
		/// renaming those resources breaks the load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ActivationView));
			this.tabControlActivation = new TabControl();
			this.tabPageOnline = new TabPage();
            this.pictureBoxOnlineLabelInfo = new PictureBox();
            this.checkBoxAutoconnect = new CheckBox();
            this.labelOnlineInfo = new Label();
            this.pictureBoxOnlineUsername = new PictureBox();
			this.pictureBoxOnlinePassword = new PictureBox();
			this.buttonActivateOnline = new Button();
			this.textBoxPassword = new TextBox();
			this.label4 = new Label();
			this.label3 = new Label();
			this.textBoxUsername = new TextBox();
			this.tabPageOffline = new TabPage();
            this.pictureBoxOfflineLabelInfo = new PictureBox();
            this.labelOfflineInfo = new Label();
            this.pictureBoxOfflineAKey = new PictureBox();
			this.buttonActivationPaste = new Button();
			this.buttonRequestCopy = new Button();
			this.buttonActivateOffline = new Button();
			this.textBoxActivation = new TextBox();
			this.label6 = new Label();
			this.textBoxRequest = new TextBox();
			this.label5 = new Label();
			this.label2 = new Label();
			this.groupBox1 = new GroupBox();
            this.pictureBox8 = new PictureBox();
            this.pictureBox7 = new PictureBox();
            this.pictureBox6 = new PictureBox();
            this.pictureBox5 = new PictureBox();
            this.pictureBox3 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.pictureBox4 = new PictureBox();
            this.label27 = new Label();
            this.pictureBox2 = new PictureBox();
			this.labelDays8 = new Label();
			this.textBoxModule8 = new TextBox();
			this.labelModule8 = new Label();
			this.labelDays7 = new Label();
			this.textBoxModule7 = new TextBox();
			this.labelModule7 = new Label();
			this.labelDays6 = new Label();
			this.textBoxModule6 = new TextBox();
			this.labelModule6 = new Label();
			this.labelDays5 = new Label();
			this.label24 = new Label();
			this.textBoxModule5 = new TextBox();
			this.labelModule5 = new Label();
			this.labelDays4 = new Label();
			this.textBoxModule4 = new TextBox();
			this.labelModule4 = new Label();
			this.labelDays3 = new Label();
			this.textBoxModule3 = new TextBox();
			this.labelModule3 = new Label();
			this.labelDays2 = new Label();
			this.textBoxModule2 = new TextBox();
			this.labelModule2 = new Label();
			this.labelDays1 = new Label();
			this.label9 = new Label();
			this.textBoxModule1 = new TextBox();
			this.label8 = new Label();
			this.labelModule1 = new Label();
			this.buttonClose = new Button();
			this.pictureBoxLogo = new PictureBox();
            this.labelVersion = new Label();
            this.textBox2 = new TextBox();
            this.errorProviderLabelOnline = new ErrorProvider(this.components);
            this.errorProviderLabelOffline = new ErrorProvider(this.components);
			this.tabControlActivation.SuspendLayout();
			this.tabPageOnline.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxOnlineLabelInfo)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxOnlineUsername)).BeginInit();
			((ISupportInitialize)(this.pictureBoxOnlinePassword)).BeginInit();
			this.tabPageOffline.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxOfflineLabelInfo)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxOfflineAKey)).BeginInit();
			this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox8)).BeginInit();
			((ISupportInitialize)(this.pictureBox7)).BeginInit();
			((ISupportInitialize)(this.pictureBox6)).BeginInit();
			((ISupportInitialize)(this.pictureBox5)).BeginInit();
			((ISupportInitialize)(this.pictureBox3)).BeginInit();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			((ISupportInitialize)(this.pictureBox4)).BeginInit();
			((ISupportInitialize)(this.pictureBox2)).BeginInit();
			((ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            ((ISupportInitialize)(this.errorProviderLabelOnline)).BeginInit();
            ((ISupportInitialize)(this.errorProviderLabelOffline)).BeginInit();
			this.SuspendLayout();
			this.tabControlActivation.Controls.Add(this.tabPageOnline);
			this.tabControlActivation.Controls.Add(this.tabPageOffline);
			this.tabControlActivation.Location = new Point(16, 84);
			this.tabControlActivation.Name = "tabControlActivation";
			this.tabControlActivation.SelectedIndex = 0;
			this.tabControlActivation.Size = new Size(611, 200);
			this.tabControlActivation.TabIndex = 0;
			this.tabPageOnline.BackColor = Color.White;
            this.tabPageOnline.Controls.Add(this.pictureBoxOnlineLabelInfo);
            this.tabPageOnline.Controls.Add(this.checkBoxAutoconnect);
            this.tabPageOnline.Controls.Add(this.labelOnlineInfo);
            this.tabPageOnline.Controls.Add(this.pictureBoxOnlineUsername);
			this.tabPageOnline.Controls.Add(this.pictureBoxOnlinePassword);
			this.tabPageOnline.Controls.Add(this.buttonActivateOnline);
			this.tabPageOnline.Controls.Add(this.textBoxPassword);
			this.tabPageOnline.Controls.Add(this.label4);
			this.tabPageOnline.Controls.Add(this.label3);
			this.tabPageOnline.Controls.Add(this.textBoxUsername);
			this.tabPageOnline.Location = new Point(4, 22);
			this.tabPageOnline.Name = "tabPageOnline";
			this.tabPageOnline.Padding = new Padding(3);
			this.tabPageOnline.Size = new Size(603, 174);
			this.tabPageOnline.TabIndex = 0;
			this.tabPageOnline.Text = "Online";
            // 
            // pictureBoxOnlineLabelInfo
            // 
            this.pictureBoxOnlineLabelInfo.BackColor = Color.Transparent;
            this.pictureBoxOnlineLabelInfo.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxOnlineLabelInfo.Location = new Point(8, 142);
            this.pictureBoxOnlineLabelInfo.Name = "pictureBoxOnlineLabelInfo";
            this.pictureBoxOnlineLabelInfo.Size = new Size(23, 23);
            this.pictureBoxOnlineLabelInfo.TabIndex = 62;
            this.pictureBoxOnlineLabelInfo.TabStop = false;
            // 
            // checkBoxAutoconnect
            // 
            this.checkBoxAutoconnect.AutoSize = true;
            this.checkBoxAutoconnect.Location = new Point(100, 17);
            this.checkBoxAutoconnect.Name = "checkBoxAutoconnect";
            this.checkBoxAutoconnect.Size = new Size(128, 17);
            this.checkBoxAutoconnect.TabIndex = 60;
            this.checkBoxAutoconnect.Text = "Autoconnect on start ";
            this.checkBoxAutoconnect.UseVisualStyleBackColor = true;
            // 
            // labelOnlineInfo
            // 
            this.labelOnlineInfo.AutoSize = true;
            this.labelOnlineInfo.Location = new Point(37, 147);
            this.labelOnlineInfo.Name = "labelOnlineInfo";
            this.labelOnlineInfo.Size = new Size(35, 13);
            this.labelOnlineInfo.TabIndex = 59;
            this.labelOnlineInfo.Text = "label1";
            // 
            // pictureBoxOnlineUsername
            // 
            this.pictureBoxOnlineUsername.BackColor = Color.Transparent;
            this.pictureBoxOnlineUsername.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxOnlineUsername.Location = new Point(216, 40);
            this.pictureBoxOnlineUsername.Name = "pictureBoxOnlineUsername";
            this.pictureBoxOnlineUsername.Size = new Size(23, 23);
            this.pictureBoxOnlineUsername.TabIndex = 57;
			this.pictureBoxOnlineUsername.TabStop = false;
			this.pictureBoxOnlinePassword.BackColor = Color.Transparent;
			this.pictureBoxOnlinePassword.BackgroundImageLayout = ImageLayout.Stretch;
			this.pictureBoxOnlinePassword.Location = new Point(216, 68);
			this.pictureBoxOnlinePassword.Name = "pictureBoxOnlinePassword";
			this.pictureBoxOnlinePassword.Size = new Size(23, 23);
			this.pictureBoxOnlinePassword.TabIndex = 56;
			this.pictureBoxOnlinePassword.TabStop = false;
			this.buttonActivateOnline.Location = new Point(125, 97);
			this.buttonActivateOnline.Name = "buttonActivateOnline";
			this.buttonActivateOnline.Size = new Size(75, 23);
			this.buttonActivateOnline.TabIndex = 7;
			this.buttonActivateOnline.Text = "Aktivierung";
			this.buttonActivateOnline.UseVisualStyleBackColor = true;
			this.textBoxPassword.Font = new Font("Microsoft Sans Serif", 8.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.textBoxPassword.Location = new Point(100, 70);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '#';
			this.textBoxPassword.Size = new Size(100, 21);
			this.textBoxPassword.TabIndex = 4;
			this.textBoxPassword.KeyPress += new KeyPressEventHandler(this.textBoxPassword_KeyPress);
			this.label4.AutoSize = true;
			this.label4.Location = new Point(25, 74);
			this.label4.Name = "label4";
			this.label4.Size = new Size(53, 13);
			this.label4.TabIndex = 3;
			this.label4.Text = "Passwort:";
			this.label3.AutoSize = true;
			this.label3.Location = new Point(25, 43);
			this.label3.Name = "label3";
			this.label3.Size = new Size(62, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Loginname:";
			this.textBoxUsername.Location = new Point(100, 40);
			this.textBoxUsername.Name = "textBoxUsername";
			this.textBoxUsername.Size = new Size(100, 20);
			this.textBoxUsername.TabIndex = 1;
			this.tabPageOffline.BackColor = Color.White;
            this.tabPageOffline.Controls.Add(this.pictureBoxOfflineLabelInfo);
            this.tabPageOffline.Controls.Add(this.labelOfflineInfo);
            this.tabPageOffline.Controls.Add(this.pictureBoxOfflineAKey);
			this.tabPageOffline.Controls.Add(this.buttonActivationPaste);
			this.tabPageOffline.Controls.Add(this.buttonRequestCopy);
			this.tabPageOffline.Controls.Add(this.buttonActivateOffline);
			this.tabPageOffline.Controls.Add(this.textBoxActivation);
			this.tabPageOffline.Controls.Add(this.label6);
			this.tabPageOffline.Controls.Add(this.textBoxRequest);
			this.tabPageOffline.Controls.Add(this.label5);
			this.tabPageOffline.Controls.Add(this.label2);
			this.tabPageOffline.Location = new Point(4, 22);
			this.tabPageOffline.Name = "tabPageOffline";
			this.tabPageOffline.Padding = new Padding(3);
			this.tabPageOffline.Size = new Size(603, 174);
			this.tabPageOffline.TabIndex = 1;
			this.tabPageOffline.Text = "Code";
            // 
            // pictureBoxOfflineLabelInfo
            // 
            this.pictureBoxOfflineLabelInfo.BackColor = Color.Transparent;
            this.pictureBoxOfflineLabelInfo.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBoxOfflineLabelInfo.Location = new Point(8, 142);
            this.pictureBoxOfflineLabelInfo.Name = "pictureBoxOfflineLabelInfo";
            this.pictureBoxOfflineLabelInfo.Size = new Size(23, 23);
            this.pictureBoxOfflineLabelInfo.TabIndex = 61;
            this.pictureBoxOfflineLabelInfo.TabStop = false;
            // 
            // labelOfflineInfo
            // 
            this.labelOfflineInfo.AutoSize = true;
            this.labelOfflineInfo.Location = new Point(37, 147);
            this.labelOfflineInfo.Name = "labelOfflineInfo";
            this.labelOfflineInfo.Size = new Size(35, 13);
            this.labelOfflineInfo.TabIndex = 60;
            this.labelOfflineInfo.Text = "label1";
            // 
            // pictureBoxOfflineAKey
            // 
            this.pictureBoxOfflineAKey.BackColor = Color.Transparent;
			this.pictureBoxOfflineAKey.BackgroundImageLayout = ImageLayout.Stretch;
			this.pictureBoxOfflineAKey.Location = new Point(513, 95);
			this.pictureBoxOfflineAKey.Name = "pictureBoxOfflineAKey";
			this.pictureBoxOfflineAKey.Size = new Size(23, 23);
			this.pictureBoxOfflineAKey.TabIndex = 55;
			this.pictureBoxOfflineAKey.TabStop = false;
			this.buttonActivationPaste.Location = new Point(545, 95);
			this.buttonActivationPaste.Name = "buttonActivationPaste";
			this.buttonActivationPaste.Size = new Size(50, 23);
			this.buttonActivationPaste.TabIndex = 8;
			this.buttonActivationPaste.Text = "Einfügen";
			this.buttonActivationPaste.UseVisualStyleBackColor = true;
			this.buttonRequestCopy.Location = new Point(545, 45);
			this.buttonRequestCopy.Name = "buttonRequestCopy";
			this.buttonRequestCopy.Size = new Size(50, 23);
			this.buttonRequestCopy.TabIndex = 7;
			this.buttonRequestCopy.Text = "Kopieren";
			this.buttonRequestCopy.UseVisualStyleBackColor = true;
			this.buttonActivateOffline.Location = new Point(438, 124);
			this.buttonActivateOffline.Name = "buttonActivateOffline";
			this.buttonActivateOffline.Size = new Size(69, 23);
			this.buttonActivateOffline.TabIndex = 6;
			this.buttonActivateOffline.Text = "Aktivieren";
			this.buttonActivateOffline.UseVisualStyleBackColor = true;
			this.textBoxActivation.Location = new Point(118, 82);
			this.textBoxActivation.Multiline = true;
			this.textBoxActivation.Name = "textBoxActivation";
			this.textBoxActivation.Size = new Size(389, 36);
			this.textBoxActivation.TabIndex = 5;
			this.textBoxActivation.Text = "ACTIVATION-CODE-PLACEHOLDER";
			this.label6.AutoSize = true;
			this.label6.Location = new Point(15, 85);
			this.label6.Name = "label6";
			this.label6.Size = new Size(96, 13);
			this.label6.TabIndex = 4;
			this.label6.Text = "Aktivierungs-Code:";
			this.textBoxRequest.Location = new Point(118, 47);
			this.textBoxRequest.Name = "textBoxRequest";
			this.textBoxRequest.ReadOnly = true;
			this.textBoxRequest.Size = new Size(389, 20);
			this.textBoxRequest.TabIndex = 3;
			this.textBoxRequest.Text = "REQUEST-CODE-PLACEHOLDER";
			this.label5.AutoSize = true;
			this.label5.Location = new Point(15, 50);
			this.label5.Name = "label5";
			this.label5.Size = new Size(101, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Anforderungs-Code:";
			this.label2.AutoSize = true;
			this.label2.Location = new Point(15, 15);
			this.label2.Name = "label2";
			this.label2.Size = new Size(455, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Verwenden Sie diesen Anforderungs-Code um die Freischaltung bei talnorio.example durchzuführen. ";
			this.groupBox1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.groupBox1.BackColor = Color.White;
            this.groupBox1.Controls.Add(this.pictureBox8);
            this.groupBox1.Controls.Add(this.pictureBox7);
            this.groupBox1.Controls.Add(this.pictureBox6);
            this.groupBox1.Controls.Add(this.pictureBox5);
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.pictureBox4);
			this.groupBox1.Controls.Add(this.label27);
			this.groupBox1.Controls.Add(this.pictureBox2);
			this.groupBox1.Controls.Add(this.labelDays8);
			this.groupBox1.Controls.Add(this.textBoxModule8);
			this.groupBox1.Controls.Add(this.labelModule8);
			this.groupBox1.Controls.Add(this.labelDays7);
			this.groupBox1.Controls.Add(this.textBoxModule7);
			this.groupBox1.Controls.Add(this.labelModule7);
			this.groupBox1.Controls.Add(this.labelDays6);
			this.groupBox1.Controls.Add(this.textBoxModule6);
			this.groupBox1.Controls.Add(this.labelModule6);
			this.groupBox1.Controls.Add(this.labelDays5);
			this.groupBox1.Controls.Add(this.label24);
			this.groupBox1.Controls.Add(this.textBoxModule5);
			this.groupBox1.Controls.Add(this.labelModule5);
			this.groupBox1.Controls.Add(this.labelDays4);
			this.groupBox1.Controls.Add(this.textBoxModule4);
			this.groupBox1.Controls.Add(this.labelModule4);
			this.groupBox1.Controls.Add(this.labelDays3);
			this.groupBox1.Controls.Add(this.textBoxModule3);
			this.groupBox1.Controls.Add(this.labelModule3);
			this.groupBox1.Controls.Add(this.labelDays2);
			this.groupBox1.Controls.Add(this.textBoxModule2);
			this.groupBox1.Controls.Add(this.labelModule2);
			this.groupBox1.Controls.Add(this.labelDays1);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.textBoxModule1);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.labelModule1);
			this.groupBox1.Location = new Point(16, 303);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(607, 158);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Status der Module";
            this.pictureBox8.BackColor = Color.Transparent;
            this.pictureBox8.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox8.Location = new Point(424, 118);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new Size(23, 23);
            this.pictureBox8.TabIndex = 54;
            this.pictureBox8.TabStop = false;
			this.pictureBox8.Visible = false;
			this.pictureBox7.BackColor = Color.Transparent;
            this.pictureBox7.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox7.Location = new Point(424, 90);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new Size(23, 23);
            this.pictureBox7.TabIndex = 53;
            this.pictureBox7.TabStop = false;
			this.pictureBox7.Visible = false;
			this.pictureBox6.BackColor = Color.Transparent;
            this.pictureBox6.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox6.Location = new Point(424, 61);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new Size(23, 23);
            this.pictureBox6.TabIndex = 52;
            this.pictureBox6.TabStop = false;
			this.pictureBox5.BackColor = Color.Transparent;
            this.pictureBox5.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox5.Location = new Point(424, 32);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(23, 23);
            this.pictureBox5.TabIndex = 51;
            this.pictureBox5.TabStop = false;
            this.pictureBox3.BackColor = Color.Transparent;
            this.pictureBox3.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox3.Location = new Point(123, 90);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(23, 23);
            this.pictureBox3.TabIndex = 50;
			this.pictureBox3.TabStop = false;
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox1.Location = new Point(122, 32);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(23, 23);
			this.pictureBox1.TabIndex = 39;
			this.pictureBox1.TabStop = false;
			this.pictureBox4.BackColor = Color.Transparent;
            this.pictureBox4.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox4.Location = new Point(122, 119);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new Size(23, 23);
			this.pictureBox4.TabIndex = 45;
			this.pictureBox4.TabStop = false;
			this.label27.AutoSize = true;
			this.label27.Location = new Point(450, 14);
			this.label27.Name = "label27";
			this.label27.Size = new Size(71, 13);
			this.label27.TabIndex = 39;
			this.label27.Text = "Ablauf-Datum";
			this.pictureBox2.BackColor = Color.Transparent;
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox2.Location = new Point(123, 61);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size(23, 23);
			this.pictureBox2.TabIndex = 36;
			this.pictureBox2.TabStop = false;
			this.labelDays8.AutoSize = true;
			this.labelDays8.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDays8.Location = new Point(561, 120);
			this.labelDays8.Name = "labelDays8";
			this.labelDays8.Size = new Size(28, 15);
			this.labelDays8.TabIndex = 35;
			this.labelDays8.Text = "171";
			this.textBoxModule8.Enabled = false;
			this.textBoxModule8.ForeColor = SystemColors.ControlDarkDark;
			this.textBoxModule8.Location = new Point(453, 119);
			this.textBoxModule8.Name = "textBoxModule8";
			this.textBoxModule8.Size = new Size(74, 20);
			this.textBoxModule8.TabIndex = 34;
			this.textBoxModule8.Text = "22/4/2017";
            this.labelModule8.AutoSize = true;
            this.labelModule8.Location = new Point(355, 122);
            this.labelModule8.Name = "labelModule8";
            this.labelModule8.Size = new Size(52, 13);
            this.labelModule8.TabIndex = 32;
            this.labelModule8.Text = "Refurbish";
            this.labelModule8.Visible = false;
            this.labelDays7.AutoSize = true;
			this.labelDays7.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDays7.Location = new Point(561, 91);
			this.labelDays7.Name = "labelDays7";
			this.labelDays7.Size = new Size(28, 15);
			this.labelDays7.TabIndex = 31;
			this.labelDays7.Text = "171";
			this.textBoxModule7.Enabled = false;
			this.textBoxModule7.ForeColor = SystemColors.ControlDarkDark;
			this.textBoxModule7.Location = new Point(453, 90);
			this.textBoxModule7.Name = "textBoxModule7";
			this.textBoxModule7.Size = new Size(74, 20);
			this.textBoxModule7.TabIndex = 30;
			this.textBoxModule7.Text = "22/4/2017";
			this.labelModule7.AutoSize = true;
			this.labelModule7.Location = new Point(355, 93);
			this.labelModule7.Name = "labelModule7";
			this.labelModule7.Size = new Size(21, 13);
			this.labelModule7.TabIndex = 28;
			this.labelModule7.Text = "Dc";
            this.labelModule7.Visible = false;
            this.labelDays6.AutoSize = true;
			this.labelDays6.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDays6.Location = new Point(561, 62);
			this.labelDays6.Name = "labelDays6";
			this.labelDays6.Size = new Size(28, 15);
			this.labelDays6.TabIndex = 27;
			this.labelDays6.Text = "171";
			this.textBoxModule6.Enabled = false;
			this.textBoxModule6.ForeColor = SystemColors.ControlDarkDark;
			this.textBoxModule6.Location = new Point(453, 61);
			this.textBoxModule6.Name = "textBoxModule6";
			this.textBoxModule6.Size = new Size(74, 20);
			this.textBoxModule6.TabIndex = 26;
			this.textBoxModule6.Text = "22/4/2017";
			this.labelModule6.AutoSize = true;
			this.labelModule6.Location = new Point(355, 64);
			this.labelModule6.Name = "labelModule6";
			this.labelModule6.Size = new Size(51, 13);
			this.labelModule6.TabIndex = 24;
			this.labelModule6.Text = "Inventary";
			this.labelDays5.AutoSize = true;
			this.labelDays5.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDays5.Location = new Point(561, 33);
			this.labelDays5.Name = "labelDays5";
			this.labelDays5.Size = new Size(28, 15);
			this.labelDays5.TabIndex = 23;
			this.labelDays5.Text = "171";
			this.label24.AutoSize = true;
			this.label24.Location = new Point(551, 14);
			this.label24.Name = "label24";
			this.label24.Size = new Size(49, 13);
			this.label24.TabIndex = 22;
			this.label24.Text = "in Tagen";
			this.textBoxModule5.Enabled = false;
			this.textBoxModule5.ForeColor = SystemColors.ControlDarkDark;
			this.textBoxModule5.Location = new Point(453, 32);
			this.textBoxModule5.Name = "textBoxModule5";
			this.textBoxModule5.Size = new Size(74, 20);
			this.textBoxModule5.TabIndex = 21;
			this.textBoxModule5.Text = "22/4/2017";
			this.labelModule5.AutoSize = true;
			this.labelModule5.Location = new Point(355, 35);
			this.labelModule5.Name = "labelModule5";
			this.labelModule5.Size = new Size(54, 13);
			this.labelModule5.TabIndex = 18;
			this.labelModule5.Text = "Alkis NAS";
			this.labelDays4.AutoSize = true;
			this.labelDays4.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDays4.Location = new Point(257, 122);
			this.labelDays4.Name = "labelDays4";
			this.labelDays4.Size = new Size(12, 15);
			this.labelDays4.TabIndex = 17;
			this.labelDays4.Text = "*";
			this.textBoxModule4.Enabled = false;
			this.textBoxModule4.ForeColor = SystemColors.ControlDarkDark;
			this.textBoxModule4.Location = new Point(155, 121);
			this.textBoxModule4.Name = "textBoxModule4";
			this.textBoxModule4.Size = new Size(74, 20);
			this.textBoxModule4.TabIndex = 16;
			this.textBoxModule4.Text = "Expired";
			this.labelModule4.AutoSize = true;
			this.labelModule4.Enabled = false;
			this.labelModule4.Location = new Point(6, 125);
			this.labelModule4.Name = "labelModule4";
			this.labelModule4.Size = new Size(67, 13);
			this.labelModule4.TabIndex = 14;
			this.labelModule4.Text = "Querschnitte";
			this.labelDays3.AutoSize = true;
			this.labelDays3.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDays3.Location = new Point(257, 93);
			this.labelDays3.Name = "labelDays3";
			this.labelDays3.Size = new Size(28, 15);
			this.labelDays3.TabIndex = 13;
			this.labelDays3.Text = "171";
			this.textBoxModule3.Enabled = false;
			this.textBoxModule3.ForeColor = SystemColors.ControlDarkDark;
			this.textBoxModule3.Location = new Point(155, 92);
			this.textBoxModule3.Name = "textBoxModule3";
			this.textBoxModule3.Size = new Size(74, 20);
			this.textBoxModule3.TabIndex = 12;
			this.textBoxModule3.Text = "22/4/2017";
			this.labelModule3.AutoSize = true;
			this.labelModule3.Location = new Point(6, 96);
			this.labelModule3.Name = "labelModule3";
			this.labelModule3.Size = new Size(74, 13);
			this.labelModule3.TabIndex = 10;
			this.labelModule3.Text = "Längenschnitt";
			this.labelDays2.AutoSize = true;
			this.labelDays2.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDays2.Location = new Point(257, 64);
			this.labelDays2.Name = "labelDays2";
			this.labelDays2.Size = new Size(12, 15);
			this.labelDays2.TabIndex = 9;
			this.labelDays2.Text = "*";
			this.textBoxModule2.Enabled = false;
			this.textBoxModule2.ForeColor = SystemColors.ControlDarkDark;
			this.textBoxModule2.Location = new Point(155, 63);
			this.textBoxModule2.Name = "textBoxModule2";
			this.textBoxModule2.ReadOnly = true;
			this.textBoxModule2.Size = new Size(74, 20);
			this.textBoxModule2.TabIndex = 8;
			this.labelModule2.AutoSize = true;
			this.labelModule2.Enabled = false;
			this.labelModule2.Location = new Point(6, 67);
			this.labelModule2.Name = "labelModule2";
			this.labelModule2.Size = new Size(82, 13);
			this.labelModule2.TabIndex = 6;
			this.labelModule2.Text = "Achstrassierung";
			this.labelDays1.AutoSize = true;
			this.labelDays1.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDays1.Location = new Point(257, 35);
			this.labelDays1.Name = "labelDays1";
			this.labelDays1.Size = new Size(28, 15);
			this.labelDays1.TabIndex = 5;
			this.labelDays1.Text = "536";
			this.label9.AutoSize = true;
			this.label9.Location = new Point(247, 14);
			this.label9.Name = "label9";
			this.label9.Size = new Size(49, 13);
			this.label9.TabIndex = 4;
			this.label9.Text = "in Tagen";
			this.textBoxModule1.Enabled = false;
			this.textBoxModule1.ForeColor = SystemColors.ControlDarkDark;
			this.textBoxModule1.Location = new Point(155, 34);
			this.textBoxModule1.Name = "textBoxModule1";
			this.textBoxModule1.Size = new Size(74, 20);
			this.textBoxModule1.TabIndex = 3;
			this.textBoxModule1.Text = "22/4/2018";
			this.label8.AutoSize = true;
			this.label8.Location = new Point(152, 14);
			this.label8.Name = "label8";
			this.label8.Size = new Size(71, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "Ablauf-Datum";
			this.labelModule1.AutoSize = true;
			this.labelModule1.Location = new Point(6, 38);
			this.labelModule1.Name = "labelModule1";
			this.labelModule1.Size = new Size(51, 13);
			this.labelModule1.TabIndex = 0;
			this.labelModule1.Text = "Lageplan";
			this.buttonClose.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.buttonClose.Location = new Point(544, 474);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(75, 23);
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "Schliessen";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			this.pictureBoxLogo.BackgroundImage = (Image)componentResourceManager.GetObject("pictureBoxLogo.BackgroundImage");
			this.pictureBoxLogo.BackgroundImageLayout = ImageLayout.Stretch;
			this.pictureBoxLogo.Location = new Point(410, 12);
			this.pictureBoxLogo.Name = "pictureBoxLogo";
			this.pictureBoxLogo.Size = new Size(217, 74);
			this.pictureBoxLogo.TabIndex = 8;
			this.pictureBoxLogo.TabStop = false;
			this.labelVersion.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.labelVersion.AutoSize = true;
			this.labelVersion.Font = new Font("Microsoft Sans Serif", 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelVersion.Location = new Point(14, 488);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new Size(26, 12);
			this.labelVersion.TabIndex = 36;
			this.labelVersion.Text = "v 0.0";
			this.textBox2.BackColor = Color.White;
			this.textBox2.BorderStyle = BorderStyle.None;
			this.textBox2.Location = new Point(16, 12);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.Size = new Size(163, 66);
			this.textBox2.TabIndex = 37;
			this.textBox2.Text = "\r\nWir wünschen Ihnen viel Erfolg. \r\n\r\nDas Team von TALNORIO\r\n\r\n";
			this.errorProviderLabelOnline.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			this.errorProviderLabelOnline.ContainerControl = this;
			this.errorProviderLabelOffline.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			this.errorProviderLabelOffline.ContainerControl = this;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			base.ClientSize = new Size(635, 507);
			base.Controls.Add(this.textBox2);
			base.Controls.Add(this.labelVersion);
			base.Controls.Add(this.pictureBoxLogo);
			base.Controls.Add(this.buttonClose);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.tabControlActivation);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.Name = "ActivationView";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "TALNORIO Aktivierung";
			this.tabControlActivation.ResumeLayout(false);
			this.tabPageOnline.ResumeLayout(false);
			this.tabPageOnline.PerformLayout();
            ((ISupportInitialize)(this.pictureBoxOnlineLabelInfo)).EndInit();
            ((ISupportInitialize)(this.pictureBoxOnlineUsername)).EndInit();
			((ISupportInitialize)(this.pictureBoxOnlinePassword)).EndInit();
			this.tabPageOffline.ResumeLayout(false);
			this.tabPageOffline.PerformLayout();
            ((ISupportInitialize)(this.pictureBoxOfflineLabelInfo)).EndInit();
            ((ISupportInitialize)(this.pictureBoxOfflineAKey)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox8)).EndInit();
			((ISupportInitialize)(this.pictureBox7)).EndInit();
			((ISupportInitialize)(this.pictureBox6)).EndInit();
			((ISupportInitialize)(this.pictureBox5)).EndInit();
			((ISupportInitialize)(this.pictureBox3)).EndInit();
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			((ISupportInitialize)(this.pictureBox4)).EndInit();
			((ISupportInitialize)(this.pictureBox2)).EndInit();
			((ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            ((ISupportInitialize)(this.errorProviderLabelOnline)).EndInit();
            ((ISupportInitialize)(this.errorProviderLabelOffline)).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
