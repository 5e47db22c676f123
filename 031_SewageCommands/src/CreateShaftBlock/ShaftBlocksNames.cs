/*
 * Groups the settings for each block role used to build a shaft, together with the offered
 * diameters and the chosen one, 1.0 by default.
 */
namespace SewageCommands.CreateShaftBlock;

public class ShaftBlocksNames
{
    public ShaftBlockSettings PipeOut { get; set; }
    public ShaftBlockSettings PipeIn { get; set; }
    public ShaftBlockSettings Cover { get; set; }
    public ShaftBlockSettings SMP { get; set; }
    public ShaftBlockSettings ShaftBlock { get; set; }
    public ShaftBlockSettings Bauwerk { get; set; }
    public bool UseBauwerk { get; set; }
    public double[] Diameters = {.8, 1.0, 1.2, 1.6};
    public double SelectedDiameter = 1.0;
}
