/*
 * Subclasses the WPF MenuItem and adds no members, so it behaves exactly like its base.
 */
using System.Windows.Controls;

namespace Reggae.Models
{
    public class CustomMenuItem : MenuItem
    {
    }
}
