// Stand-in for the .NET Framework's add-in hosting API, which .NET 10 lacks: the store is a file listing
// the assemblies under the pipeline root, and add-ins run in the one application domain that .NET has.
namespace System.AddIn.Hosting
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public static class AddInStore
    {
        private static string Store(string root) => Path.Combine(root, "AddIns.store");

        private static IEnumerable<string> Assemblies(string root) =>
            Directory.GetFiles(root, "*.dll", SearchOption.AllDirectories).Select(Path.GetFullPath);

        /// <summary>
        /// Returns nothing here, while the .NET Framework's Rebuild and Update return an array of
        /// warnings.
        /// </summary>
        public static void Rebuild(string root) => File.WriteAllLines(Store(root), Assemblies(root));

        public static void Update(string root) =>
            File.AppendAllLines(Store(root), Assemblies(root).Except(File.ReadAllLines(Store(root))).ToList());

        public static IList<AddInToken> FindAddIn(Type hostView, string root, string file, string className)
        {
            var tokens = new List<AddInToken>();
            string path = Path.GetFullPath(file);
            if (File.ReadAllLines(Store(root)).Contains(path))
            {
                Type type = Assembly.LoadFile(path).GetType(className);
                if (type != null && hostView.IsAssignableFrom(type))
                {
                    tokens.Add(new AddInToken(type, file));
                }
            }
            return tokens;
        }
    }

    public class AddInToken
    {
        private Type m_type;

        internal AddInToken(Type type, string file)
        {
            m_type = type;
            AssemblyName = type.Assembly.GetName();
            AssemblyName.CodeBase = file;
        }

        public string AddInFullName => m_type.FullName;

        public AssemblyName AssemblyName { get; }

        /// <summary>
        /// The target domain is ignored here, while the .NET Framework activates the add-in inside
        /// it.
        /// </summary>
        public T Activate<T>(AppDomain target)
        {
            T addIn = (T)Activator.CreateInstance(m_type);
            AddInController.s_live[addIn] = new AddInController(addIn);
            return addIn;
        }
    }

    public class AddInController
    {
        internal static readonly Dictionary<object, AddInController> s_live = new(ReferenceEqualityComparer.Instance);
        private object m_addIn;

        internal AddInController(object addIn) => m_addIn = addIn;

        public static AddInController GetAddInController(object addIn) => s_live[addIn];

        public void Shutdown()
        {
            s_live.Remove(m_addIn);
            (m_addIn as IDisposable)?.Dispose();
        }
    }
}
