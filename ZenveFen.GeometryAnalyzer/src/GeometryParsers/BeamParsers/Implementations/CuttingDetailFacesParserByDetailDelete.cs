using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The faces that a detail cuts into a beam: the beam's faces that are gone once the detail
    /// is deleted (in a sub-transaction that is rolled back, so the document keeps the detail).
    /// A face is gone when no face of the uncut beam lies in its plane with its area. Empty when
    /// the detail can't be deleted here.
    /// </summary>
    public class CuttingDetailFacesParserByDetailDelete : ICuttingDetailFacesParser
    {
        private const double Tolerance = 1e-6;

        private readonly DocumentContainer _docH;

        public CuttingDetailFacesParserByDetailDelete(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<FaceInfo> AnalyzeDetailForFaces(IParsedBeam beam, Element detail, Transform transform)
        {
            if (beam?.Faces == null || detail == null)
            {
                return new List<FaceInfo>();
            }
            List<FaceInfo> uncut;
            try
            {
                _docH.StartSubTransaction(beam.Doc);
                beam.Doc.Delete(detail.Id);
                beam.Doc.Regenerate();
                uncut = new FaceInfoCollectorWithJoinedFacesCollector().Collect(new JoinedSolidExtractor().Extract(beam.E), transform);
                _docH.CommitSubTransaction(false);
            }
            catch (System.Exception)
            {
                _docH.CommitSubTransaction(false);
                return new List<FaceInfo>();
            }
            return beam.Faces.Where(f => !uncut.Any(u => u.N.IsAlmostEqualTo(f.N) &&
                System.Math.Abs((u.T.OfPoint(u.F.Origin) - f.T.OfPoint(f.F.Origin)).DotProduct(f.N)) < Tolerance &&
                System.Math.Abs(u.F.Area - f.F.Area) < Tolerance)).ToList();
        }
    }
}
