/*
 * Registers the 2001-standard vehicle set into three caller-owned lists: truck templates, trailer
 * templates and complete vehicle combinations. LoadStandard first strips only the entries already
 * tagged Standard2001, so a repeated load replaces them instead of duplicating them, and entries
 * of other standards stay. It then builds six truck and four trailer templates and tags and
 * renames them. Next it composes the combinations from DeepClone results of those templates, with
 * per-vehicle dimension and axle overrides. Each combination is finally tagged, marked as a
 * standard vehicle and named from its BlockName plus the 2001 suffix.
 */
namespace Autotrack.Models.Standards
{
    using System.Collections.Generic;
    using System.Linq;
    using Autotrack.Models.VehicleBuilders;
    using Autotrack.Models.VehicleBuilders.Builders;
    using Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders;
    using Autotrack.Models.VehicleBuilders.Builders.TruckBuilders;

    internal class Standard2001
    {
        /// <summary>
        /// Removes from data every entry whose Standard equals the given version; entries of any
        /// other version stay in place.
        /// </summary>
        private static void RemoveRange<T>(StandardVersion standard, List<T> data) where T : IBuilder
        {
            // The matches are copied into a separate list first because Where is lazy, and
            // removing from data while it is being enumerated would throw
            // InvalidOperationException.
            List<T> rem = [.. data.Where(x => x.Standard == standard)];

            // Each match removes one occurrence, so as many entries are removed as were matched.
            foreach (var old in rem)
                data.Remove(old);
        }

