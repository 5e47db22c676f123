/*
 * Runs online activation on a background task behind a modal waiting dialog. The task makes its
 * interop calls on the UI thread through Invoke, sends credentials and a request code to the
 * server, and passes the returned key to the interop layer. Failures inside the worker go into the
 * shared exception field, which PerformActivation rethrows once the dialog has closed.
 */
using WELBEBEXCManager;
using Manager.View;
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Manager.Model
{
  /// <summary>
  /// UserCanceled is set true only when a cancel is noticed after the server has replied.
  /// </summary>
  public class OnlineActivationException : Exception
  {
    public bool UserCanceled { get; set; }

    public OnlineActivationException(string message, Exception inner = null)
    : base(message, inner)
    {
      UserCanceled = false;
    }
  }

  public class OnlineActivator
  {
    #region Private variables

    private IWaitingView waitingDialog;
    /// <summary>
    /// Set by the worker task and read on the calling thread after ShowDialog returns.
    /// </summary>
    private Exception exception;

    #endregion Private variables

    #region Public methods

    /* Perfom an activation
       * The server sends us the data with which we can activate the modules the customer payed for.
       */

    public void PerformActivation(string username, string pass, int version)
    {
      this.exception = null;

      var cts = new CancellationTokenSource();
      var t = new Task(() =>
        {
          try
          {
            performActivation(username, pass, version, cts.Token);
          }
          catch (Exception ex)
          {
            // Catching everything here lets the close call below still run; without it ShowDialog
            // would never return.
            this.exception = ex;
          }
          ((Control)waitingDialog).Invoke(new Action(() => waitingDialog.CloseForm()));
        }, cts.Token);

      // The task is started from HandleCreated because its Invoke calls need the dialog's handle
      // to exist.
      waitingDialog = new WaitingView();
      ((Form)waitingDialog).HandleCreated += (_, __) => t.Start();
      // This only signals the token; the dialog stays open until the worker closes it.
      waitingDialog.Canceled += () => cts.Cancel();
      ((Form)waitingDialog).ShowDialog();

      if (exception != null)
        throw exception;
    }

    #endregion

    #region Private methods

    /* Perform an activation
       * The server sends us the data with which we can activate the modules the customer payed for.
       */

    private void performActivation(string username, string pass, int version, CancellationToken token)
    {
      String errormessage = "";

      try
      {
        // Invoke blocks until the UI thread has set requestKey, so the key is filled in before
        // PrepareData uses it.
        string requestKey = null;
        ((Control)waitingDialog).Invoke(new Action(() => requestKey = InteropWrapper.Instance.GetRequestCode()));
        var communication = new ConnectionManager();
        NameValueCollection postData = ConnectionManager.PrepareData(username, pass, requestKey);

        // Each server event copies the cancel state into Stop, so the Cancel button can halt the
        // exchange.
        communication.NextServerEvent += a => a.Stop = token.IsCancellationRequested;
        var data = communication.GetDataFromServer(postData);
        // This returns without recording a failure, so PerformActivation returns normally and no
        // key is processed.
        if (data == null)
          return;

        if (token.IsCancellationRequested)
        {
          exception = new OnlineActivationException("User canceled!"){ UserCanceled = true};
          return;
        }

        ParsedData parsed = null;
        try
        {
          parsed = ServerDataParser.Parse(data);
        }
        catch (System.Xml.XmlException ex)
        {
          // Malformed XML is rewrapped so it reaches the invalid-data handler below.
          throw new ServerDataResponseException(ex);
        }

        ((Control)waitingDialog).Invoke(new Action(() => InteropWrapper.Instance.ProcesTheKey(parsed.ActivationKey, version)));
      }
      catch (ConnectionFailedException ex)
      {
        // Known failures are wrapped with a user-facing message and keep the original as the inner
        // exception; other exceptions reach the catch-all in PerformActivation unwrapped.
        errormessage = "Unable to connect to the server";
        this.exception = new OnlineActivationException(errormessage, ex);
      }
      catch (ServerDataResponseException ex)
      {
        errormessage = "Invalid data returned from the server.";
        this.exception = new OnlineActivationException(errormessage, ex);
      }
      catch (InvalidUserOrPasswordException ex)
      {
        errormessage = "Username or password is invalid";
        this.exception = new OnlineActivationException(errormessage, ex);
      }
      catch (InvalidRequestKeyException ex)
      {
        errormessage = "Request key is invalid";
        this.exception = new OnlineActivationException(errormessage, ex);
      }
    }

    #endregion
  }
}
