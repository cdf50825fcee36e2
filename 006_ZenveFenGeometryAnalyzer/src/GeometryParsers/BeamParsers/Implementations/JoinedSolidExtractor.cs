using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The solids of an element as the document shows it, joins and cuts included: its own solids
    /// and its family's solids placed by the instance; solids without volume are left out.
    /// </summary>
    public class JoinedSolidExtractor
    {
        public List<Solid> Extract(Element e)
        {
            var solids = new List<Solid>();
            GeometryElement geometry = e?.get_Geometry(new Options { ComputeReferences = true });
            if (geometry == null)
            {
                return solids;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid solid)
                {
                    solids.Add(solid);
                }
                else if (geometryObject is GeometryInstance geometryInstance)
                {
                    solids.AddRange(geometryInstance.GetInstanceGeometry().OfType<Solid>());
                }
            }
            return solids.Where(s => s.Volume > 0).ToList();
        }
    }
}
