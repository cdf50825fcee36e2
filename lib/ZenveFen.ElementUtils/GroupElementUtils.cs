using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class GroupElementUtils
    {
        /// <summary>The members of the group that its document holds.</summary>
        public static List<Element> GetGroupElements(this Group group)
        {
            return group.GetMemberIds().Select(id => group.Document.GetElement(id)).Where(e => e != null).ToList();
        }

        /// <summary>The members of every group of the set.</summary>
        public static List<Element> GetGroupsElements(this GroupSet groups)
        {
            return groups.Cast<Group>().SelectMany(g => g.GetGroupElements()).ToList();
        }

        /// <summary>The group the element is a member of, or null.</summary>
        public static Group GetGroup(this Element element)
        {
            return element.GroupId == ElementId.InvalidElementId ? null : element.Document.GetElement(element.GroupId) as Group;
        }
    }
}
