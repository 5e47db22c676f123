/*
 * Waiting dialog form that implements IWaitingView. Its Cancel button raises Canceled but does not
 * close the form; closing is left to CloseForm.
 */
using System;
using System.Windows.Forms;

namespace Manager.View
{
    public partial class WaitingView : Form, IWaitingView
    {
      public event Action Canceled;    
      
      public WaitingView() 
      {
        InitializeComponent();
        // Replaces the designer's English texts with German ones.
        this.label.Text = "Bitte Warten, eine Verbindung wird erstellt...";
        this.buttonCancel.Text = "Abbruch";
      }

      string IWaitingView.ButtonText
      {
        get { return this.buttonCancel.Text; }
        set { this.buttonCancel.Text = value; }
      }
      string IWaitingView.FormTitle
      { 
        get { return this.Text; }
        set
        {
          // An empty or null title becomes a single space, matching the designer's default.
          if (String.IsNullOrEmpty(value))
            value = " ";
          this.Text = value;
        }
      }

      string IWaitingView.Text
      { 
        get { return this.label.Text; }
        set { this.label.Text = value; }
      }      
      
      private void OnCanceledEvent()
      {
        // When there is no subscriber, the click does nothing.
        if (Canceled != null)
          Canceled();
      }

      public void CloseForm()
      {
        Close();
      }

      void buttonCancel_Click(object sender, System.EventArgs e)
      {
        OnCanceledEvent();
      }
    }
} 
