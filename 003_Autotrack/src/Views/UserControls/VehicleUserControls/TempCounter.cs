/*
 * Hands out increasing integers. Each read of Index returns the stored value and then increments
 * it, so consecutive reads give 0, 1, 2 and so on.
 */
using System;

namespace Autotrack.Views.UserControls.VehicleUserControls
{
  public class TempCounter
  {
    static int index = 0;

    public static int Index { get => index++; }
  }
}
