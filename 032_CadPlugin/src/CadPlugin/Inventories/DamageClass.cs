/*
 * Damage classes 0 to 5, with -1 marking that no class is set.
 */
namespace CadPlugin.Inventories;

public enum DamageClass
{
    ClassNotSet = -1,
    Class0 = 0,
    Class1 = 1,
    Class2 = 2,
    Class3 = 3,
    Class4 = 4,
    Class5 = 5
}
