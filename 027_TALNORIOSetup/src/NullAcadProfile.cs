/*
 * Placeholder row for a product without profiles: it is shown grey, is never installed, and its
 * tooltip says the product has not been started yet or was uninstalled.
 */
using System;

namespace _TALNORIO_Setup
{
    public class NullAcadProfile : AcadProfile
    {
        public NullAcadProfile(AcadProduct pParent) : base(pParent)
        {
            
        }

        /// <summary>
        /// Unlike the base class, the row is left unchecked.
        /// </summary>
        public override void BuildText()
        {
            Text = m_pParent.ProductName;
            SubItems.Add("Kein Profil vorhanden");
            ForeColor = System.Drawing.Color.Gray;
        }

        public override bool GetsInstalled()
        {
            return false;
        }

        public override string GetTooltipText()
        {
            return "Diese AutoCAD-Version wurde noch nicht gestartet oder wurde deinstalliert!";
        }
    }
}
