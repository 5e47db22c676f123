/*
 * Defines an empty public class with only a parameterless constructor.
 */
namespace BlockExportLib
{
    public class TestClass
    {


        public TestClass()
        {

        }
    }
}
