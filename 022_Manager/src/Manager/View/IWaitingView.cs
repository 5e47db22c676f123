/*
 * Contract for a waiting dialog: Canceled reports a user cancel, and CloseForm ends the dialog.
 */
using System;

namespace Manager.View
{
    public interface IWaitingView
    {
      event Action Canceled;
      
      string ButtonText { get; set; }
      string FormTitle { get; set; }
      string Text { get; set; }

      void CloseForm();
    }
}
