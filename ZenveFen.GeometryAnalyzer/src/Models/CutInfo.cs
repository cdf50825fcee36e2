using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A possible cut found on an element, before it is worked out into a cut: the faces that the
    /// cut leaves in the element.
    /// </summary>
    public class CutInfo
    {
        public List<FaceInfo> AllFaces { get; set; } = new List<FaceInfo>();

        /// <summary>
        /// What made the cut when that is known before its faces are worked out (a detail's kind
        /// of cut, or a cut by a solid or by voids).
        /// </summary>
        public CutType Type { get; set; }

        /// <summary>
        /// The element that makes the cut (a detail, or the element whose solid or voids cut);
        /// null when the cut was found from the faces alone.
        /// </summary>
        public Element CuttingElement { get; set; }

        /// <summary>
        /// The faces read from the cutting element, when they stand in for AllFaces.
        /// </summary>
        public List<FaceInfo> CutFaces { get; set; }

        /// <summary>
        /// The parsed element that the cut was found on.
        /// </summary>
        public IParsedElement HostSolidData { get; set; }

        /// <summary>
        /// The face that the cut is made from, when one is.
        /// </summary>
        public FaceInfo MainFace { get; set; }

        /// <summary>
        /// Where the cut lies on the element, when that is known before the cut is worked out.
        /// </summary>
        public CutPosition Position { get; set; }

        /// <summary>
        /// The edges of all the faces.
        /// </summary>
        public List<Edge> AllFacesEdges => AllFaces.SelectMany(fi => fi.F.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>())).ToList();

        /// <summary>
        /// Whether the face makes a clean plane cut: it lies in the plane of one of the faces given
        /// (facing the same way, its plane no farther than the tolerance from theirs).
        /// </summary>
        public static bool CheckIfFacePlaneCutIsClean(FaceInfo face, List<FaceInfo> faces, double tolerance)
        {
            if (face?.F == null || faces == null)
            {
                return false;
            }
            XYZ origin = face.T.OfPoint(face.F.Origin);
            return faces.Any(f => f?.F != null && f.N.IsAlmostEqualTo(face.N)
                && System.Math.Abs((f.T.OfPoint(f.F.Origin) - origin).DotProduct(f.N)) < tolerance);
        }
    }
}
