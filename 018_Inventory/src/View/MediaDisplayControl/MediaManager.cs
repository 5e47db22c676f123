/*
 * Gives the app one shared entry point for showing media files. ShowMedia joins a file name onto
 * the folder kept in the user settings, opens the display form and then passes it the full path.
 * Instance builds the object on first access. Dispose frees the display and clears the shared
 * reference, so the next Instance access builds a fresh manager.
 */
using Inventory.Properties;
using Inventory.View.StatusDataControl.MediaDisplay;

namespace Inventory.View.MediaDisplayControl
{
    public class MediaManager : IDisposable
    {
        private static MediaManager _Instance;

        private IMediaDisplay display;

        public MediaManager()
        {
            display = new MediaDisplayController();
        }

        public static MediaManager Instance
        {
            get
            {
                if (_Instance == null) _Instance = new();
                return _Instance;
            }
        }

        public string MediaFolder
        {
            get
            {
                return Settings.Default.MediaFolder;
            }
            set
            {
                Settings.Default.MediaFolder = value;
                // Saved at once, so the folder stays stored in the user settings after the program
                // closes.
                Settings.Default.Save();
            }
        }

        public void ShowMedia(string fileName, MediaDisplayType fileType, string additionalBottomInfo = "", int videoSeekPosition = 0)
        {
            var mediaFolder = MediaFolder + "\\";
            var fullFileName = mediaFolder + fileName;

            display.OpenForm();
            // Both the full path and the bare file name are passed on.
            display.ShowMedia(fullFileName, fileType, additionalBottomInfo, fileName, videoSeekPosition);
        }

        public void CloseMedia()
        {
            display.HideForm();
        }

        public void Dispose()
        {
            display.Dispose();
            display = null;
            _Instance = null;
        }
    }
}
