/*
 * Holds how a detail meets a host end: end indices, where -1 means none, a butt-join flag, the
 * connection direction and the direction toward the connected element. It also reports which
 * endpoint locations get Start/End flags.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Insertion
{
    public class DetailsHostEndPointConnectionData
    {
        public int ConnectedEndIndex {get;set;} = -1;
        public int ConnectedEndIndexForWritingStartEnd { get; set; } = -1;
        public int OtherConnectedElementEndIndex { get; set; } = -1;

        public bool IsButtJoin { get; set; }
        public ConnectionDirection ConnectionType { get; set; }

        public XYZ DirectionFromIntersectionToConnectedElement { get; set; }

        /// <summary>
        /// LeftPoint pairs with index 0 and RightPoint with index 1. Any other location, or an
        /// index of -1, returns false, so those flags are still cleared.
        /// </summary>
        public bool IsStartEndGonnaBeWrittenElsware(Location item)
        {
            if (item == Location.LeftPoint && ConnectedEndIndexForWritingStartEnd == 0 ||
                item == Location.RightPoint && ConnectedEndIndexForWritingStartEnd == 1)
            {
                return true;
            }

            return false;
        }
    }
}
