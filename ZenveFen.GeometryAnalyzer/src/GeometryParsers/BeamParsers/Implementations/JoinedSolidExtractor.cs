using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The solids of an element as the document shows it, joins and cuts included: its own solids
    /// and its family's solids placed by the instance; solids without volume are left out.
    /// </summary>
    public class JoinedSolidExtractor
    {
        public List<Solid> Extract(Element e) => e.GetSolids();
    }
}
