/*
 * Names point kinds by short codes with explicit int values from 0 to 27. NotSet (0) is the
 * default, so a field of this type that was never assigned reads NotSet.
 */
namespace Inventory.CAD.Geometry
{
    public enum PointType : int
    {
        NotSet = 0,
        DMP = 1,
        SMP = 2,
        RAP = 3,
        LHP = 4,
        AP = 5,
        NN = 6,
        ER = 7,
        GA = 8,
        RR = 9,
        SE = 10,
        SBD = 11,
        SBW = 12,
        KOP = 13,
        FLP = 14,
        ZLK = 15,
        KP = 16,
        HP = 17,
        GOK = 18,
        KMP = 19,
        PAU = 20,
        AV = 21,
        RV = 22,
        EG = 23,
        BA = 24,
        ZG = 25,
        DR = 26,
        GP = 27,
    }
}
