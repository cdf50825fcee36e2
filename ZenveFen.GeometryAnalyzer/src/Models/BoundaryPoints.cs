using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// The corner points of an element in model coordinates: bottom and top, left, right and
    /// centre.
    /// </summary>
    public class BoundaryPoints
    {
        public XYZ BLP { get; set; }

        public XYZ BRP { get; set; }

        public XYZ BCP { get; set; }

        public XYZ TLP { get; set; }

        public XYZ TRP { get; set; }

        public XYZ TCP { get; set; }

        /// <summary>Those of the six points that are set.</summary>
        public List<XYZ> AllPoints => new[] { BLP, BRP, BCP, TLP, TRP, TCP }.Where(p => p != null).ToList();
    }
}
