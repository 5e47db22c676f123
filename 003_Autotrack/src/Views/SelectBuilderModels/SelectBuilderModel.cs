/*
 * Holds the choices and the pick for a builder selection view. Both are plain auto-properties, so
 * replacing either after the view has bound raises no change event.
 */
using Autotrack.Models.VehicleBuilders;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autotrack.Views.SelectBuilderModels
{
    public class SelectBuilderModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// 選択されたビルダ
        /// </summary>
        public IVehicleBuilder? SelectedBuilder { get; set; }

        /// <summary>
        /// 選択肢のビルダたち
        /// </summary>
        public IEnumerable<IVehicleBuilder> Builders { get; set; }

        private void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); ;
        }
        public SelectBuilderModel()
        {

        }
    }
}
