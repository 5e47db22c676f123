/*
 * Loads the 2020-standard vehicle set into the three caller-owned lists, replacing whatever they
 * held. It builds six truck and four trailer templates that keep their constructed dimensions. It
 * then composes eight combinations from DeepClone results of those templates with per-vehicle
 * overrides, adding each one straight into customBuilders. A final pass tags every entry of all
 * three lists with Standard2020, and the combinations are also marked as standard vehicles and
 * named after their BlockName.
 */
namespace Autotrack.Models.Standards
{
    using System.Collections.Generic;
    using System.Linq;
    using Autotrack.Models.VehicleBuilders;
    using Autotrack.Models.VehicleBuilders.Builders;
    using Autotrack.Models.VehicleBuilders.Builders.TrailerBuilders;
    using Autotrack.Models.VehicleBuilders.Builders.TruckBuilders;

    internal class Standard2020
    {
        public static void LoadStandard(
    List<TruckBuilderBase> templateTrucks, List<TrailerBuilderBase> templateTrailers, List<ComplexBuilder> customBuilders)
        {
            //clear builders
            templateTrucks.Clear();
            // All three lists are emptied, including entries of other standards, so calling this
            // after Standard2001.LoadStandard removes the 2001 set, while the reverse order keeps
            // both sets.
            templateTrailers.Clear();
            customBuilders.Clear();


            var standard = StandardVersion.Standard2020;

            //default truck builders

            var car    = new CarBuilder() { Name = "Personenkraftwagen" };
            // Unlike Standard2001, no dimension-setting call is made on these templates, so they
            // keep the values their constructors give.
            var bus      = new BusBuilder() { Name = "Bus" };
            var van    = new VanBuilder() { Name = "Transporter" };
            var semiTruck = new TruckBuilder() { Name = "Sattelzug" };
            var truckBox  = new TruckBoxBuilder() { Name = "Lastkraftwagen" };
            var garbage = new GarbageTruckBuilder() { Name = "Müllfahrzeug" };


            var factory = myPlugin.DI.Get<ComplexBuilderFactory>();
            var builderManager = myPlugin.DI.Get<BuilderManager>();


            //default complex builders
            bus.SetRearAxles(RearAxleType.DoubleWheel);

            // The trailer templates are added as constructed; only the combinations below change
            // any dimensions.
            var longTrailer = new LongTrailerBuilder() { Name = "Anhänger Auflieger" };

            var semiTrailer = new SemiTrailerBuilder() { Name = "Anhänger (Klein)" };

            var trailer = new TrailerBuilder() { Name = "Anhänger (Groß)" };

            var busTrailer = new BusTrailerBuilder() { Name = "Anhänger (Bus)" };

            //default template trucks
            templateTrucks.AddRange([car, bus, van, semiTruck, truckBox, garbage]);

            //default template trailers
            templateTrailers.AddRange([longTrailer, semiTrailer, busTrailer, trailer]);



            //loaded custom builders
            var builder = new ComplexBuilder()
            {
                Name = "Car",
                Description = "Regular car",
            };
            builder.BlockName = "Personenkraftwagen";
            builder.Description = "";
            builder.TruckBuilder = (TruckBuilderBase)car.DeepClone();
            customBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Van",
                Description = "Van",
            };
            builder.BlockName = "Transporter";
            builder.Description = "Transporter / Wohnmobil";
            builder.TruckBuilder = (TruckBuilderBase)van.DeepClone();
            customBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Bus",
                Description = "Regular bus",
            };
            builder.BlockName = "Reisebus - 1";
            builder.Description = "Reisebus / Linienbus (LBUS)";
            builder.TruckBuilder = (TruckBuilderBase)bus.DeepClone();
            customBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Bus 3",
                Description = "Regular bus with 3 axles",
            };
            builder.BlockName = "Reisebus - 2";
            builder.Description = "Reisebus / Linienbus (LBUS14) - 3-Achsig";
            builder.TruckBuilder = (TruckBuilderBase)bus.DeepClone();
            // The three-axle bus uses FrontLength 2.89, WheelBase 7.14 and RearLength 4.92, with a
            // double-wheel axle followed by a steerable single-wheel axle, where the 2001 set uses
            // two double-wheel axles.
            builder.TruckBuilder.Dimensions.FrontLength = 2.89;
            builder.TruckBuilder.Dimensions.WheelBase = 7.14;
            builder.TruckBuilder.UpdateAckermann();
            builder.TruckBuilder.Dimensions.RearLength = 4.92;
            builder.TruckBuilder.SetRearAxles(RearAxleType.DoubleWheel, RearAxleType.SingleWheelSteerable);
            customBuilders.Add(builder);


            builder = new ComplexBuilder()
            {
                Name = "Double bus",
                Description = "Bus with trailer",
            };
            builder.BlockName = "Gelenkbus";
            builder.Description = "GBUS";
            builder.TruckBuilder = (TruckBuilderBase)bus.DeepClone();
            builder.TruckBuilder.Dimensions.FrontLength = 2.7;
            builder.TruckBuilder.Dimensions.WheelBase = 5.9;
            // RearLength is 1.79 when UpdateAckermann runs and is then set to 3.4, which is the
            // value the builder keeps.
            builder.TruckBuilder.Dimensions.RearLength = 1.79;
            builder.TruckBuilder.UpdateAckermann();
            builder.TruckBuilder.Dimensions.RearLength = 3.4;
            // RearAttachDistance is 4.21 here, compared with 0.81 for the 2001 articulated bus.
            builder.TruckBuilder.Dimensions.RearAttachDistance = 4.21;
            builder.TrailerBuilders.Add((TrailerBuilderBase)busTrailer.DeepClone());
            customBuilders.Add(builder);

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
            customBuilders.Add(builder);
            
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
            customBuilders.Add(builder);

            builder = new ComplexBuilder()
            {
                Name = "Garbage 3",
                Description = "Garbage with 3 axles",
            };
            builder.BlockName = "Müllfahrzeug - 2";
            builder.Description = "3-Achsig";
            builder.TruckBuilder = (TruckBuilderBase)garbage.DeepClone();
            builder.TruckBuilder.Dimensions.FrontLength = 1.53;
            builder.TruckBuilder.Dimensions.WheelBase = 4.77;
            builder.TruckBuilder.Dimensions.RearLength = 3.6;
            // Garbage 3 uses FrontLength 1.53, WheelBase 4.77, RearLength 3.6 and MaxWidth 2.55
            // here, against 1.55, 4.89, 3.01 and 2.5 in the 2001 set.
            builder.TruckBuilder.Dimensions.MaxWidth = 2.55;
            builder.TruckBuilder.SetRearAxles(RearAxleType.DoubleWheel, RearAxleType.DoubleWheel);
            customBuilders.Add(builder);

            //set standard
            templateTrucks.ForEach(x => x.Standard = standard);
            // Tagging runs over whole lists that were just cleared and refilled, so every entry in
            // them ends up tagged Standard2020.
            templateTrailers.ForEach(x => x.Standard = standard);
            customBuilders.ForEach(x =>
            {
                x.Standard = standard;
                // FormatNameForStandard leaves the name unchanged for this standard and only turns
                // null into an empty string, so Name equals BlockName, for example Gelenkbus; the
                // template names are not changed at all.
                x.Name = StandardNameManager.FormatNameForStandard(x.BlockName, standard);
                x.IsStandardVehicle = true;
            });
        }
    }
}
