/*
 * Runs the licence activation dialog behind the IActivationView interface. The user can activate
 * online with a username and password, or offline by pasting an activation key, and the dialog
 * shows each module's expiry date and days left. Display wires the event handlers, resets the form
 * and fetches a request code. It then restores saved credentials or a saved key from
 * RegistryManager, which can start an activation at once, and shows the form modally unless
 * activation already looks sufficient. Both activation paths begin with startActivation, read the
 * outcome from InteropWrapper.Instance.Activated and render the module rows through
 * modulesStatusChange. The modules array, filled in initializeForm, must exist before any row
 * helper runs, and version is passed to every licence query.
 */
using System;
using System.Windows.Forms;

namespace Manager
{
    class ActivationController
    {
        /// <summary>
        /// Groups the four controls of one module row so that a row can be updated by its index.
        /// </summary>
        private class SingleModuleViewControls
        {
            public TextBox Date;
            public Label Name;
            public Label Day;
            public PictureBox Picture;
        }

        /// <summary>
        /// Days-label text for a row whose module is not active.
        /// </summary>
        public static readonly string NoDaysLeftSymbol = "*";
        /// <summary>
        /// Shown instead of a day count when more than 365 days remain.
        /// </summary>
        public static readonly string InfinitySymbol = "∞";
        /// <summary>
        /// Both images are loaded in Display before any handler that uses them can run.
        /// </summary>
        private System.Drawing.Image imageOk { get; set; }
        private System.Drawing.Image imageWarning { get; set; }

        /// <summary>
        /// Only indices 0 to 7 are filled, by initializeForm, and every loop in this class stops at
        /// index 7.
        /// </summary>
        private  readonly SingleModuleViewControls[] modules = new SingleModuleViewControls[10];

        /// <summary>
        /// Stays null until Display assigns it. The Shown handler and all button handlers read it,
        /// so they only work after Display.
        /// </summary>
        private IActivationView view;

        /// <summary>
        /// Each button keeps one reusable ToolTip. RemoveAll is called before every Show so that an
        /// earlier bubble is cleared first.
        /// </summary>
        private ToolTip buttonRequest = new ToolTip() { InitialDelay = 30, ShowAlways = true };

        private ToolTip buttonActivate = new ToolTip() { InitialDelay = 30, ShowAlways = true };

        /// <summary>
        /// CAD version, for which activation will be performed
        /// </summary>
        private int version;

        /// <summary>
        /// Stores the version only. All controls are bound later, in Display.
        /// </summary>
        public ActivationController(int version)
        {
            this.version = version;
        }

