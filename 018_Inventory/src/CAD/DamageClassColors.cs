/*
 * Supplies the colours for damage classes 0 to 5 and for an unset class, each read again from
 * ZustandsDataLoad.DamageClassColors on every access. GetColor maps a class number to one of them.
 */
using System.Drawing;

namespace Inventory.CAD {
    public class DamageClassColors {

        public static Color DamageClassNotSet { get => ZustandsDataLoad.DamageClassColors.DamageClassNotSet; }
        public static Color DamageClass0 { get => ZustandsDataLoad.DamageClassColors.DamageClass0; }
        public static Color DamageClass1 { get => ZustandsDataLoad.DamageClassColors.DamageClass1; }
        public static Color DamageClass2 { get => ZustandsDataLoad.DamageClassColors.DamageClass2; }
        public static Color DamageClass3 { get => ZustandsDataLoad.DamageClassColors.DamageClass3; }
        public static Color DamageClass4 { get => ZustandsDataLoad.DamageClassColors.DamageClass4; }
        public static Color DamageClass5 { get => ZustandsDataLoad.DamageClassColors.DamageClass5; }

        public static Color GetColor(int index) {
            // Out-of-range numbers are logged but do not throw. They fall through to the default
            // branch, so GetColor(7) or GetColor(-1) logs "Color 7 not found!" (or -1) and returns
            // DamageClassNotSet.
            if(index<0 || index > 5)
            MyLog.MyTraceSource.Error("Color " + index + " not found!");
            switch (index) {
                case 0:
                    return DamageClass0;
                case 1:
                    return DamageClass1;
                case 2:
                    return DamageClass2;
                case 3:
                    return DamageClass3;
                case 4:
                    return DamageClass4;
                case 5:
                    return DamageClass5;
                default:
                    return DamageClassNotSet;
            }



        }


    }
}
