/*
 * Forwards a lookup of a space's family instances for one virtual-grid group ID to RvtGroup,
 * behind the IGroupingManager interface.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using ZenveFen.Revit.Extentions.InsertElements.Grouping;
using ZenveFen.Revit.Extentions.InsertElements.VirtualGrid.Grouping;
using System.Collections.Generic;

namespace ZenveFen.Revit.Extentions.InsertElements.VirtualGrid {
    public class VirtualGridGroupingManager : IGroupingManager {
        /// <summary>
        /// Returns RvtGroup's result unchanged, with no null checks or filtering here.
        /// </summary>
        public List<FamilyInstance> GetGroupElementsVG(Space space, string groupID) {
            return RvtGroup.GetGroupElementsVG(space, groupID);
        }
    }
}
