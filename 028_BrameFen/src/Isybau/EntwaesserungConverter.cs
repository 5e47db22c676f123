using Isybau2015.Isybau2015.ReferenceTableEnums;
using SewageUtilities.Pipes;
using static Isybau2015.Isybau2015.ReferenceTableEnums.G101_Entwaesserungsart;

namespace BrameFen.Isybau;

public class EntwaesserungConverter
{
    /// <summary>
    /// Convert <see cref="PipeWaterType"/> to icybau format
    /// </summary>
    /// <param name="p"><see cref="PipeWaterType"/> to convert</param>
    /// <returns>String number as specified by isybau</returns>
    public static string ToIsybauString(PipeWaterType p)
    {
        string value = "";
        switch (p)
        {
            case PipeWaterType.wastewater:
                value = "KM";
                break;
            case PipeWaterType.rainwater:
                value = "KR";
                break;
            case PipeWaterType.brainwater:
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
            case Industrieregenwasser:
            case Regenwasser:
            case KommunalRegen:
                value = "KR";
                break;
            case Industriemischwasser:
            case KommunalMisch:
            case Mischwasser:
                value = "KM";
                break;
            case Industrieschmutzwasser:
            case KommunalSchmutz:
            case HäuslichesSchmutzwasser:
                value = "KS";
                break;
            case Sonderabfluss:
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
        PipeWaterType water = PipeWaterType.rainwater;
        switch (isybau.Trim().ToUpper())
        {
            case "KR":
                water = PipeWaterType.rainwater;
                break;
            case "KM":
                water = PipeWaterType.wastewater;
                break;
            case "KS":
                water = PipeWaterType.brainwater;
                break;
        }
        return water;
    }
}
