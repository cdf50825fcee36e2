/*
 * Orders point-and-reference pairs by their Point, comparing along a primary direction and then a
 * secondary and third one through XYZ_ByTripleDirectionComparer.
 */
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.DataClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    public class PointAndReferenceByTripleComparer : IComparer<PointAndReference>
    {
        private XYZ_ByTripleDirectionComparer _xyzComparer;

        public PointAndReferenceByTripleComparer(XYZ direction, XYZ secondaryDirection, XYZ thirdDirection)
        {
            // The fourth argument of the triple comparer is passed as null.
            _xyzComparer = new XYZ_ByTripleDirectionComparer(direction, secondaryDirection, thirdDirection, null);
        }

        public int Compare(PointAndReference x, PointAndReference y)
        {
            try
            {
                // If this comparison throws, the pair is treated as equal (0).
                return _xyzComparer.Compare(x.Point, y.Point);
            }
            catch
            {
            }
            return 0;
        }
    }
}
