/*
 * Declares a class whose only member is a private transaction wrapper field.
 */
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.NAS;
using _draviTix.Views;
using MyLog;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace _draviTix.Models.DrawingData
{
    class CADDrawerPunktkennung
    {
        private TransactionWrapper tw;
    }
}
