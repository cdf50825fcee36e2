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

        /// <summary>The type of the group; groups of one type are copies of each other.</summary>
        public GroupType GroupType { get; internal set; }

        /// <summary>Dissolves the group: its members stay in the document and belong to no group; the group is deleted.</summary>
        public ICollection<ElementId> UngroupMembers()
        {
            var members = _memberIds.ToList();
            foreach (ElementId id in members)
            {
                Element member = Document?.GetElement(id);
                if (member != null) member.GroupId = ElementId.InvalidElementId;
            }
            Document?.Delete(Id);
            return members;
        }
    }
}
