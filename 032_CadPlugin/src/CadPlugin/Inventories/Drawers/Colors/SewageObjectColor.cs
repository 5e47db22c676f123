/*
 * Defines the strategy base for per-object colors and the manager that pairs an object-color
 * strategy with a damage-color strategy. Initialize hands one SewageObject to both strategies.
 * Each strategy stores the object and then runs its Refresh hook. Color getters that read obj need
 * this call first, because until then obj is null.
 */
using CadPlugin.Inventories.Colors;
using Teigha.Colors;

namespace CadPlugin.Inventories.Drawers.Colors
{
    public abstract class ColorBase
    {
        protected SewageObject obj { get; private set; }
        public void SetSewageObject(SewageObject s)
        {
            obj = s;
            Refresh();
        }

        /// <summary>
        /// Empty by default; an override runs right after obj has been replaced.
        /// </summary>
        protected virtual void Refresh()
        {
            
        }
    }

    public abstract class SewageObjectColor: ColorBase
    {
        public abstract Color GetObjectColor();
    }

    public class SewageObjectColorManager
    {
        protected SewageObject obj { get; private set; }

        public SewageObjectColor ObjectColor { get; private set; }
        public DamageColor DamageColor { get; private set; }

        public SewageObjectColorManager(SewageObjectColor p, DamageColor dmg)
        {
            ObjectColor = p;
            DamageColor = dmg;
        }

        public virtual void Initialize(SewageObject obj)
        {
            this.obj = obj;
            ObjectColor.SetSewageObject(obj);
            DamageColor.SetSewageObject(obj);
        }
    }
}
