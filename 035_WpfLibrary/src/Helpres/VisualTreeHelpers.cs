using System.Windows;

namespace WpfLibrary.Helpres
{
    public class VisualTreeHelpers
    {
        
    }
}
