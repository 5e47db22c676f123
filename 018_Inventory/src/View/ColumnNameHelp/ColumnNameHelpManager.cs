/*
 * Shows a floating help window above a DataGridView when F1 is released, and hides it on the next
 * F1. The manager registers itself as an application-wide message filter. It also hooks the main
 * form's close, move, activate and deactivate events, so the help window follows the form, stays
 * topmost while the main form or the help window is active, and closes with the form. SetSource
 * picks which grid the help describes; that grid's scroll and resize events then push its
 * horizontal offset and column data into the open help window. At most one help window exists at a
 * time, tracked in helpForm.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Inventory.View.ColumnNameHelp;

public class ColumnNameHelpManager : IMessageFilter {
    private const int WM_KEYDOWN = 0x0100;
    private const int WM_KEYUP = 0x0101;
    private const int WM_LEFTMOUSEDOWN = 0x0201;
    private const int WM_LEFTMOUSEUP = 0x0202;
    private const int WM_LBUTTONDBLCLK = 0x0203;

    FormMain parent;
    /// <summary>
    /// Null whenever no help window is open; every handler checks it before touching the window.
    /// </summary>
    IHelpForm? helpForm;

    public DataGridView? Source{ get; private set; }
    public ColumnNameHelpManager(FormMain form) {
        parent = form;
        form.FormClosed += new FormClosedEventHandler(form_FormClosed);
        form.Move += new EventHandler(form_Move);
        form.Deactivate += new EventHandler(form_Deactivate);
        form.Activated += new EventHandler(form_Activated);
        // The filter sees messages for every window in the application, so F1 is caught whichever
        // control has focus; form_FormClosed removes it again.
        Application.AddMessageFilter(this);
    }
    private void form_Activated(object? sender, EventArgs e) {
        if(helpForm != null){
            if(!((Form) helpForm).TopMost) {
                ((Form) helpForm).TopMost = true;
                Debug.WriteLine("Activated ");
            }
        }
    }
    private void form_Deactivate(object? sender, EventArgs e) {
        if(helpForm != null){
            if(((Form) helpForm).TopMost) {
                // TopMost is cleared only when focus has gone to some other form, so the help
                // window stays on top while the user moves between it and the main form.
                if(Form.ActiveForm != helpForm && Form.ActiveForm != parent) {
                    ((Form) helpForm).TopMost = false;
                    Debug.WriteLine("dectivated ");
                }
            }
        }
    }
    private void form_Move(object? sender, EventArgs e) {
        if(helpForm != null)
            SetHelpFormPosition();
    }
    private void form_FormClosed(object? sender, FormClosedEventArgs e) {
        if(helpForm != null)
            ((Form) helpForm).Close();
        Application.RemoveMessageFilter (this);
    }
    

    public void SetSource(DataGridView source) {
        // An open help window still describes the previous grid, so it is closed before switching.
        if(helpForm != null) CloseHelpForm();
        
        // Remove suscription to source
        if(Source != null) {
            Source.Scroll -= dataGridView_Scroll;
            Source.Resize -= dataGridView_Resize;
        }
        // Detaching from the new grid first means that passing the same grid again does not attach
        // its handlers twice.
        if(source != null) {
            source.Scroll -= dataGridView_Scroll;
            source.Resize -= dataGridView_Resize;
        }

        Source = source;
        
        // New suscription to the new source
        if(source == null) return;
        source.Scroll += dataGridView_Scroll;
        source.Resize += dataGridView_Resize;
    }

    private void dataGridView_Resize(object? sender, EventArgs e) {
            if(helpForm != null)
            helpForm.UpdateData(Source!);
    }

    private void dataGridView_Scroll(object? sender, ScrollEventArgs e) {
        /// SCROLL
        if(helpForm != null && e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            helpForm.SetScrollOffset(Source!.HorizontalScrollingOffset);
    }


    public bool PreFilterMessage(ref Message m){

        switch (m.Msg) {
            case WM_KEYUP: {
                // Masking with KeyCode keeps only the key-code bits of the virtual key in WParam.
                Keys key = (Keys) (int) m.WParam & Keys.KeyCode;
                if(key == Keys.F1) {
                    toggleColumnHelpForm();
                    // Returning true consumes the key-up, so it is not dispatched to the focused
                    // control.
                    return true;
                }
            break;
            }

            case WM_LEFTMOUSEDOWN:
            case WM_LEFTMOUSEUP:
            case WM_LBUTTONDBLCLK:
            break;
        }
        return false;
    }

    private void toggleColumnHelpForm() {
        if(Source == null) return;

        if(helpForm == null) {
            helpForm = new HelpFormPictureBox();
            helpForm.UpdateData(Source);
            ((Form) helpForm).FormClosed += (e1,e2) => helpForm = null;
            SetHelpFormPosition();
            ((Form) helpForm).Show();
        } else
            CloseHelpForm();
    }

    private void SetHelpFormPosition() {
        if(helpForm != null)
            helpForm.BottomLeftLocation = Source!.PointToScreen(new(0, 0));
    }

    private void CloseHelpForm() {
        ((Form) helpForm!).Close();
        helpForm = null;
    }
}
