/*
 * Parses an element into a beam with its cuts. The bounding planes come from
 * BeamParserOnlyBoundigPlanes, and every cutting solid and every cutting void instance then
 * becomes a CutByElement against those planes. Cuts from solids are listed before cuts from voids,
 * and each records the element that made it. An element that cannot be parsed as a beam gives null
 * rather than a beam with no cuts.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers
{
    /// <summary>
    /// Parses a beam and the cuts made in it by the solids of other elements and by the voids of
    /// family instances.
    /// </summary>
    public class BeamParserForCutsHundeger : IBeamParserForCuts
    {
        private readonly DocumentContainer _docH;
        private readonly IBeamParserBase _beamParser = new BeamParserOnlyBoundigPlanes();

        public BeamParserForCutsHundeger(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IParsedBeamWithCuts Parse(Element e, Transform transform)
        {
            IParsedBeam parsedBeam = _beamParser.Parse(e, transform);
            if (parsedBeam == null)
            {
                return null;
            }
            var cuts = new List<ICut>();
            AddCuts(cuts, parsedBeam, SolidSolidCutUtils.GetCuttingSolids(e), CutType.Cut, transform);
            AddCuts(cuts, parsedBeam, InstanceVoidCutUtils.GetCuttingVoidInstances(e), CutType.Void, transform);
            return new ParsedBeamWithCuts(parsedBeam, cuts);
        }

        private void AddCuts(List<ICut> cuts, IParsedBeam parsedBeam, ICollection<ElementId> cuttingIds, CutType type, Transform transform)
        {
            foreach (ElementId id in cuttingIds)
            {
                // Ids that do not resolve in the container's document are skipped.
                Element cutting = _docH.Doc.GetElement(id);
                if (cutting != null)
                {
                    // The cutting element's faces are taken under the same transform as the beam,
                    // so both share one coordinate system. A null result means no cut formed, and
                    // it is dropped.
                    CutByElement cut = CutByElement.Create(parsedBeam.BP, BeamParserOnlyBoundigPlanes.CollectFaces(cutting, transform), type);
                    if (cut != null)
                    {
                        cut.CutData.CuttingElement = cutting;
                        cuts.Add(cut);
                    }
                }
            }
        }
    }
}
