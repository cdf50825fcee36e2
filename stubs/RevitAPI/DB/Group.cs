// Stand-in for Autodesk.Revit.DB.Group (Revit API): a group of elements, named by its type.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Group : Element
    {
        private readonly List<ElementId> _memberIds;

        /// <summary>Stand-in: the host groups the elements of the given ids.</summary>
        public Group(IEnumerable<ElementId> memberIds)
        {
            _memberIds = memberIds.ToList();
        }

        public IList<ElementId> GetMemberIds() => _memberIds.ToList();
    }
}
