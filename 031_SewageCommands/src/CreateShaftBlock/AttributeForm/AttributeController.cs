/*
 * Shows the AttributeData dialog for a shaft block's settings and reports whether the user
 * confirmed it with OK, keeping that result in a static flag.
 */
namespace SewageCommands.CreateShaftBlock.AttributeForm
{
    internal class AttributeController
    {
        static bool isUpdated;

        public static bool StartForm(ShaftBlockSettings settings)
        {
            // Reset first so a dialog that throws before closing does not leave an earlier true
            // result in the flag.
            isUpdated = false;

            using (var ad = new AttributeData())
            {
                ad.Initialize(settings);
                var DialogResult = ad.ShowDialog();
                // Only OK counts as an update; Cancel or closing the window yields false.
                isUpdated = DialogResult == System.Windows.Forms.DialogResult.OK;
                return isUpdated;
            }
        }
    }
}
