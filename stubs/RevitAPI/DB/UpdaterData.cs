// Stand-in for Autodesk.Revit.DB.UpdaterData (Revit API): what an updater is handed when its triggers
// fire: the document and the elements added, changed and deleted.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class UpdaterData
    {
        private readonly Document _document;
        private readonly List<ElementId> _added;
        private readonly List<ElementId> _modified;
        private readonly List<ElementId> _deleted;

        internal UpdaterData(Document document, IEnumerable<ElementId> added, IEnumerable<ElementId> modified, IEnumerable<ElementId> deleted)
        {
            _document = document;
            _added = added.ToList();
            _modified = modified.ToList();
            _deleted = deleted.ToList();
        }

        public Document GetDocument() => _document;

        public ICollection<ElementId> GetAddedElementIds() => _added.ToList();

        public ICollection<ElementId> GetModifiedElementIds() => _modified.ToList();

        public ICollection<ElementId> GetDeletedElementIds() => _deleted.ToList();
    }
}
