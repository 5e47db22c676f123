/*
 * Binder that maps a serialized type to one in an assembly already loaded in this AppDomain,
 * matched by simple name only.
 */
using System;
using System.Runtime.Serialization;

namespace Klotoida.Axis.SaveToDB
{
    internal class DomainBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            try
            {
                // Text before the first comma is the simple name, so version and culture are
                // ignored.
                string asmName = assemblyName.Split(',')[0];
                var AAsms = AppDomain.CurrentDomain.GetAssemblies();

                for (int i = 0; i < AAsms.Length; ++i)
                {
                    if (asmName == AAsms[i].FullName.Split(',')[0])
                    {
                        var newAssembly = AAsms[i].GetType(typeName);
                        return newAssembly;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return null;
        }
    }
}
