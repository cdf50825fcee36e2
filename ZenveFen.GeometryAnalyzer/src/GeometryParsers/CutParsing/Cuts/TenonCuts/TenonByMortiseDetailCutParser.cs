using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using static ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    /// <summary>
    /// Tenons that a mortise detail leaves at a beam's end.
    /// </summary>
    public static class TenonByMortiseDetailCutParser
    {
        /// <summary>
        /// The beam's bounding planes with its ends at its outermost end faces: a beam whose end a
        /// mortise detail has shaped into a tenon has faces across its axis at the tenon's
        /// shoulders and at its tip, and the beam runs to the tip. The side planes and the choice
        /// of start plane stay; the planes are unchanged when the beam has no end faces.
        /// </summary>
        public static BoundingPlanes CorrectLeftRightBoundingPlanes(IParsedBeam parsedBeam)
        {
            BoundingPlanes bp = parsedBeam?.BP;
            if (bp?.Left == null || bp.Right == null)
            {
                return bp;
            }
            XYZ axis = bp.Right.Normal;
            List<Plane> ends = (parsedBeam.Faces ?? new List<Models.FaceInfo>()).Select(PlaneOf).ToList();
            Plane right = ends.Where(p => p.Normal.IsAlmostEqualTo(axis)).OrderByDescending(p => p.Origin.DotProduct(axis)).FirstOrDefault() ?? bp.Right;
            Plane left = ends.Where(p => p.Normal.IsAlmostEqualTo(axis.Negate())).OrderBy(p => p.Origin.DotProduct(axis)).FirstOrDefault() ?? bp.Left;
            bool startAtRight = bp.StartPlaneForDistance == bp.Right;
            return new BoundingPlanes
            {
                Left = left,
                Right = right,
                Top = bp.Top,
                Bottom = bp.Bottom,
                Front = bp.Front,
                Back = bp.Back,
                StartPlaneForDistance = startAtRight ? right : left
            };
        }
    }
}