        /// <summary>
        /// The order of steps matters. The view must be assigned before initializeForm, and
        /// initializeForm must build the module rows before setInitialData, which may run an
        /// activation that updates them. ShowDialog blocks until the form closes. showIfActivated
        /// forces the dialog even when IsActivated is true.
        /// </summary>
        public void Display(IActivationView a, bool showIfActivated = false)
        {
            ((Form)a).Shown += (_, __) =>
            {
                if(checkIfVirtualMachine())
                {
                    MessageBox.Show("Not allowed to run in virtual machine!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    ((Form)a).Close();
                }
                
                // Runs in Shown because focus can only move to a control that is visible.
                view.Button_Close.Focus();
            };

            imageOk = Properties.Resources.active_green_2;
            imageWarning = Properties.Resources.warning;

            view = a;

            // Handlers are added on every call, so calling Display twice on the same view would
            // attach each one twice.
            view.Button_RequestCopy.Click += Button_RequestCopy_Click;

            view.Button_ActivationPaste.Click += Button_ActivationPaste_Click;            

            view.Button_ActivateOffline.Click += Button_ActivateOffline_Click;

            view.Button_ActivateOnline.Click += Button_ActivateOnline_Click;

            // Resets the fields and sets the mode to OFFLINE. The next lines switch the mode back
            // to ONLINE, and setInitialData may change it again.
            initializeForm();

            // Pressing Enter in the password box starts online activation.
            view.TextBox_Password.KeyPress += TextBox_Password_KeyPress;

            a.ActivationMode = ActivationMode.ONLINE;
            
            a.TextBox_Username.Text = "";
            
            a.TextBox_Password.Text = "";

            

            // If the request code cannot be read, both activation buttons are disabled, but the
            // dialog is still set up and shown.
            try
            {
                string requestKey = InteropWrapper.Instance.GetRequestCode();

                view.TextBox_RequestKey.Text = requestKey;
            }
            catch(Exception)
            {
                MessageBox.Show("There is a problem with TALNORIO installation. \nActivation is not possible at this moment, please contact our support team. \nSorry for inconvenience!", "Activation failed", MessageBoxButtons.OK,MessageBoxIcon.Error);

                view.Button_ActivateOnline.Enabled= false;

                view.Button_ActivateOffline.Enabled= false;                
            }

            setVersion();

            // May run an activation before the form is visible, so its result is already on screen
            // when ShowDialog opens the form.
            setInitialData();

            // Attached only after setInitialData has set Checked from the registry, so that
            // initial assignment is not written back.
            view.CheckBox_Online_Autoconnect.CheckedChanged += (_, __) =>
            { 
                RegistryManager.Instance.SaveOnlineAutoconnect(view.CheckBox_Online_Autoconnect.Checked);                
            };


            // IsActivated is evaluated after setInitialData, so an automatic activation from saved
            // data counts here. When it is true and showIfActivated is false, the dialog is never
            // shown.
            if(IsActivated() && !showIfActivated)
            {

            }
            else
            {
                ((Form)a).ShowDialog();
            }                
            
        }

        private bool checkIfVirtualMachine()
        {
            return false;
        }

        /// <summary>
        /// '\r' is the character produced by Enter. The handler does not read its arguments, so
        /// passing nulls is enough.
        /// </summary>
        private void TextBox_Password_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                Button_ActivateOnline_Click(null, null);
            }
        }

        /// <summary>
        /// Restores the last saved login or key. ignoreEnterprise starts as true and is passed by
        /// reference, and after GetData its value selects the branch: true restores online
        /// credentials, false restores an offline key.
        /// </summary>
        private void setInitialData()
        {
            System.Collections.Generic.Dictionary<string, string> regData;

            bool ignoreEnterprise = true;

            view.TextBox_Username.Text = "";
            view.TextBox_Password.Text = "";
            view.CheckBox_Online_Autoconnect.Checked = RegistryManager.Instance.IsOnlineAutoconnect();

            view.TextBox_Username.Focus();

            // When GetData returns false, nothing is restored and the fields stay empty.
            if (RegistryManager.Instance.GetData(out regData,ref ignoreEnterprise))
            {
                if (ignoreEnterprise)
                {
                    // Indexing throws KeyNotFoundException if the saved data lacks this key.
                    string username = regData["Username"];

                    string crypted = regData["Password1"];

                    string password = RegistryManager.Instance.DecodeString(crypted);

                    view.TextBox_Username.Text = username;

                    view.TextBox_Password.Text = password;

                    view.ActivationMode = ActivationMode.ONLINE;

                    // With autoconnect on, the restored credentials are submitted at once.
                    // Otherwise the current state is only rendered, without a new attempt.
                    if (RegistryManager.Instance.IsOnlineAutoconnect())
                    {
                        Button_ActivateOnline_Click(null, null);
                    }
                    else
                    {
                        // Called with the defaults (not cancelled, empty message). If the licence
                        // is not active, the password box is cleared again.
                        setDataAfterActivationPerformed();
                    }
                }
                else
                {
                    // The decoded key is placed in the text box, and the offline path runs exactly
                    // as if its button had been clicked.
                    string activationKey = regData["Activation"];

                    activationKey = RegistryManager.Instance.DecodeString(activationKey);

                    view.TextBox_ActivationKey.Text = activationKey;

                    view.ActivationMode = ActivationMode.OFFLINE;

                    Button_ActivateOffline_Click(null, null);
                }



                
            }
        }

