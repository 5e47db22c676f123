using System;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms.Integration;


namespace Inventory.View.VideoPlayerUserControl
{
    /// <summary>
    /// Provides a WinForms user control that hosts a WPF MediaElement inside an ElementHost for video playback.
    /// </summary>
    /// <remarks>
    /// Call Play(string) to start playback of a local video file. Playback is controlled manually; Pause, Stop and
    /// Seek act directly on the hosted MediaElement.
    /// </remarks>
    public class VideoPlayerControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Integration.ElementHost _elementHost = null;
         private System.Windows.Controls.MediaElement _mediaPlayer = null;

        /// <summary>
        /// Initializes a new instance of the VideoPlayerControl class, setting up the user interface and required
        /// components for video playback.
        /// </summary>
        /// <remarks>The constructor invokes InitializeComponent to ensure that all UI elements and
        /// internal resources are properly initialized before the control is used.</remarks>
        public VideoPlayerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the hosted player; it runs from InitializeComponent after the components
        /// container exists, so the two setup methods must stay in that order.
        /// </summary>
        private void InitializeComponentInternal()
        {

            // Layout stays suspended until the host is docked and the size is set, then resumes
            // once at the end.
            SuspendLayout();

            // 
            // Use System.Windows.Controls.MediaElement directly (not Forms wrapper)
            // 
            _mediaPlayer = new System.Windows.Controls.MediaElement
            {
                LoadedBehavior = System.Windows.Controls.MediaState.Manual,
                UnloadedBehavior = System.Windows.Controls.MediaState.Close,
                Stretch = System.Windows.Media.Stretch.Uniform,
            };



            // ElementHost puts the WPF MediaElement inside WinForms. Dock Fill makes the video
            // follow the control's size, and Stretch.Uniform keeps the aspect ratio.
            _elementHost = new ElementHost
            {
                Dock = DockStyle.Fill,
                Child = _mediaPlayer
            };

            Controls.Add(_elementHost);
            Name = "VideoPlayerControl";
            Size = new System.Drawing.Size(640, 360);
            ResumeLayout(false);
        }


        /// <summary>
        /// Starts playback of the specified video file.
        /// </summary>
        /// <param name="filePath">The full path to the video file to play. Nothing happens if the file does not exist.</param>
        public void Play(string filePath)
        {
            // A missing file returns silently and leaves the current Source unchanged.
            if (!System.IO.File.Exists(filePath))
                return;
            // UriKind.Absolute throws on a relative path, so filePath must be a full path.
            _mediaPlayer.Source = new Uri(filePath, UriKind.Absolute);
            // LoadedBehavior is Manual, so setting Source does not start playback and Play must be
            // called. Manual is also what lets Pause, Stop and Seek act directly.
            _mediaPlayer.Play();
        }

        /// <summary>
        /// Pauses the media playback.
        /// </summary>
        public void Pause() => _mediaPlayer.Pause();

        /// <summary>
        /// Stops the media playback.
        /// </summary>
        public void Stop() => _mediaPlayer.Stop();

        /// <summary>
        /// Sets the playback position to the specified number of seconds from the start.
        /// </summary>
        /// <param name="seconds">The playback position, in seconds, from the beginning of the media. Must be a non-negative integer.</param>
        public void Seek(int seconds) => _mediaPlayer.Position = TimeSpan.FromSeconds(seconds);
        

        /// <summary>
        /// Releases all resources used by the component when invoked with disposing set to true. Stops media playback
        /// and disposes managed objects to ensure proper cleanup before the component is finalized.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected void DisposeInternal(bool disposing)
        {
            // Playback is stopped and the media closed before the host is disposed.
            if (disposing)
            {
                _mediaPlayer?.Stop();
                _mediaPlayer?.Close();
                _elementHost?.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Releases the unmanaged resources used by the control and, optionally, releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The components container is disposed first, then the media and the host.
            DisposeInternal(disposing);
            base.Dispose(disposing);
        }

        #region Vom Designer eingreifen
        //component Bereich
        private System.ComponentModel.IContainer components = null;
        //Von Designer aus (nur manuell)
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.InitializeComponentInternal();

        }
        #endregion
    }
}
