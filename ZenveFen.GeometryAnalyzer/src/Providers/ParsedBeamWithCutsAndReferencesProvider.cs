/*
 * Walks every face of the beam and then of each cut, and visits each edge of every loop on the
 * face. For both ends of each edge that has a reference, it records the end point mapped through
 * the face's transform, paired with the edge's end point reference, together with the edge and
 * face it came from. The result also carries the beam's BP and a copied list of the cuts.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.Providers
{
    /// <summary>
    /// Collects the end point references of the edges of a parsed beam's faces and of its cuts'
    /// faces; edges without a reference give none. Null for a null beam.
    /// </summary>
    public class ParsedBeamWithCutsAndReferencesProvider : IValueProvider<IParsedBeamWithCuts, ParsedBeamWithCutsAndReferences>
    {
        private readonly DocumentContainer _docH;

        public ParsedBeamWithCutsAndReferencesProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public ParsedBeamWithCutsAndReferences Provide(IParsedBeamWithCuts item)
        {
            if (item?.ParsedBeam == null)
            {
                return null;
            }
            var result = new ParsedBeamWithCutsAndReferences { BP = item.ParsedBeam.BP, Cuts = item.Cuts.ToList() };
            // Beam faces come first, then the faces of the cuts in their order; cuts whose CutData
            // is null add no faces.
            var faces = item.ParsedBeam.Faces.Concat(item.Cuts.Where(c => c.CutData != null).SelectMany(c => c.CutData.AllFaces));
            foreach (FaceInfo face in faces)
            {
                foreach (EdgeArray loop in face.F.EdgeLoops)
                {
                    foreach (Edge edge in loop)
                    {
                        if (edge.Reference == null)
                        {
                            continue;
                        }
                        // Ends 0 and 1 each give an entry, so a rectangular face with four
                        // referenced edges yields eight entries, each corner twice; an edge shared
                        // by two faces is added once for each face.
                        for (int end = 0; end < 2; end++)
                        {
                            result.AllReferences.Add(new PointAndReferenceEdgeFaceInfo
                            {
                                PointReference = new PointAndReference(face.T.OfPoint(edge.AsCurve().GetEndPoint(end)), edge.GetEndPointReference(end)),
                                E = edge,
                                FI = face
                            });
                        }
                    }
                }
            }
            return result;
        }
    }
}
