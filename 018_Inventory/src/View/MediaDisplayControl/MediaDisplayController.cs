/*
 * Keeps one media window. OpenForm creates it on first use and again after it has been disposed.
 * Because a user close only hides the form, the same instance and its player are reused. ShowMedia
 * relies on OpenForm having made the form: it sets the title and info text, then either loads a
 * photo into the picture box or hides the box and plays the film at the seek position.
 * Double-clicking the picture resizes the window to the image plus the info label.
 */
using Inventory.View.StatusDataControl.MediaDisplay;
using Inventory.View.VideoPlayerUserControl;

namespace Inventory.View.MediaDisplayControl
{
    /// <summary>
    /// One window for the photos and films of the findings; it is created when first shown.
    /// </summary>
    public class MediaDisplayController : IMediaDisplay
    {
        private MediaDisplayView view;

        /// <summary>
        /// False both when no window was ever made and when it is hidden.
        /// </summary>
        public bool IsFormDisplayed => view != null && view.Visible;

        public void OpenForm()
        {
            // A disposed form cannot be shown again; the form is disposed when it closes for a
            // reason other than the user (see the FormClosing handler below).
            if (view == null || view.IsDisposed)
            {
                view = new MediaDisplayView();
                view.CropFormSize += () =>
                {
                    var image = view.PictureBoxForImage.Image;
                    if (image != null)
                        view.ClientSize = new Size(image.Width, image.Height + view.BottomHeight);
                };
            }
            view.Visible = true;
        }

        public void HideForm()
        {
            if (view != null) view.Visible = false;
        }

        public void ShowMedia(string absoluteFilePath, MediaDisplayType fileType, string additionalBottomInfo, string title, int videoFileSeekPosition = 0)
        {
            view.Title = title;
            view.LabelAdditionalInfo = additionalBottomInfo;
            // Cleared first, so a missing photo file or a film leaves an empty box instead of the
            // previous image.
            view.PictureBoxForImage.Image = null;
            if (fileType == MediaDisplayType.FOTO)
            {
                view.PictureBoxForImage.Visible = true;
                // Read through File (the media path is joined with '\', which Mono maps only there).
                if (File.Exists(absoluteFilePath))
                    view.PictureBoxForImage.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(absoluteFilePath)));
                return;
            }
            view.PictureBoxForImage.Visible = false;
            PlayVideo(absoluteFilePath, videoFileSeekPosition);
        }

        /// <summary>
        /// The WPF player in its own method: photos are shown where WPF is not there (Mono).
        /// </summary>
        private void PlayVideo(string absoluteFilePath, int videoFileSeekPosition)
        {
            view.VideoPlayerControl.Play(absoluteFilePath);
            view.VideoPlayerControl.Seek(videoFileSeekPosition);
        }

        /// <summary>
        /// Does nothing when no window was ever made.
        /// </summary>
        public void Dispose() => view?.Dispose();
    }

    public class MediaDisplayView : Form, IMediaDisplayView
    {
        public event Action CropFormSize;

        /// <summary>
        /// Its height is BottomHeight, the amount the crop handler adds below the image.
        /// </summary>
        private readonly Label labelInfo = new() { Dock = DockStyle.Bottom, Height = 24 };
        private VideoPlayerControl videoPlayer;

        public string LabelAdditionalInfo { set => labelInfo.Text = value; }
        public PictureBox PictureBoxForImage { get; } = new() { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        /// <summary>
        /// The player (WPF) is made on first use, for films only.
        /// </summary>
        public VideoPlayerControl VideoPlayerControl
        {
            get
            {
                if (videoPlayer == null)
                {
                    videoPlayer = new VideoPlayerControl { Dock = DockStyle.Fill };
                    Controls.Add(videoPlayer);
                    // Both the player and the picture box dock Fill; BringToFront places the
                    // player above the picture box.
                    videoPlayer.BringToFront();
                }
                return videoPlayer;
            }
        }
        public string Title { set => Text = value; }
        public int BottomHeight => labelInfo.Height;

        public MediaDisplayView()
        {
            // 504 minus the 24 px label leaves 640 × 480 for the picture.
            ClientSize = new Size(640, 504);
            Controls.Add(PictureBoxForImage);
            Controls.Add(labelInfo);
            PictureBoxForImage.DoubleClick += (_, __) => CropFormSize?.Invoke();
            FormClosing += (_, e) =>
            {
                // Only a close by the user is turned into Hide; other close reasons go ahead and
                // dispose the form, which OpenForm then replaces.
                if (e.CloseReason != CloseReason.UserClosing) return;
                e.Cancel = true;
                Hide();
            };
        }
    }
}
