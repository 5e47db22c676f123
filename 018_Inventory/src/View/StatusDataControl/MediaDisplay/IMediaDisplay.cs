/*
 * Media window contract that opens, hides and reports its form and shows one photo or video with
 * caption and title. The video start position defaults to 0, and the window is disposable.
 */
using System;

namespace Inventory.View.StatusDataControl.MediaDisplay
{
    public interface IMediaDisplay: IDisposable
    {
        void OpenForm();
        void HideForm();
        bool IsFormDisplayed { get; }
        void ShowMedia(string absoluteFilePath, MediaDisplayType fileType, string additionalBottomInfo, string title, int videoFileSeekPosition = 0);
    }
}