        private void setVersion()
        {
            Version v = typeof(ActivationView).Assembly.GetName().Version;

            view.Version = "v " +v.Major.ToString() + "." + v.Minor.ToString();
        }

        /// <summary>
        /// Clears every field and indicator, then binds row index i to the controls numbered i+1.
        /// It ends with disableModules, so every row starts inactive.
        /// </summary>
        private void initializeForm()
        {
            view.ActivationMode = ActivationMode.OFFLINE;

            view.TextBox_Username.Text = "";

            view.TextBox_Password.Text = "";

            view.Label_OfflineInfo.Text = "";

            view.Label_OnlineInfo.Text = "";

            view.PictureBox_OnlineUsername.BackgroundImage = null;

            view.PictureBox_OnlinePassword.BackgroundImage = null;

            view.TextBox_RequestKey.Text = "";

            view.TextBox_ActivationKey.Text = "";

            view.PictureBox_Offline.BackgroundImage = null;

            view.TextBox_Module1.Text = "";

            view.TextBox_Module2.Text = "";

            view.TextBox_Module3.Text = "";

            view.TextBox_Module4.Text = "";

            view.TextBox_Module5.Text = "";

            view.TextBox_Module6.Text = "";

            view.TextBox_Module7.Text = "";

            view.TextBox_Module8.Text = "";

            #region Initialize day view
            view.Label_DaysModule1.Text = "";

            view.Label_DaysModule2.Text = "";

            view.Label_DaysModule3.Text = "";

            view.Label_DaysModule4.Text = "";

            view.Label_DaysModule5.Text = "";

            view.Label_DaysModule6.Text = "";

            view.Label_DaysModule7.Text = "";

            view.Label_DaysModule8.Text = "";
            #endregion

            #region fill modules

            modules[0] = new SingleModuleViewControls()
            {
                Date = view.TextBox_Module1,
                Name = view.Label_Module1,
                Day = view.Label_DaysModule1,
                Picture = view.PictureBox_Module1
            };

            modules[1] = new SingleModuleViewControls()
            {
                Date = view.TextBox_Module2,
                Name = view.Label_Module2,
                Day = view.Label_DaysModule2,
                Picture = view.PictureBox_Module2
            };

            modules[2] = new SingleModuleViewControls()
            {
                Date = view.TextBox_Module3,
                Name = view.Label_Module3,
                Day = view.Label_DaysModule3,
                Picture = view.PictureBox_Module3
            };

            modules[3] = new SingleModuleViewControls()
            {
                Date = view.TextBox_Module4,
                Name = view.Label_Module4,
                Day = view.Label_DaysModule4,
                Picture = view.PictureBox_Module4
            };

            modules[4] = new SingleModuleViewControls()
            {
                Date = view.TextBox_Module5,
                Name = view.Label_Module5,
                Day = view.Label_DaysModule5,
                Picture = view.PictureBox_Module5
            };

            modules[5] = new SingleModuleViewControls()
            {
                Date = view.TextBox_Module6,
                Name = view.Label_Module6,
                Day = view.Label_DaysModule6,
                Picture = view.PictureBox_Module6
            };

            modules[6] = new SingleModuleViewControls()
            {
                Date = view.TextBox_Module7,
                Name = view.Label_Module7,
                Day = view.Label_DaysModule7,
                Picture = view.PictureBox_Module7
            };

            modules[7] = new SingleModuleViewControls()
            {
                Date = view.TextBox_Module8,
                Name = view.Label_Module8,
                Day = view.Label_DaysModule8,
                Picture = view.PictureBox_Module8
            };

            #endregion

            disableModules();
        }

