using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// The outlines of the openings in a host: the inner loops of the face on which openings are
    /// found.
    /// </summary>
    public static class OpeningProfilesUtilities
    {
        /// <summary>
        /// Whether the tools may roll a sub-transaction back instead of regenerating the document
        /// when they read opening outlines; the framing start-up turns it on.
        /// </summary>
        public static bool OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK;

        /// <summary>The outlines of the holes of the host's face for opening analysis.</summary>
        public static List<ExtendedOutline> GetWallOpeningsOutlines(HostObject host)
        {
            return host == null ? new List<ExtendedOutline>() : GetWallOpeningsOutlines(new FramingHost(host).GetFaceForOpeningAnalysis(), host);
        }

        /// <summary>
        /// One outline for each hole of the face (an inner loop), lying in the face's plane; none
        /// for a face that is not flat.
        /// </summary>
        public static List<ExtendedOutline> GetWallOpeningsOutlines(Face face, Element host)
        {
            var result = new List<ExtendedOutline>();
            if (!(face is PlanarFace planarFace))
            {
                return result;
            }

            foreach (var loop in BaseProfileManager.CalculateInnerLoopsFromFace(planarFace))
            {
                var outline = GetOutlineho(loop);
                if (outline?.OutLine != null)
                {
                    outline.OutlinePlane = Plane.CreateByNormalAndOrigin(planarFace.FaceNormal, loop[0].GetEndPoint(0));
                    result.Add(outline);
                }
            }

            return result;
        }

        /// <summary>
        /// The box that the curves' end points span, with those points; null for no curves.
        /// </summary>
        public static ExtendedOutline GetOutlineho(this List<Curve> curves)
        {
            var points = curves?.Where(x => x != null).SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            if (points == null || points.Count == 0)
            {
                return null;
            }

            var min = new XYZ(points.Min(x => x.X), points.Min(x => x.Y), points.Min(x => x.Z));
            var max = new XYZ(points.Max(x => x.X), points.Max(x => x.Y), points.Max(x => x.Z));
            return new ExtendedOutline(new Outline(min, max), points);
        }

        /// <summary>Records the host edge as one that bounds the opening of the outline (each edge once).</summary>
        public static void SetStableReference(Element host, ExtendedOutline outline, Edge edge)
        {
            var reference = edge?.Reference?.ConvertToStableRepresentation(host.Document);
            if (reference != null && !outline.StableReferences.Contains(reference))
            {
                outline.StableReferences.Add(reference);
            }
        }
    }
}
