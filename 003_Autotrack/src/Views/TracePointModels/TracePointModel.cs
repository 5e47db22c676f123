/*
 * Backs a trace color editor. It keeps a list of trace points, tracks one selected entry, and
 * exposes that entry's color both as a whole Color and as R, G and B byte channels. Each channel
 * setter rebuilds the color and routes it through the Color setter. That setter writes both the
 * color and a fresh brush to the selected entry, then announces every derived property so bound
 * swatches and sliders stay in step.
 */
using Autotrack.Models;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Autotrack.Views.TracePointModels
{
    public class TracePointModel : Notify
    {
        /// <summary>
        /// 軌跡を描く対象車両
        /// </summary>
        private SingleTracePoint? selected;
        private ObservableCollection<SingleTracePoint> tracePoints; //軌跡を描れる車両のリスト
        /// <summary>
        /// 軌跡を描れる車両のリスト
        /// </summary>
        public ObservableCollection<SingleTracePoint> TracePoints
        {
            get => tracePoints;
            set
            {
                tracePoints = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// 選択された軌跡を描く車両
        /// </summary>
        public SingleTracePoint? Selected
        {
            get => selected;
            set
            {
                // Changing the selection re-announces every color view, since they all read from
                // the newly selected entry.
                selected = value;
                OnPropertyChanged(); ;
                OnPropertyChanged(nameof(Color));
                OnPropertyChanged(nameof(R));
                OnPropertyChanged(nameof(G));
                OnPropertyChanged(nameof(B));
                OnPropertyChanged(nameof(Brush));
            }
        }

        public Brush? Brush
        {
            get => selected?.Brush;
            set
            {

            }
        }

        /// <summary>
        /// 色
        /// </summary>
        public Color Color
        {
            // With nothing selected the editor shows black.
            get => selected?.Color ?? Colors.Black;
            set
            {
                // Requires a selected entry. The brush is rebuilt from the new color, so the two
                // never drift apart.
                selected!.Color = value;
                selected.Brush = new SolidColorBrush(value);
                OnPropertyChanged();
                OnPropertyChanged(nameof(Brush));
                OnPropertyChanged(nameof(R));
                OnPropertyChanged(nameof(G));
                OnPropertyChanged(nameof(B));
            }
        }

        /// <summary>
        /// swatchチャートの値
        /// </summary>
        public byte R
        {
            get => Color.R;
            set
            {
                // Keeps the other two channels from the current color: (10, 20, 30) with R set to
                // 200 becomes (200, 20, 30).
                Color c = selected!.Color;
                Color = Color.FromRgb(value, c.G, c.B);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// swatchチャートの値
        /// </summary>
        public byte G
        {
            get => Color.G;
            set
            {
                Color c = selected!.Color;
                Color = Color.FromRgb(c.R, value, c.B);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// swatchチャートの値
        /// </summary>
        public byte B
        {
            get => Color.B;
            set
            {
                Color c = selected!.Color;
                Color = Color.FromRgb(c.R, c.G, value);
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// new TracePointModel() resolves to this constructor rather than the one with an optional
        /// argument, and starts with an empty list.
        /// </summary>
        public TracePointModel()
        {
            TracePoints = [];
        }
        /// <summary>
        /// 初期化メソッド
        /// </summary>
        /// <param name="tracePoints">ビューにセットするトレースポイント</param>
        public TracePointModel(IEnumerable<SingleTracePoint>? tracePoints = null)
        {
            TracePoints = [];
            if (tracePoints != null && tracePoints.Any())
            {
                // Items are added to a separate collection in their given order, so adding to or
                // removing from the passed sequence later does not affect TracePoints.
                foreach (var sel in tracePoints)
                    TracePoints.Add(sel);
            }
        }
        /// <summary>
        /// TracePointViewModelの初期化。
        /// </summary>
        public void Initialize()
        {
            // Empties the list in place, so views bound to the same collection see the removals.
            TracePoints.Clear();
        }
    }
}
