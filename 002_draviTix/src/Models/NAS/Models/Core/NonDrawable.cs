/*
 * Base for nodes that have no drawable geometry and no draw-control flag.
 */
namespace _draviTix.Models.NAS.Models.Core
{
    public class NonDrawable : NASItemNode
    {

    }
}
