using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace ZenveFen.Revit.Extentions.InsertElements.VirtualGrid.Grouping
{
    /// <summary>
    /// The elements of a virtual grid kept together as a Revit group.
    /// </summary>
    public static class RvtGroup
    {
        /// <summary>
        /// The family instances that belong to the Revit groups named groupID in the space's
        /// document and stand in that space.
        /// </summary>
        public static List<FamilyInstance> GetGroupElementsVG(Space space, string groupID)
        {
            Document doc = space.Document;
            return new FilteredElementCollector(doc).OfClass(typeof(Group)).Cast<Group>()
                .Where(group => group.Name == groupID)
                .SelectMany(group => group.GetMemberIds())
                .Select(id => doc.GetElement(id))
                .OfType<FamilyInstance>()
                .Where(instance => instance.Space != null && instance.Space.Id == space.Id)
                .ToList();
        }
    }
}