        /// <summary>
        /// Common reset at the start of both activation paths. Deactivate is called before any new
        /// attempt, and all rows are set inactive, so a rejected attempt leaves no row showing as
        /// active.
        /// </summary>
        private void startActivation()
        {
            InteropWrapper.Instance.Deactivate();

            disableModules();

            view.ErrorProvider_Label_OnlineInfo.SetIconAlignment(view.Label_OnlineInfo, ErrorIconAlignment.MiddleLeft);

            view.ErrorProvider_Label_OnlineInfo.SetError(view.Label_OnlineInfo, "");

            view.Label_OnlineInfo.Text = "";

            view.PictureBox_OnlineUsername.BackgroundImage = null;

            view.PictureBox_OnlinePassword.BackgroundImage = null;

            view.ErrorProvider_Label_OfflineInfo.SetIconAlignment(view.Label_OfflineInfo, ErrorIconAlignment.MiddleLeft);

            view.ErrorProvider_Label_OfflineInfo.SetError(view.Label_OfflineInfo, "");

            // The offline label keeps this text until the offline path writes its own message.
            view.Label_OfflineInfo.Text = "Not activated!";

            view.PictureBox_Offline.BackgroundImage = null;
        }

        /// <summary>
        /// Both checks always run, so both warnings can appear together. The ref arguments are only
        /// read. Each warning opens a new ToolTip for 2000 ms, offset by the box's width and height
        /// from its top-left corner.
        /// </summary>
        private bool checkOnlineCredentials(ref string user, ref string pass)
        {
            bool result = true;

            bool usernameEmpty = string.IsNullOrEmpty(user);

            bool passwordEmpty = string.IsNullOrEmpty(pass);

            if (usernameEmpty)
            {
                result = false;

                view.PictureBox_OnlineUsername.BackgroundImage = Manager.Properties.Resources.warning;

                ToolTip tt = new ToolTip();

                tt.ShowAlways = true;

                var tb = view.TextBox_Username;

                tt.Show("Username is empty.", tb, tb.Width, tb.Height, 2000);
            }

            if (passwordEmpty)
            {
                result = false;

                view.PictureBox_OnlinePassword.BackgroundImage = Manager.Properties.Resources.warning;

                ToolTip tt = new ToolTip();

                tt.ShowAlways = true;

                var tb = view.TextBox_Password;

                tt.Show("Password is empty.", tb, tb.Width, tb.Height, 2000);
            }

            return result;
        }

        private void Button_ActivateOnline_Click(object sender, EventArgs e)
        {
            startActivation();

            // The username is trimmed but the password is not. A username made only of spaces
            // therefore counts as empty, while spaces in a password are kept.
            string username = view.TextBox_Username.Text.Trim();

            string password = view.TextBox_Password.Text;

            // Returning here leaves the state that startActivation set up: deactivated, with all
            // rows inactive.
            if(!checkOnlineCredentials(ref username,ref password))
                return;

            string errorMessage = "";

            bool userCanceled = false;
            try
            {
                // Only OnlineActivationException is caught. Any other exception propagates out of
                // the click handler.
                Model.OnlineActivator activator = new Model.OnlineActivator();                

                activator.PerformActivation(username, password, version);

                // On success, the username and the encoded password are saved with the flag true.
                // That is the case setInitialData restores as online credentials.
                var regData = new System.Collections.Generic.Dictionary<string, string>();

                regData.Add("Username", username);

                regData.Add("Password1", RegistryManager.Instance.EncodeString(password));

                RegistryManager.Instance.SaveCurrentData(regData, true);

                
            }
            catch (Model.OnlineActivationException ex)
            {
                
                errorMessage = ex.Message;

                userCanceled = ex.UserCanceled;

                // After a real failure, the stored password is replaced with an empty string. A
                // cancelled attempt leaves the saved data as it was.
                if (!userCanceled)
                {
                    var regData = new System.Collections.Generic.Dictionary<string, string>();
                    
                    regData.Add("Password1", "");

                    RegistryManager.Instance.SaveCurrentData(regData, true);
                }
            }     

            setDataAfterActivationPerformed(userCanceled,errorMessage);

        }

