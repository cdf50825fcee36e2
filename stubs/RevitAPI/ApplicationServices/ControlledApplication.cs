// Stand-in for Autodesk.Revit.ApplicationServices.ControlledApplication (Revit API): the application as an
// add-in sees it at start-up; it keeps the library paths (display name to folder) of the host's options.
using System.Collections.Generic;

namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication
    {
        /// <summary>Stand-in: the full Revit, with all its disciplines.</summary>
        public ProductType Product => ProductType.Revit;

        private Dictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        /// <summary>A copy of the library paths; changes take effect only through SetLibraryPaths.</summary>
        public IDictionary<string, string> GetLibraryPaths() => new Dictionary<string, string>(_libraryPaths);

        public void SetLibraryPaths(IDictionary<string, string> paths)
        {
            _libraryPaths = new Dictionary<string, string>(paths);
        }
    }
}
