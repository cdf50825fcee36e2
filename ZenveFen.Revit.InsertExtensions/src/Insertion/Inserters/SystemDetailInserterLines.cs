using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Inserters
{
    public partial class SystemDetailInserter
    {
        /// <summary>
        /// A line detail goes on the host that holds the line's middle, as a DetailInserter of that host
        /// places it; none when no host holds it.
        /// </summary>
        public override IEnumerable<LineDetailInsertion> InsertDetail(Line line, FamilySymbol familySymbol, IEnumerable<XYZ> faceSearchingDirections)
        {
            var host = GetElementHost(LineUtils.GetCenter(line));
            if (host == null)
            {
                return Enumerable.Empty<LineDetailInsertion>();
            }

            var inserter = new DetailInserter(host, _layouter);
            inserter.SetRule(fu);
            return inserter.InsertDetail(line, familySymbol, faceSearchingDirections);
        }
    }
}
