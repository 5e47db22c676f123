/*
 * Registers a single drawable overrule for raster images with the active session, so each raster
 * image drawn passes through ImageBorderOverrule.ViewportDraw, which hands drawing on to the base
 * implementation unchanged.
 */
using Bricscad.ApplicationServices;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using TeighaDrawable = Teigha.GraphicsInterface.Drawable;

namespace CadPlugin.Inventories.DataDrawers.CadImages
{
    class ImageBorderManager
    {
        public static ImageBorderOverrule BorderOverrule { get; private set; }

        public static void InitializeOverrule()
        {
            // Repeated calls return here, so the overrule is registered only once.
            if (BorderOverrule != null)
                return;

            Document doc = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;            

            //Hook into BricsCAD to be notified when raster images are drawn
            BorderOverrule = new ImageBorderOverrule();
            Overrule.AddOverrule(RXObject.GetClass(typeof(RasterImage)), BorderOverrule, false);
            // Registered overrules take effect only while global overruling is switched on.
            Overrule.Overruling = true;
        }

        public class ImageBorderOverrule : DrawableOverrule
        {            

            public override void ViewportDraw(TeighaDrawable drawable, ViewportDraw vd)
            {                
                base.ViewportDraw(drawable, vd);
            }
        }
    }
}
