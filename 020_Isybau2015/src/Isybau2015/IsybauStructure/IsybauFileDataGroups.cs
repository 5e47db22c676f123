/*
 * Four settable flags, all false initially, marking whether Stammdaten and Zustandsdaten exist and
 * whether each should be loaded.
 */
namespace Isybau2015.IsybauStructure
{
    public class IsybauFileDataGroups
    {
	public bool StammDataExists { get; set; } = false;
	public bool LoadStammData { get; set; } = false;
	public bool ZusDataExists { get; set; } = false;
	public bool LoadZusData { get; set; } = false;
    }
}