        /// <summary>
        /// Decides success from InteropWrapper.Instance.Activated, not from the caller. On a
        /// failure that was not cancelled, it clears the password and shows errorMessage. The
        /// second Focus call leaves focus on the username box.
        /// </summary>
        private void setDataAfterActivationPerformed(bool userCanceled = false, string errorMessage = "")
        {            

            if (InteropWrapper.Instance.Activated)
            {
                // Always passes true here, so every row is refreshed from the per-module queries.
                modulesStatusChange(InteropWrapper.Instance.Activated);

                view.PictureBox_OnlineUsername.BackgroundImage = imageOk;

                view.PictureBox_OnlinePassword.BackgroundImage = imageOk;

                view.PictureBox_LabelOnlineInfo.BackgroundImage = System.Drawing.SystemIcons.Information.ToBitmap();

                view.Label_OnlineInfo.Text = InteropWrapper.Instance.GetMessage(version);

                view.Button_Close.Focus();
            }
            else
            {
                if (!userCanceled)
                {
                    view.TextBox_Password.Text = "";

                    view.TextBox_Password.Focus();

                    view.PictureBox_LabelOnlineInfo.BackgroundImage = System.Drawing.SystemIcons.Error.ToBitmap();

                    view.Label_OnlineInfo.Text = errorMessage;

                    view.TextBox_Username.Focus();
                }
                
            }
        }

        /// <summary>
        /// An empty key only shows warning icons and returns, leaving "Not activated!" from
        /// startActivation in place.
        /// </summary>
        private void Button_ActivateOffline_Click(object sender, EventArgs e)
        {
            startActivation();

           

            string activationKey = view.TextBox_ActivationKey.Text;

            if (string.IsNullOrEmpty(activationKey))
            {
                view.PictureBox_Offline.BackgroundImage = imageWarning;

                view.PictureBox_LabelOfflineInfo.BackgroundImage = System.Drawing.SystemIcons.Warning.ToBitmap();

                return;
            }

            // The outcome is read back from Activated on the next line rather than from a return
            // value.
            InteropWrapper.Instance.ProcesTheKey(activationKey, version);

            if (InteropWrapper.Instance.Activated)
            {
                #region save activation string
                var regData = new System.Collections.Generic.Dictionary<string, string>();

                // The key is stored under "Password1", like the online password. The false flag is
                // what marks it as offline data.
                regData.Add("Password1", RegistryManager.Instance.EncodeString(activationKey));

                RegistryManager.Instance.SaveCurrentData(regData, false);
                #endregion

                view.PictureBox_Offline.BackgroundImage = imageOk;

                modulesStatusChange(InteropWrapper.Instance.Activated);

                view.PictureBox_LabelOfflineInfo.BackgroundImage = System.Drawing.SystemIcons.Information.ToBitmap();

                view.Label_OfflineInfo.Text = InteropWrapper.Instance.GetMessage(version);

                view.Button_Close.Focus();
            }
            else
            {
                #region clear activation string
                // A rejected key wipes the stored key, so it is not restored next time.
                var regData = new System.Collections.Generic.Dictionary<string, string>();

                regData.Add("Password1", "");

                RegistryManager.Instance.SaveCurrentData(regData, false);
                #endregion

                view.PictureBox_Offline.BackgroundImage = global::Manager.Properties.Resources.error;

                string message = InteropWrapper.Instance.GetMessage(version);

                // The message is shown either way. Only the icon changes: Error when
                // IsInErrorState is true, otherwise Warning.
                if (InteropWrapper.Instance.IsInErrorState())
                {
                    view.PictureBox_LabelOfflineInfo.BackgroundImage = System.Drawing.SystemIcons.Error.ToBitmap();
                }
                else
                {
                    view.PictureBox_LabelOfflineInfo.BackgroundImage = System.Drawing.SystemIcons.Warning.ToBitmap();
                }

                view.Label_OfflineInfo.Text = message;

                view.TextBox_ActivationKey.Focus();
            }


        }

