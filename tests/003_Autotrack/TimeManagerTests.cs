/*
 * Checks that a TimeManager given a reverse speed ends up with the same step distance and step
 * rate as one given the same forward speed under low precision. Inside Isolated.Run the host is
 * started with only QUIT queued, so its loop returns at once. The plug-in is then set up for the
 * active document before the precision setting is changed.
 */
using System.Collections.Generic;
using Autotrack;
using Autotrack.Models;
using Autotrack.Runners.ManualRunners;
using Bricscad.ApplicationServices;
using Xunit;

namespace Tests.Autotrack
{
    [Collection("CadHost")]
    public class TimeManagerTests
    {
        [Fact]
        public void ReversingSlowlyStepsAsOftenAsDrivingForward() => Isolated.Run(Reverse);

        static void Reverse()
        {
            Installation.Make();
            var input = new Queue<string>(new[] { "QUIT" });
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            CadHost.Host.Start(new[] { typeof(myPlugin).Assembly.Location });
            CadHost.Host.Run();
            myPlugin.InitializeFor(Application.DocumentManager.MdiActiveDocument);
            myPlugin.DI.Get<GlobalSettings>().Precision = MovePrecision.LowPrecision;

            // 1 m/s with the 0.5 step of low precision would wait 500 ms between steps.
            var forward = new TimeManager();
            forward.RefreshSpeed(new Speed(1, SpeedUnit.MS));
            var reverse = new TimeManager();
            reverse.RefreshSpeed(new Speed(-1, SpeedUnit.MS));
            // The expected pair is a 0.01 step and a rate of 10: at 1 m/s, 0.01 m takes 10 ms.
            Assert.Equal((0.01, 10), (forward.MoveDistance, forward.MoveRate));
            // The negative speed must give the same pair, not a negative or zero one.
            Assert.Equal((forward.MoveDistance, forward.MoveRate), (reverse.MoveDistance, reverse.MoveRate));
        }
    }
}
