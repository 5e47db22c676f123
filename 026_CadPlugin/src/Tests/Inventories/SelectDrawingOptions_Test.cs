/*
 * Declares a Start method for SelectDrawingOptions tests whose body is empty, so calling it has no
 * effect.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.Inventories.View;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.Inventories.View.SelectDrawingOptionsTypes;

namespace CadPlugin.Tests.Inventories
{
    class SelectDrawingOptions_Test
    {
        public static void Start()
        {


        }
    }
}
