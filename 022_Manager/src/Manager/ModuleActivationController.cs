/*
 * Declares the activation mode, the module list and the view contract for the activation form.
 * IActivationView hands out the WinForms controls themselves rather than values, so code using it
 * reads and sets control state directly. The controls are grouped into online credentials, offline
 * request and activation keys, eight numbered module slots and a few general items.
 */
using System;
using System.Windows.Forms;
using Manager.View;
using Manager.Model;

namespace Manager
{
  /// <summary>
  /// Has two values, stored and read through IActivationView.ActivationMode.
  /// </summary>
  internal enum ActivationMode
  {
    ONLINE,
    OFFLINE
  }

  /// <summary>
  /// Has eight members, the same count as the numbered module control sets in IActivationView.
  /// </summary>
  enum Modules
  {
    LAGEPLAN,
    ACHSTRASSIERUNG,
    LANGENSCHNITT,
    QUERSCHNITTE,
    AlkisNAS,
    INVENTAR,
    DC,
    REFURBISH
  }

  internal interface IActivationView
  {
    #region Properties
    ActivationMode ActivationMode { get; set; }

    #region Online
    TextBox TextBox_Username { get; }
    TextBox TextBox_Password { get; }
    Button Button_ActivateOnline { get; }
    PictureBox PictureBox_OnlineUsername { get; }
    PictureBox PictureBox_OnlinePassword { get; }
    Label Label_OnlineInfo { get; }
    ErrorProvider ErrorProvider_Label_OnlineInfo { get; }
    CheckBox CheckBox_Online_Autoconnect { get; }
    #endregion

    #region Offline
    TextBox TextBox_RequestKey { get; }
    TextBox TextBox_ActivationKey { get; }
    Button Button_ActivateOffline { get; }
    Button Button_RequestCopy { get; }
    Button Button_ActivationPaste { get; }
    PictureBox PictureBox_Offline { get; }
    PictureBox PictureBox_LabelOfflineInfo { get; }
    PictureBox PictureBox_LabelOnlineInfo { get; }
    Label Label_OfflineInfo { get; }
    ErrorProvider ErrorProvider_Label_OfflineInfo { get; }
    #endregion

    #region Moduleactivation
    /// <summary>
    /// Each module slot from 1 to 8 has one control in each of the four groups below: a picture
    /// box, a text box, a days label and a label.
    /// </summary>
    PictureBox PictureBox_Module1 { get; }
    PictureBox PictureBox_Module2 { get; }
    PictureBox PictureBox_Module3 { get; }
    PictureBox PictureBox_Module4 { get; }
    PictureBox PictureBox_Module5 { get; }
    PictureBox PictureBox_Module6 { get; }
    PictureBox PictureBox_Module7 { get; }
    PictureBox PictureBox_Module8 { get; }

    TextBox TextBox_Module1 {  get; }
    TextBox TextBox_Module2 {  get; }
    TextBox TextBox_Module3 {  get; }
    TextBox TextBox_Module4 {  get; }
    TextBox TextBox_Module5 {  get; }
    TextBox TextBox_Module6 {  get; }
    TextBox TextBox_Module7 {  get; }
    TextBox TextBox_Module8 {  get; }

    Label Label_DaysModule1 { get; }
    Label Label_DaysModule2 { get; }
    Label Label_DaysModule3 { get; }
    Label Label_DaysModule4 { get; }
    Label Label_DaysModule5 { get; }
    Label Label_DaysModule6 { get; }
    Label Label_DaysModule7 { get; }
    Label Label_DaysModule8 { get; }

    Label Label_Module1 { get; }
    Label Label_Module2 { get; }
    Label Label_Module3 { get; }
    Label Label_Module4 { get; }
    Label Label_Module5 { get; }
    Label Label_Module6 { get; }
    Label Label_Module7 { get; }
    Label Label_Module8 { get; }
    #endregion


    #region General
    /// <summary>
    /// This property is write-only, so callers can set the version but cannot read it back.
    /// </summary>
    string Version { set; }
    Button Button_Close { get; }
    #endregion

    #endregion
  }
}
