/*
 * Maps damage class codes 0 to 5 onto DamageClass values and turns those values back into digit
 * strings. For example, Convert(3) gives Class3 and ToString(Class3) gives "3".
 */
using System;

namespace CadPlugin.Inventories
{
    public class DamageClassConverter
    {
        public static DamageClass Convert(int i)
        {
            // Any code outside 0..5, such as -1 or 6, leaves this default in place, so callers get
            // ClassNotSet instead of an exception.
            DamageClass retVal = DamageClass.ClassNotSet;
            switch (i)
            {
                case 0:
                    retVal = DamageClass.Class0;
                    break;

                case 1:
                    retVal = DamageClass.Class1;
                    break;

                case 2:
                    retVal = DamageClass.Class2;
                    break;

                case 3:
                    retVal = DamageClass.Class3;
                    break;

                case 4:
                    retVal = DamageClass.Class4;
                    break;

                case 5:
                    retVal = DamageClass.Class5;
                    break;
            }

            return retVal;
        }

        public static string ToString(DamageClass dmg)
        {
            // ClassNotSet and any value not listed below keep this empty result instead of a
            // digit.
            string retVal = "";
            switch (dmg)
            {
                case DamageClass.Class0:
                    retVal = "0";
                    break;

                case DamageClass.Class1:
                    retVal = "1";
                    break;

                case DamageClass.Class2:
                    retVal = "2";
                    break;

                case DamageClass.Class3:
                    retVal = "3";
                    break;

                case DamageClass.Class4:
                    retVal = "4";
                    break;

                case DamageClass.Class5:
                    retVal = "5";
                    break;
            }

            return retVal;
        }
    }
}
