using Autotrack.Models.VehicleBuilders.Builders.TruckBuilders;
using Autotrack.Views.UserControls;
using Xunit;

namespace Tests.Autotrack
{
    public class AxlesDataTests
    {
        [Fact]
        public void ShowingAVehicleKeepsItsAxleWidthAndAWidthAtTheMaximumFollowsAWiderBody()
        {
            var car = new CarBuilder();
            var inside = car.Dimensions.MaxWidth - car.Dimensions.FrontTireWidth;
            car.Dimensions.FrontAxleWidth = inside - 0.3;
            var axles = new AxlesData();

            // The wheel view shows the vehicle: its narrower axle stays as stored.
            axles.Update(car);
            Assert.Equal(inside - 0.3, car.Dimensions.FrontAxleWidth, 6);

            // The user sets the axle to the maximum and then widens the body by 0.5.
            axles.FrontAxle.AxleWidth = inside;
            car.Dimensions.MaxWidth += 0.5;
            axles.Update(car);
            Assert.Equal(inside + 0.5, car.Dimensions.FrontAxleWidth, 6);
        }
    }
}
