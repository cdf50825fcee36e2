using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace ZenveFen.Revit.Extentions.InsertElements.Grouping
{
    /// <summary>
    /// Finds the inserted elements that belong to a group.
    /// </summary>
    public interface IGroupingManager
    {
        /// <summary>
        /// The family instances of the group named groupID that stand in the space.
        /// </summary>
        List<FamilyInstance> GetGroupElementsVG(Space space, string groupID);
    }
}