        /// <summary>
        /// With false, all rows are cleared. With true, rows 0 to 5 are queried one by one, and a
        /// message box appears if none of them is active.
        /// </summary>
        private void modulesStatusChange(bool activated)
        {
            if (!activated)
            {
                disableModules();
            }
            else
            {
                bool debugMode = System.Diagnostics.Debugger.IsAttached;

                bool atLeastOneModuleActive = false;

                //Going through all modules
                for (int i = 0; i < 8; i++)
                {
                    // Only indices 0 to 5 are queried, so rows 6 and 7 keep the inactive state set
                    // by startActivation. The index is cast directly to a Modules value.
                    if (i <= 5)
                    {
                        if(InteropWrapper.Instance.ModuleActivated((Modules)i, version))
                        {
                            // setModuleActive checks the date again and may still mark the row
                            // inactive. atLeastOneModuleActive is set true even then.
                            var expirationDate = InteropWrapper.Instance.GetModuleExpirationDate((Modules)i);

                            setModuleActive(i, expirationDate);

                            atLeastOneModuleActive= true;
                        }
                        else
                        {
                            setModuleNotActive(i);
                        }
                    }
                }

                if (!atLeastOneModuleActive)
                {
                    int activatedVersion =  InteropWrapper.Instance.GetActivatedVersion();

                    // Versions are stored as one integer with the last digit as the minor part, so
                    // 31 becomes "3.1" and 120 becomes "12.0".
                    string version_s = (version / 10).ToString() + "." + (version % 10).ToString();

                    string activatedVersion_s = (activatedVersion / 10).ToString() + "." + (activatedVersion % 10).ToString();

                    if(version != activatedVersion)
                    {
                        MessageBox.Show("Module version "+version_s+ " is different from activated version " + activatedVersion_s + " !\nPlease update modules.");
                    }
                    else
                    {
                        // Shown when the versions match but no module reports active.
                        MessageBox.Show("Keine aktuelle Aktivierung vorhanden!", "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }                    

                }
            }
        }

        /// <summary>
        /// Accepts clipboard text only if every character is a digit or an uppercase A to Z. For
        /// example, "AB12" is accepted, while "ab12", or a key with a trailing space or newline, is
        /// rejected and the key box stays unchanged.
        /// </summary>
        private void Button_ActivationPaste_Click(object sender, EventArgs e)
        {
            buttonActivate.RemoveAll();

            view.ErrorProvider_Label_OfflineInfo.SetError(view.Label_OfflineInfo, "");

            view.PictureBox_Offline.BackgroundImage = null;

            if (!Clipboard.ContainsText())
            {
                buttonActivate.Show("Clipboard doesn't contain text!", view.Button_ActivationPaste, view.Button_ActivationPaste.Width / 2, view.Button_ActivationPaste.Height, 1000);

                return;
            }

            string text = Clipboard.GetText();

            bool allgood = true;
            foreach (char c in text)
            {
                if((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
                {

                }
                else
                {
                    allgood = false;
                    break;
                }
            }

            if (!allgood)
            {
                buttonActivate.ToolTipIcon = ToolTipIcon.Warning;

                buttonActivate.Show("Text in clipboard has invalid characters!", view.Button_ActivationPaste, view.Button_ActivationPaste.Width / 2, view.Button_ActivationPaste.Height, 2000);

                return;
            }

            view.TextBox_ActivationKey.Text = text;            

        }

        /// <summary>
        /// Clipboard.SetText throws for an empty string, so an empty request key is replaced by a
        /// single space. Any exception, such as the clipboard being locked, shows a 3-second error
        /// bubble instead.
        /// </summary>
        private void Button_RequestCopy_Click(object sender, EventArgs e)
        {
            buttonRequest.RemoveAll();

            try
            {
                string txt = view.TextBox_RequestKey.Text.Trim();

                if(txt == "")
                {
                    txt = " ";
                }

                Clipboard.SetText(txt);

                buttonRequest.Show("Copied to clipboard!", view.Button_RequestCopy, view.Button_RequestCopy.Width / 2, view.Button_RequestCopy.Height, 1000);
            }
            catch (Exception)
            {
                buttonRequest.ToolTipIcon = ToolTipIcon.Error;

                buttonRequest.Show("Copy to clipboard failed!", view.Button_RequestCopy, view.Button_RequestCopy.Width / 2, view.Button_RequestCopy.Height, 3000);
            }

        }

        /// <summary>
        /// Resets all eight rows. It needs the modules array filled by initializeForm, otherwise a
        /// null entry throws.
        /// </summary>
        private void disableModules()
        {
            for (int i = 0; i < 8; i++)
            {
                setModuleNotActive(i);
            }            
        }

        /// <summary>
        /// An inactive row has an empty date, the inactive image, NoDaysLeftSymbol in black and a
        /// greyed-out name.
        /// </summary>
        private void setModuleNotActive(int index)
        {
            var m = modules[index];

            m.Date.Text = "";

            m.Picture.BackgroundImage = Manager.Properties.Resources.inactive;

            m.Day.Text = NoDaysLeftSymbol;

            m.Day.ForeColor = System.Drawing.Color.Black;

            m.Name.Enabled = false;
        }

        /// <summary>
        /// A date already in the past is shown as inactive straight away.
        /// </summary>
        private void setModuleActive(int index, DateTime expiration)
        {
            DateTime dt = DateTime.Now;            

            if (dt.CompareTo(expiration) > 0)
            {
                setModuleNotActive(index);
                return;
            }

            var m = modules[index];

            // TimeSpan.Days truncates toward zero. For example, 3 days and 5 hours left gives 3,
            // shown in red because it is below 5, while under one day left gives 0, shown as
            // "HEUTE". More than 365 days shows InfinitySymbol.
            TimeSpan interval = DateTimeInterval.GetDifference(DateTime.Now, expiration);

            if (interval.Days >= 0)
            {
                m.Picture.BackgroundImage = Manager.Properties.Resources.active_green_2;

                m.Name.Enabled = true;

                if(interval.Days == 0)
                {
                    m.Date.Text = "HEUTE";
                }
                else
                {
                    // Day first, then month and year, separated by slashes and without zero
                    // padding.
                    m.Date.Text = expiration.Day.ToString() + "/" + expiration.Month.ToString() + "/" + expiration.Year.ToString();
                }                

                m.Day.Text = interval.Days > 365 ? InfinitySymbol : interval.Days.ToString();

                System.Drawing.Color color = System.Drawing.Color.Black;

                if (interval.Days < 5)
                {
                    color = System.Drawing.Color.Red;
                }

                m.Day.ForeColor = color;
            }
            else
            {
                setModuleNotActive(index);
            }
        }

        /// <summary>
        /// True only when at least one Modules value is activated for this version, no activated
        /// module has fewer than 10 days left, and RegistryManager reports that this is not the
        /// first run today. For example, one module with 9.5 days left makes it false, so the
        /// dialog is shown.
        /// </summary>
        private bool IsActivated()
        {
            bool result = true;

            bool anActivated = false;

            //Going through all modules
            foreach(var m in Enum.GetValues(typeof(Modules)))
            {
                // Iterates every value of the Modules enum, not just indices 0 to 5 as
                // modulesStatusChange does.
                if (InteropWrapper.Instance.ModuleActivated((Modules)m, version))
                {
                    anActivated = true;

                    // TotalDays keeps the fractional part, so the threshold at 10 days is checked
                    // precisely rather than in whole days.
                    var days = ((DateTime)InteropWrapper.Instance.GetModuleExpirationDate((Modules)m)).Subtract(DateTime.Now).TotalDays;

                    if(days < 10)
                    {
                        result = false;

                        break;
                    }
                    
                }
            }

            return anActivated && result && !RegistryManager.Instance.IsFirstRunToday();
        }
    }
}
