/*
 * Holds one integer in a mutable reference type, so code that shares the same instance sees
 * changes to the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace CadPlugin.Inventories.GeometryAssignment.View
{
    public class ZoomValue
    {
        public int Value;

        public ZoomValue(int value)
        {
            Value = value;
        }
    }
}
