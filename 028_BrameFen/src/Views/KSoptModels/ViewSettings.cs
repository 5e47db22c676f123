/*
 * Holds the two RAP apply flags, loading them from the KSOpt2 user settings when first used and
 * saving both back on every change. The single shared instance is reached through Instance.
 */
using Bricscad.ApplicationServices;
using Newtonsoft.Json.Linq;
using BrameFen.SewageElements;
using MyUtilities.Geometry;
using BrameFen.Networks;
using BrameFen.Controllers;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Exception = System.Exception;

namespace BrameFen.Views.KSoptModels
{
    public class ViewSettings : INotifyPropertyChanged
    {
        public static ViewSettings Instance { get; } = new ViewSettings();

        public event PropertyChangedEventHandler? PropertyChanged;
        bool rapInApply = false;
        public bool RapInApply
        {
            get => rapInApply;
            set { rapInApply = value; OnPropertyChanged(); save(); }
        }
        bool rapOutApply = false;
        public bool RapOutApply
        {
            get => rapOutApply;
            set { rapOutApply = value; OnPropertyChanged(); save(); }
        }

        /// <summary>
        /// Each property setter calls save(), which writes both fields. RAPOUT is read before
        /// RapInApply is set because that first save() writes the still-false rapOutApply back to
        /// the stored setting. If loading fails, both flags stay false.
        /// </summary>
        private ViewSettings()
        {
            try
            {
                var rapOut = Properties.KSOpt2.Default.RAPOUT_Apply;
                RapInApply = Properties.KSOpt2.Default.RAPIN_Apply;
                RapOutApply = rapOut;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Both flags are written on every save; a failure is only logged as a warning.
        /// </summary>
        private void save()
        {
            try
            {
                Properties.KSOpt2.Default.RAPIN_Apply = rapInApply;
                Properties.KSOpt2.Default.RAPOUT_Apply = rapOutApply;
                Properties.KSOpt2.Default.Save();
            }
            catch (Exception ex)
            {
                var msg = $"Problem saving KSOPT settings. {ex}";
                MyLog.MyTraceSource.Warning(msg);
            }
        }
        void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this,
              new PropertyChangedEventArgs(name));
        }
    }
}
