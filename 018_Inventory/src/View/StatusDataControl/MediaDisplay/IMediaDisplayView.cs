/*
 * Declares the FOTO/VIDEO choice taken by ShowMedia and the view behind it: a PictureBox, a
 * VideoPlayerControl, visibility, caption, title, bottom height and a CropFormSize event.
 */
using Inventory.View.VideoPlayerUserControl;
using System;
using System.Windows.Forms;

namespace Inventory.View.StatusDataControl.MediaDisplay
{
    public enum MediaDisplayType
    {
        FOTO,
        VIDEO
    }

    public interface IMediaDisplayView
    {
        event Action CropFormSize;

        string LabelAdditionalInfo { set; }
        PictureBox PictureBoxForImage { get; }
        VideoPlayerControl VideoPlayerControl { get; }
        bool Visible { get; set; }
        string Title { set; }
        int BottomHeight { get; }
    }
}
