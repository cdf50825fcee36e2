/*
 * Mutable record for a connection at an element end: which end, its index, search direction,
 * linked element id, offset and direction from the intersection.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.DataObjects
{
    public class EndConnectionData
    {
        public LayoutDirection? ConnectionEnd { get; set; }
        public int ConnectedEndIndex { get; set; }
        public XYZ SearchingDirection { get; set; }
        public int ConnectToElementId { get; set; }
        public double Offset { get; set; }
        public XYZ DirectionFromIntersectionToConnectedElement { get; set; }
    }
}
