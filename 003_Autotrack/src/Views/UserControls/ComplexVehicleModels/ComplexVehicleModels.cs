/*
 * Edits the chain of a combined vehicle. allBuilders mirrors the combined builder as the truck at
 * index 0 followed by its trailers in order, and every add, replace and remove updates both the
 * same way. New members come from a selection dialog that offers trucks when the list is empty and
 * trailers otherwise. The chosen template is deep-cloned, and a cancelled dialog leaves everything
 * unchanged.
 */
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleBuilders.Builders;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autotrack.Views.UserControls.ComplexVehicleModels
{
    /// <summary>
    /// Pairs one member builder with the combined builder it belongs to.
    /// </summary>
    public class SingleItemModel
    {
        public ComplexBuilder ComplexBuilder { get; set; }
        public IVehicleBuilder Builder { get; set; }
        public SingleItemModel(ComplexBuilder complexBuilder, IVehicleBuilder builder)
        {
            ComplexBuilder = complexBuilder;
            Builder = builder;
        }
    }

    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        public IReadOnlyList<IVehicleBuilder> AllBuilders => allBuilders;
        public ComplexBuilder ComplexBuilder => complexBuilder;

        private ComplexBuilder complexBuilder { get; }
        readonly List<IVehicleBuilder> allBuilders = [];
        public ViewModel(ComplexBuilder builder)
        {
            this.complexBuilder = builder;
            // The truck goes first, so index 0 means the truck in the other methods.
            this.allBuilders.Add(builder.TruckBuilder);
            this.allBuilders.AddRange(builder.TrailerBuilders);
            OnPropertyChanged(nameof(AllBuilders));
            OnPropertyChanged(nameof(ComplexBuilder));
        }

        /// <summary>
        /// 車両を追加
        /// </summary>
        public void AddVehicle()
        {
            SelectBuilderWindow w = new();

            // An empty list means there is no truck yet, so the first vehicle added must be a
            // truck.
            if (allBuilders.Count == 0)
            {
                w.InitializeTemplateTrucks();
                var b = w.ShowDialog();
                if (b == true)
                {
                    // Cloning gives this vehicle its own copy of the template rather than the
                    // template itself.
                    IBuilder newTruck = w.SelectedBuilder!.DeepClone();

                    ComplexBuilder.TruckBuilder = (TruckBuilderBase)newTruck;
                    if (allBuilders.Count == 0) allBuilders.Add(complexBuilder.TruckBuilder);
                    else allBuilders[0] = complexBuilder.TruckBuilder;
                }
            }
            else
            {
                w.InitializeTemplateTrailers();
                var b = w.ShowDialog();
                if (b == true)
                {
                    IBuilder newTrailer = w.SelectedBuilder!.DeepClone();
                    // Appending to both lists keeps their order matched, with this list offset by
                    // one for the truck.
                    complexBuilder.TrailerBuilders.Add((TrailerBuilderBase)newTrailer);
                    allBuilders.Add((IVehicleBuilder)newTrailer);

                }
            }

            OnPropertyChanged(nameof(AllBuilders));

        }

        /// <summary>
        /// Returns the new builder, or null if the dialog was cancelled.
        /// </summary>
        public IVehicleBuilder? ReplaceVehicle(IVehicleBuilder b)
        {
            SelectBuilderWindow w = new();
            IVehicleBuilder? newBuilder = null;

            // Reference comparison with the first entry opens the truck dialog for the truck and
            // the trailer dialog for anything else.
            if (b == allBuilders[0])
            {
                w.InitializeTemplateTrucks();
                var b2 = w.ShowDialog();
                if (b2 == true)
                {
                    IBuilder newTruck = w.SelectedBuilder!.DeepClone();
                    newBuilder = (IVehicleBuilder)newTruck;
                    ComplexBuilder.TruckBuilder = (TruckBuilderBase)newTruck;
                    if (allBuilders.Count == 0) allBuilders.Add(complexBuilder.TruckBuilder);
                    else allBuilders[0] = complexBuilder.TruckBuilder;
                }
            }
            else
            {
                w.InitializeTemplateTrailers();
                var b2 = w.ShowDialog();
                if (b2 == true)
                {
                    IBuilder newTrailer = w.SelectedBuilder!.DeepClone();
                    // The trailer is replaced at its own position in each list, so its place in
                    // the chain is kept: the second trailer sits at 1 in TrailerBuilders and at 2
                    // here.
                    int i = complexBuilder.TrailerBuilders.IndexOf((TrailerBuilderBase)b);
                    newBuilder = (IVehicleBuilder)newTrailer;
                    complexBuilder.TrailerBuilders[i] = (TrailerBuilderBase)newTrailer;

                    int j = allBuilders.IndexOf(b);
                    allBuilders[j] = (IVehicleBuilder)newTrailer;

                }
            }

            OnPropertyChanged(nameof(AllBuilders));

            return newBuilder;
        }

        public void RemoveVehicle(IVehicleBuilder b)
        {
            // Index 0 is the truck and is refused, so only trailers can leave the chain.
            if (allBuilders.IndexOf(b) == 0) throw new NotSupportedException("Truck can't be removed");

            complexBuilder.TrailerBuilders.Remove((TrailerBuilderBase)b);
            allBuilders.Remove(b);

            OnPropertyChanged(nameof(AllBuilders));
        }

        void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }


}
