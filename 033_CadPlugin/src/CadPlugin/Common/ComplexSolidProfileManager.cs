using Teigha.DatabaseServices;

namespace CadPlugin.Common
{
    /// <summary>
    /// Holds one profile as a template; each GetProfile returns a fresh copy that the caller
    /// transforms, sweeps and disposes.
    /// </summary>
    public class ComplexSolidProfileManager : IDisposable
    {
        private readonly ComplexSolidProfile profile;

        public ComplexSolidProfileManager(ComplexSolidProfile profile)
        {
            this.profile = profile;
        }

        public ComplexSolidProfile GetProfile() => profile.Clone();

        public void Dispose() => profile.Dispose();
    }

    /// <summary>The profiles of the parts of one composite solid; disposing it disposes them all.</summary>
    public class ComplexSolidEntitiesCollection : IEnumerable<ComplexSolidProfileManager>, IDisposable
    {
        private readonly List<ComplexSolidProfileManager> managers = new List<ComplexSolidProfileManager>();

        public void Add(ComplexSolidProfileManager manager) => managers.Add(manager);

        public IEnumerator<ComplexSolidProfileManager> GetEnumerator() => managers.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            foreach (var m in managers)
                m.Dispose();
            managers.Clear();
        }
    }
}
