/*
 * Gates a feature behind an online activation check. CheckActivation shows the start dialog, runs
 * ActivationCheck on a background task while a modal waiting dialog is open, and shows an error
 * dialog on failure. ActivationCheck takes an id from a file name in the assembly's folder, posts
 * it prefixed with a random digit, and compares the reply with the MD5 hex of that digit, "1" and
 * the id. Success is cached in a static field for the life of the process.
 */
using System;
using System.Net;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Specialized;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace CadPlugin.dtm_protection
{
    public class ActivationManager
    {
        static private bool Activated;
        /// <summary>
        /// Returns false unless Ok is pressed on the start dialog; failure isn't cached, so a later
        /// call shows all dialogs again.
        /// </summary>
        static public bool CheckActivation()
        {
            if(Activated)
                return true;

            if (!StartDialog.Start())
                return false;

            ActivationCheck ac = new ActivationCheck();
            var waitingWindow = new WaitingDialog();

            // The check starts only once the dialog is shown; ResultsReadyEvent fires on the task
            // thread, so Close is marshalled back with Invoke.
            waitingWindow.Shown += (e, e1) =>
            {
                ac.ResultsReadyEvent += () =>
                {
                    waitingWindow.Invoke(new Action(() =>
                    {
                        waitingWindow.Close();
                    }));
                };
                ac.StartCheck();
            };
            waitingWindow.ShowDialog();

            if (!ac.IsActivated)
                new ErrorDialog(ac.ErrorCode).ShowDialog();

            Activated = ac.IsActivated;
            return Activated; 
        }
    }

    public class ActivationCheck
    {
        public event Action ResultsReadyEvent;
        void onResultsReadyEvent()
        {
            if (ResultsReadyEvent != null)
                ResultsReadyEvent();
        }

        public ActivationCheck()
        {
            IsActivated = false;
            // A digit from 0 to 9; the same instance must send it and verify the reply, since both
            // use it.
            code = RandomNumberGenerator.GetInt32(0, 10);
        }

        public bool IsActivated
        {
            get;
            private set;
        }
        public string ErrorMessage {
            get;
            private set;
        }
        public int ErrorCode
        {
            get;
            private set;
        }
       
        int code = 0;
        public void StartCheck()
        {
            Task.Factory.StartNew(() =>
            {
                #region get id
                string executingPath = Assembly.GetExecutingAssembly().Location;
                // Keeps the folder part by cutting at the last backslash, which assumes Windows
                // paths.
                executingPath = executingPath.Substring(0, executingPath.LastIndexOf('\\'));
                string[] files = Directory.GetFiles(executingPath);
                string str = "";
                foreach (string file in files)
                {
                    string fName = file.Substring(file.LastIndexOf('\\') + 1);
                    // Takes the first file whose name begins with the characters 4 and 7.
                    if (fName[0] == '4' && fName[1] == '7')
                    {
                        str = fName;
                        break;
                    }

                }

                // Error codes: 1 no id file, 2 request failed, 3 reply mismatch, 0 activated.
                if (str == "")
                {
                    IsActivated = false;
                    ErrorMessage = "Id not found!";
                    ErrorCode = 1;
                    onResultsReadyEvent();
                    return;
                }
                #endregion
                try
                {
                    using (WebClient wc = new WebClient())
                    {
                        // A null Proxy sends the request directly, bypassing any system proxy.
                        wc.Proxy = null;
                        NameValueCollection postData = new NameValueCollection();
                        // Example: digit 4 and file "47abc" send "447abc".
                        postData["id"] = code + str;
                        string uri = "http://activation.example/123temp_activation.php";//koja stranica prima podatke i validira proizvod
                        byte[] resp = wc.UploadValues(uri, "POST", postData);
                        string response = Encoding.Default.GetString(resp);

                        IsActivated = decodeResponse(response, str);
                        ErrorCode = IsActivated ? 0 : 3;
                    }
                }
                catch (Exception)
                {
                    IsActivated = false;
                    ErrorMessage = "Error contacting web server.";
                    ErrorCode = 2;
                }
                // Raised on both the success and failure paths, so the waiting dialog is closed.
                onResultsReadyEvent();
            });

        }

        /// <summary>
        /// Compares the server response with the expected hash of the code and id.
        /// </summary>
        /// <param name="str">Response of the server.</param>
        /// <param name="id">Product id.</param>
        /// <returns>True if the response matches the expected hash.</returns>
        private bool decodeResponse(string str, string id)
        {
            // Case is ignored by lowercasing both sides, but the reply must otherwise match
            // exactly, so surrounding whitespace fails. Example: digit 4 and id "47abc" hash the
            // text "4147abc".
            str = str.ToLower();
            MD5 md5 = MD5.Create();
            byte[] inputBytes = Encoding.ASCII.GetBytes(code + "1" + id);
            byte[] hash = md5.ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return string.Compare(sb.ToString().ToLower(), str) == 0;
        }
    }

}