        public static void LoadStandard(
            List<TruckBuilderBase> templateTrucks, List<TrailerBuilderBase> templateTrailers, List<ComplexBuilder> customBuilders)
        {
            var standard = StandardVersion.Standard2001;

            // Only 2001 entries are cleared here, unlike Standard2020.LoadStandard, which empties
            // the whole lists.
            RemoveRange(standard, templateTrucks);
            RemoveRange(standard, templateTrailers);
            RemoveRange(standard, customBuilders);

            //default truck builders
            var car = new CarBuilder() { Name = "Personenkraftwagen" };
            // Each truck template gets its 2001 dimensions before any of them is cloned below, so
            // the clones are taken after these values are set.
            car.SetDimensionsForStandard2001();
            var bus = new BusBuilder() { Name = "Bus" };
            bus.SetDimensionsForStandard2001();
            var van = new VanBuilder() { Name = "Transporter" };
            van.SetDimensionsForStandard2001();
            var semiTruck = new TruckBuilder() { Name = "Sattelzug" };
            semiTruck.SetDimensionsForStandard2001();
            var truckBox = new TruckBoxBuilder() { Name = "Lastkraftwagen" };
            truckBox.SetDimensionsForStandard2001();
            var garbage = new GarbageTruckBuilder() { Name = "Müllfahrzeug" };
            garbage.SetDimensionsForStandard2001();


            var factory = myPlugin.DI.Get<ComplexBuilderFactory>();
            var builderManager = myPlugin.DI.Get<BuilderManager>();
            

            //default complex builders
            bus.SetRearAxles(RearAxleType.DoubleWheel);

            // The trailer templates get no 2001 dimension call and keep the values their
            // constructors give.
            var longTrailer = new LongTrailerBuilder() { Name = "Anhänger Auflieger" };

            var semiTrailer = new SemiTrailerBuilder() { Name = "Anhänger (Klein)" };

            var trailer = new TrailerBuilder() { Name = "Anhänger (Groß)" };

            var busTrailer = new BusTrailerBuilder() { Name = "Anhänger (Bus)" };

            //default template trucks
            TruckBuilderBase[] trucks = { car, bus, van, semiTruck, truckBox, garbage };
            // The same instances held in the trucks array are added, so the Standard and Name
            // changes in the loop below also apply to the entries in templateTrucks.
            templateTrucks.AddRange(trucks);

            //default template trailers
            TrailerBuilderBase[] trailers = { longTrailer, semiTrailer, busTrailer, trailer };
            templateTrailers.AddRange(trailers);

            foreach (var truck in trucks)
            {
                // This tag is what RemoveRange matches on the next load, so without it a reload
                // would leave the old templates in place next to the new ones.
                truck.Standard = standard;
                // Example: the template named Bus becomes Bus (2001).
                truck.Name = StandardNameManager.FormatNameForStandard(truck.Name, standard);
            }

            foreach (var trailerBuilder in trailers)
            {
                trailerBuilder.Standard = standard;
                // Trailer names get the same suffix, so Anhänger (Bus) becomes Anhänger (Bus)
                // (2001).
                trailerBuilder.Name = StandardNameManager.FormatNameForStandard(trailerBuilder.Name, standard);
            }


            //loaded custom builders
            List<ComplexBuilder> stdBuilders = [];

            // Combinations are gathered in stdBuilders first, so the final tagging loop touches
            // only them and not the entries customBuilders already held.
            var builder = new ComplexBuilder()
            {
                Name = "Car",
                Description = "Regular car",
            };
            // The Name from the initializer is replaced at the end by BlockName plus the suffix,
            // so BlockName decides the name that is shown.
            builder.BlockName = "Personenkraftwagen";
            builder.Description = "";
            // The cast throws InvalidCastException if DeepClone returns something that is not a
            // TruckBuilderBase.
            builder.TruckBuilder = (TruckBuilderBase)car.DeepClone();
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Van",
                Description = "Van",
            };
            builder.BlockName = "Transporter";
            builder.Description = "Transporter / Wohnmobil";
            builder.TruckBuilder = (TruckBuilderBase)van.DeepClone();
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Bus",
                Description = "Regular bus",
            };
            builder.BlockName = "Reisebus - 1";
            builder.Description = "Reisebus / Linienbus (LBUS)";
            builder.TruckBuilder = (TruckBuilderBase)bus.DeepClone();
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Bus 3",
                Description = "Regular bus with 3 axles",
            };
            builder.BlockName = "Reisebus - 2";
            builder.Description = "Reisebus / Linienbus (LBUS14) - 3-Achsig";
            builder.TruckBuilder = (TruckBuilderBase)bus.DeepClone();
            // The three-axle bus is the bus clone with FrontLength 2.87, WheelBase 6.99 and
            // RearLength 3.84, followed by two double-wheel rear axles.
            builder.TruckBuilder.Dimensions.FrontLength = 2.87;
            builder.TruckBuilder.Dimensions.WheelBase = 6.99;
            // Called once the front length and wheelbase of this clone are in place and before its
            // rear length is set.
            builder.TruckBuilder.UpdateAckermann();
            builder.TruckBuilder.Dimensions.RearLength = 3.84;
            builder.TruckBuilder.SetRearAxles(RearAxleType.DoubleWheel, RearAxleType.DoubleWheel);
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Double bus",
                Description = "Bus with trailer",
            };
            builder.BlockName = "Gelenkbus";
            builder.Description = "GBUS";
            builder.TruckBuilder = (TruckBuilderBase)bus.DeepClone();
            builder.TruckBuilder.Dimensions.FrontLength = 2.65;
            builder.TruckBuilder.Dimensions.WheelBase = 5.98;
            builder.TruckBuilder.UpdateAckermann();
            builder.TruckBuilder.Dimensions.RearLength = 1.17;
            builder.TruckBuilder.Dimensions.RearAttachDistance = 0.81;
            // The articulated bus is the shortened bus clone with one bus trailer clone appended
            // as its only trailer.
            builder.TrailerBuilders.Add((TrailerBuilderBase)busTrailer.DeepClone());
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Truck box 2",
                Description = "Truck with 2 axles",
            };
            builder.BlockName = "LKW - 1";
            builder.Description = "kleiner LKW (2-Achsig)";
            builder.TruckBuilder = (TruckBuilderBase)truckBox.DeepClone();
            builder.TruckBuilder.UpdateAckermann();
            builder.TruckBuilder.SetRearAxles(RearAxleType.DoubleWheel);
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Truck box 3",
                Description = "Truck with 3 axles",
            };
            builder.BlockName = "LKW - 2";
            builder.Description = "großer LKW (3-Achsig)";
            builder.TruckBuilder = (TruckBuilderBase)truckBox.DeepClone();
            builder.TruckBuilder.Dimensions.FrontLength = 1.48;
            builder.TruckBuilder.Dimensions.WheelBase = 5.3;
            builder.TruckBuilder.Dimensions.RearLength = 3.32;
            builder.TruckBuilder.Dimensions.MaxWidth = 2.5;
            builder.TruckBuilder.SetRearAxles(RearAxleType.DoubleWheel, RearAxleType.DoubleWheel);
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Truck box 2 with Trailer",
                Description = "Truck with 2 axles and trailer",
            };
            builder.BlockName = "Lastzug LKS";
            builder.Description = "2-Achsig";
            builder.TruckBuilder = (TruckBuilderBase)truckBox.DeepClone();
            builder.TruckBuilder.Dimensions.FrontLength = 1.3;
            builder.TruckBuilder.Dimensions.WheelBase = 5.3;
            builder.TruckBuilder.UpdateAckermann();
            builder.TruckBuilder.Dimensions.RearLength = 2.9;
            // RearAttachDistance is negative here, while the articulated bus above uses 0.81.
            builder.TruckBuilder.Dimensions.RearAttachDistance = -2.3;
            builder.TrailerBuilders.Add((TrailerBuilderBase)trailer.DeepClone());
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Truck",
                Description = "Truck with 2 axles",
            };
            builder.BlockName = "Sattelzug";
            builder.Description = "";
            builder.TruckBuilder = (TruckBuilderBase)semiTruck.DeepClone();
            builder.TruckBuilder.SetRearAxles(RearAxleType.DoubleWheel);
            builder.TrailerBuilders.Add((TrailerBuilderBase)longTrailer.DeepClone());
            // First() refers to the long trailer clone added on the line before, so the list is
            // not empty and First does not throw.
            builder.TrailerBuilders.First().SetRearAxles(RearAxleType.DoubleWheel);
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Garbage 2",
                Description = "Garbage truck with 2 axles",
            };
            builder.BlockName = "Müllfahrzeug - 1";
            builder.Description = "2-Achsig";
            builder.TruckBuilder = (TruckBuilderBase)garbage.DeepClone();
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Garbage 3",
                Description = "Garbage with 3 axles",
            };
            builder.BlockName = "Müllfahrzeug - 2";
            builder.Description = "3-Achsig";
            builder.TruckBuilder = (TruckBuilderBase)garbage.DeepClone();
            builder.TruckBuilder.Dimensions.FrontLength = 1.55;
            builder.TruckBuilder.Dimensions.WheelBase = 4.89;
            builder.TruckBuilder.Dimensions.RearLength = 3.01;
            builder.TruckBuilder.Dimensions.MaxWidth = 2.5;
            builder.TruckBuilder.SetRearAxles(RearAxleType.DoubleWheel, RearAxleType.DoubleWheel);
            stdBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Garbage 3 (N)",
                Description = "Garbage with 3 axles and steer",
            };
            builder.BlockName = "Müllfahrzeug - 3";
            builder.Description = "3-Achsig mit Nachlaufachse";
            builder.TruckBuilder = (TruckBuilderBase)garbage.DeepClone();
            builder.TruckBuilder.Dimensions.FrontLength = 1.55;
            builder.TruckBuilder.Dimensions.WheelBase = 4.89;
            builder.TruckBuilder.Dimensions.RearLength = 3.01;
            builder.TruckBuilder.Dimensions.MaxWidth = 2.5;
            // Same dimensions as Garbage 3; only the second rear axle differs, being a steerable
            // single-wheel axle instead of a double-wheel one.
            builder.TruckBuilder.SetRearAxles(RearAxleType.DoubleWheel, RearAxleType.SingleWheelSteerable);
            stdBuilders.Add(builder);

            foreach (var custom in stdBuilders)
            {
                custom.Standard = standard;
                // Example: BlockName LKW - 1 gives the Name LKW - 1 (2001), and the English Name
                // from the initializer is dropped.
                custom.Name = StandardNameManager.FormatNameForStandard(custom.BlockName, standard);
                custom.IsStandardVehicle = true;
            }

            // The combinations are appended after tagging, so each one enters customBuilders
            // already carrying Standard2001 and IsStandardVehicle.
            customBuilders.AddRange(stdBuilders);
        }
    }
}
