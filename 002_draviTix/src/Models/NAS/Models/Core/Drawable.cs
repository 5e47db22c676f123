/*
 * Base for drawable nodes; HasDrawControl starts true until an owning node clears it.
 */
namespace _draviTix.Models.NAS.Models.Core
{
    public class Drawable : NASItemNode
    {
        public bool HasDrawControl { get; set; } = true;
    }
}
