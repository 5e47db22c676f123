using Isybau2015.Isybau2015.ReferenceTableEnums;
using SewageUtilities.Pipes;
using static Isybau2015.Isybau2015.ReferenceTableEnums.G101_Entwaesserungsart;

namespace BrameFen.Isybau;

public static class EntwaesserungConverter
{
    /// <summary>
    /// Convert <see cref="PipeWaterType"/> to icybau format
    /// </summary>
    /// <param name="p"><see cref="PipeWaterType"/> to convert</param>
    /// <returns>String number as specified by isybau</returns>
    public static string ToIsybauString(this PipeWaterType p)
    {
        string value = "";
        switch (p)
        {
            case PipeWaterType.MISCHWASSER:
                value = "KM";
                break;
            case PipeWaterType.REGENWASSER:
                value = "KR";
                break;
            case PipeWaterType.SCHMUTZWASSER:
                value = "KS";
                break;
            default:
                break;
        }
        return value;
    }

    /// <summary>
    /// Convert <see cref="G101_Entwaesserungsart"/> to icybau format
    /// </summary>
    /// <param name="e"><see cref="G101_Entwaesserungsart"/> to convert</param>
    /// <returns>String number as specified by isybau</returns>
    public static string ToIsybauString(G101_Entwaesserungsart e)
    {
        string value = "";
        switch (e)
        {
            case GR:
            case DR:
            case KR:
                value = "KR";
                break;
            case GM:
            case KM:
            case DM:
                value = "KM";
                break;
            case GS:
            case KS:
            case DS:
                value = "KS";
                break;
            case KW:
            case GW:
            default:
                break;
        }
        return value;
    }
    /// <summary>
    /// Convert string from isybau to <see cref="PipeWaterType"/>
    /// </summary>
    /// <param name="isybau">String to convert (KR for rainwater, KM for wasterwater; KS brainwater)</param>
    /// <returns></returns>
    public static PipeWaterType ToWaterType(string isybau)
    {
        PipeWaterType water = PipeWaterType.REGENWASSER;
        switch (isybau.Trim().ToUpper())
        {
            case "KR":
                water = PipeWaterType.REGENWASSER;
                break;
            case "KM":
                water = PipeWaterType.MISCHWASSER;
                break;
            case "KS":
                water = PipeWaterType.SCHMUTZWASSER;
                break;
        }
        return water;
    }
}
