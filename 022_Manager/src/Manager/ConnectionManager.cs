/*
 * Posts form data to a list of authentication URLs in order, using a WebClient with no proxy, and
 * returns the bytes of the first non-null response. If reading the URL list fails, it shows a
 * message box and returns null. After each URL that throws, subscribers to NextServerEvent can set
 * Stop to abort with a null result. When no URL yields data, it throws ConnectionFailedException
 * carrying the last WebException message, or an empty message if there was none.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace Manager
{
    /// <summary>
    /// Passed to NextServerEvent handlers. Setting Stop to true makes GetDataFromServer return null
    /// instead of trying the next URL.
    /// </summary>
    public class NextServerEventArgs
    {
        public bool Stop { get; set; }
    }

    /// <summary>
    /// Exception when connection failed
    /// </summary>
    public class ConnectionFailedException : Exception
    {
        /// <summary>
        /// Object constructor
        /// </summary>
        public ConnectionFailedException(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }


        public string ErrorMessage { get; private set; }
    }

    /// <summary>
    /// Connection with server
    /// </summary>
    public class ConnectionManager
    {
        /// <summary>
        /// Connect and send data
        /// </summary>
        public byte[] GetDataFromServer(NameValueCollection data)
        {
            // ServicePointManager settings are process-wide, so these lines affect every later
            // HTTP request in the process, not just this one.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;


            using (var client = new WebClient())
            {
                // A null proxy sends requests directly and ignores any system proxy configuration.
                client.Proxy = null;

                byte[] serverDataResult = null;

                WebException webException = null;

                System.Collections.Generic.IEnumerable<string> urls = null;

                try
                {
                    // Only file-not-found, XML and invalid-data errors are turned into the message
                    // box. Any other exception propagates to the caller.
                    urls = Model.UrlManager.GetAuthenticationUrls();
                }
                catch (Exception ex) when (ex is System.IO.FileNotFoundException || ex is XmlException || ex is InvalidDataException)
                {
                    MessageBox.Show("Problem with reading connection urls. Check file \"authentication.xml\" in Libraries", "Unable to activate", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return null;
                }

                // URLs are tried in order, and the first non-null response wins. A WebException
                // from connect is caught below, recorded and followed by NextServerEvent.
                foreach (string url in urls)
                {
                    try
                    {
                        serverDataResult = connect(url, client, data);

                        if (serverDataResult != null)
                        {
                            break;
                        }
                        else
                        {
                            // A null response moves straight to the next URL without raising
                            // NextServerEvent.
                            continue;
                        }
                    }
                    catch (WebException ex)
                    {
                        // Only the most recent WebException is kept, so the final error message
                        // comes from the last URL that failed.
                        serverDataResult = null;

                        webException = ex;
                    }

                    NextServerEventArgs args = new NextServerEventArgs();

                    args.Stop = false;

                    OnNextServerEvent(args);

                    if (args.Stop)
                    {
                        return null;
                    }
                }

                // Also reached when the URL list is empty or every URL returned null. The
                // exception message is then empty.
                if (serverDataResult == null)
                {
                    string message = "";

                    if (webException != null)
                    {
                        message = webException.Message;
                    }

                    throw new ConnectionFailedException(message);
                }

                return serverDataResult;

            }
        }

        /// <summary>
        /// Prepare data to send
        /// </summary>
        public static System.Collections.Specialized.NameValueCollection PrepareData(string name, string pass, string requestKey)
        {
            // The form field names are "user", "pass" and "key".
            return new System.Collections.Specialized.NameValueCollection()
            {
                {"user", name },
                {"pass", pass },
                {"key", requestKey}
            };
        }

        /// <summary>
        /// Connect to server
        /// </summary>
        private byte[] connect(string url, WebClient client, NameValueCollection data)
        {
            try
            {
                // UploadValues sends the collection as a form-encoded POST and returns the raw
                // response body.
                return client.UploadValues(url, data);
            }
            catch (WebException)
            {
                throw;
            }
        }

        /// <summary>
        /// Raised once after each URL that threw a WebException, on the calling thread.
        /// </summary>
        public event Action<NextServerEventArgs> NextServerEvent;

        private void OnNextServerEvent(NextServerEventArgs e)
        {
            NextServerEvent?.Invoke(e);
        }
    }
}
