/*
 * View contract for a naming dialog. It exposes editable street, type, start and step fields with
 * their choice lists, and preview labels, colors and counter text. It also raises events for OK,
 * cancel and data changes, and reports column indexes, which parts are used and the digit
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SewageCommands.NameManager;
public interface INameManagerView
{
    string StreetId { get; set; }
    string PipeType { get; set; }
    List<string> PipeTypes { get; set; }
    string ShaftType { get; set; }
    List<string> ShaftTypes { get; set; }
    string StartId { get; set; }
    string StepId { get; set; }
    /// <summary>
    /// The preview labels are write-only, so the presenter pushes text into them but cannot read it
    /// back.
    /// </summary>
    string PreviewLabel1 { set; }
    string PreviewLabel2 { set; }
    string PreviewLabel3 { set; }
    void Close();
    public event Action CloseOk;
    public event Action CloseCancel;
    public event Action DataChanged;
    public int StreetIdColumnIndex { get; }
    public int PipeTypeColumnIndex { get; }
    public int ShaftTypeColumnIndex { get; }
    public int PipeIdColumnIndex { get; }
    public bool IsStreetIdUsed { get; }
    public bool IsPipeTypeUsed { get; }
    public bool IsShaftTypeUsed { get; }
    string DigitsCount { get; }
    bool Is0Displayed { get; }
    Color Preview1Color { set; }
    Color CharacterCounterColor { set; }
    string CharacterCounterText { set; }
}
