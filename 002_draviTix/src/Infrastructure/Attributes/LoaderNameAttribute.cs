/*
 * An attribute that gives a type a loader name, which can be read back with TryGetName.
 */
namespace _draviTix.Infrastructure.Attributes
{
    public class LoaderNameAttribute : Attribute
    {
        public string Name { get; set; }
        public LoaderNameAttribute(string name)
        {
            this.Name = name;
        }
        /// <summary>
        /// Only attributes declared directly on the type are read, and the first one wins. If none
        /// is found, the method returns false and leaves name unchanged.
        /// </summary>
        public static bool TryGetName(Type t, ref string name)
        {
            List<LoaderNameAttribute> attributes = t.GetCustomAttributes(false).OfType<LoaderNameAttribute>().ToList();
            if (!attributes.Any())
                return false;

            name = attributes.First().Name;
            return true;
        }
    }
}
