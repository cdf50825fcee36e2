/*
 * Orders point-and-reference pairs by their Point along a single direction, using
 * XYZ_ByDirectionComparer.
 */
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.DataClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    public class PointAndReferenceComparer : IComparer<PointAndReference>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public PointAndReferenceComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(PointAndReference x, PointAndReference y)
        {
            try
            {
                // Any exception, for example from a null item, makes the pair compare as equal, so
                // sorting does not fail.
                return _xyzComparer.Compare(x.Point, y.Point);
            }
            catch
            {
            }
            return 0;
        }
    }
}
