/*
 * Mutable record of how an element joins another at one point: the side of the connection, the
 * other element's id as an int, the point, the end indices on both elements, and direction
 * vectors. Unset ints stay 0 and unset references stay null.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model.DataObjects
{
    public class ConnectionData
    {
        public Location? ConnectionDirection { get; set; }

        public int ConnectToElementId { get; set; }

        public XYZ Point { get; set; }

        public int ConnectedEndIndex { get; set; }

        public int ConnectedEndIndexForWritingStartEnd { get; set; }

        public int OtherConnectedElementEndIndex { get; set; }

        public XYZ ConnectedElementDirectionFromConnection { get; set; }

        /// <summary>
        /// Направление соединения от точкаи етписекции по вектора элементов, вдоль которых смотрят торцы
        /// </summary>
        public XYZ DirectionFromIntersectionToConnectedElementByMainElementVectors { get; set; }

        public ConnectionDirection ConnectionType { get; set; }
    }
}
