/*
 * Pairs a direction vector with the point it starts from. Both are set once in the constructor and
 * are read-only from outside.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Common.Models
{
    public class VectorWithStart
    {
        public VectorWithStart(XYZ direction, XYZ start)
        {
            Direction = direction;
            Start = start;
        }

        public XYZ Direction { get; private set; }
        public XYZ Start { get; private set; }
    }
}
