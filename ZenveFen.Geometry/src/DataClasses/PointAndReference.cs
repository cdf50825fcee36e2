using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.DataClasses
{
    /// <summary>
    /// A point of an element's geometry and the reference that a dimension takes to it.
    /// </summary>
    public class PointAndReference
    {
        public PointAndReference(XYZ point, Reference reference)
            : this(point, reference, null)
        {
        }

        /// <param name="kind">What the reference was taken from ("Wall", "Beam"...); it heads the UID.</param>
        public PointAndReference(XYZ point, Reference reference, string kind)
        {
            Point = point;
            ReferenceAPI = reference;
            UID = (kind ?? string.Empty) + Guid.NewGuid().ToString("N");
        }

        public XYZ Point { get; set; }

        public Reference ReferenceAPI { get; }

        /// <summary>Unique to this instance, so a list can tell whether it already holds it.</summary>
        public string UID { get; }
    }
}
