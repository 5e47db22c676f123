using System.Windows;
using System.Windows.Controls;

namespace BrameFen.Views.ConnectionPositionsViews
{
}
