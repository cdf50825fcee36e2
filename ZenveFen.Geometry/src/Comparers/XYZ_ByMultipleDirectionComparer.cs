using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Orders points along the first direction; points level along it are ordered along the
    /// next, and so on. A missing (null) direction is passed over.
    /// </summary>
    public class XYZ_ByMultipleDirectionComparer : IComparer<XYZ>
    {
        private readonly List<XYZ_ByDirectionComparer> _comparers;

        public XYZ_ByMultipleDirectionComparer(params XYZ[] directions)
        {
            _comparers = (directions ?? new XYZ[0]).Where(d => d != null).Select(d => new XYZ_ByDirectionComparer(d)).ToList();
        }

        public int Compare(XYZ x, XYZ y)
        {
            foreach (var comparer in _comparers)
            {
                var result = comparer.Compare(x, y);
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }
    }
}
