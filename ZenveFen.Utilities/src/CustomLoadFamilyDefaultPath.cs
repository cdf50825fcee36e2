using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace ZenveFen.Utilities
{
    /// <summary>
    /// The library paths of the host's options, which its Load Family dialog opens at. An entry
    /// whose folder is gone makes the host report an error when a family is loaded, so Remove takes
    /// such entries out.
    /// </summary>
    public class CustomLoadFamilyDefaultPath
    {
        private readonly Application _application;

        public CustomLoadFamilyDefaultPath(Application application)
        {
            _application = application;
        }

        /// <summary>
        /// Removes the library paths whose folder does not exist; the paths are written back only
        /// when one was removed.
        /// </summary>
        public void Remove()
        {
            IDictionary<string, string> libraryPaths = _application.GetLibraryPaths();
            List<string> missing = libraryPaths.Where(x => !Directory.Exists(x.Value)).Select(x => x.Key).ToList();
            if (missing.Count == 0)
                return;

            foreach (string name in missing)
                libraryPaths.Remove(name);
            _application.SetLibraryPaths(libraryPaths);
        }
    }
}
