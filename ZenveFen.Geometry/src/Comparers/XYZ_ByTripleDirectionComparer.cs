using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Orders points along the first direction, then the second, then the third (and a fourth when
    /// given); a missing (null) direction is passed over.
    /// </summary>
    public class XYZ_ByTripleDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ_ByMultipleDirectionComparer _comparer;

        public XYZ_ByTripleDirectionComparer(XYZ direction, XYZ secondaryDirection, XYZ thirdDirection, XYZ fourthDirection = null)
        {
            _comparer = new XYZ_ByMultipleDirectionComparer(direction, secondaryDirection, thirdDirection, fourthDirection);
        }

        public int Compare(XYZ x, XYZ y)
        {
            return _comparer.Compare(x, y);
        }
    }
}
