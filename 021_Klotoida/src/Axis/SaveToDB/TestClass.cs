/*
 * Serializable holder of two public int fields.
 */
using System;
namespace Klotoida.Axis.SaveToDB
{
    [Serializable]
    public class TestClass
    {
        public int a;
        public int b;
    }
}
