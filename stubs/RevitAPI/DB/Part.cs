// Stand-in for Autodesk.Revit.DB.Part (Revit API): a part divided from an element (a host, or another
// part), which it keeps as its source.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
        private readonly List<ElementId> _sourceIds = new List<ElementId>();

        /// <summary>Stand-in: a part that the host made with no source.</summary>
        public Part() { }

        /// <summary>Stand-in: a part made from the elements of the given ids.</summary>
        public Part(IEnumerable<ElementId> sourceIds)
        {
            _sourceIds.AddRange(sourceIds);
        }

        public ICollection<LinkElementId> GetSourceElementIds() => _sourceIds.Select(id => new LinkElementId(id)).ToList();
    }
}
