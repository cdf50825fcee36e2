/*
 * Holds a parsed beam: its element, bounding planes and faces, plus settable extras that other
 * code fills in. It derives the beam's length, width, height and centre line from the bounding
 * planes. BP starts as the same object as BpOriginalGeometry but can be replaced, and every
 * derived value reads the current BP.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers
{
    public class ParsedBeam : IParsedBeam
    {
        public ParsedBeam(Element e, BoundingPlanes bp, List<FaceInfo> faces)
        {
            E = e;
            BP = bp;
            Faces = faces;
            // Both properties refer to one object until BP is reassigned; after that, this one
            // still holds the planes given at construction.
            BpOriginalGeometry = bp;
        }

        private List<MarkingInfo> _beamMarkings = new List<MarkingInfo>();

        public BoundingPlanes BpOriginalGeometry { get; }

        public bool UseBpOriginalGeometry { get; set; }

        public BoundingPlanes BPInitial { get; set; }

        public BoundingPlanes BPOriginal { get; set; }

        public PositionVectors PV { get; set; }

        public BoundingPlanes BpByElementPv { get; set; }

        public BoundingFaces BF { get; set; }

        public List<ConnectedBeamInfo> ConnectedBeams { get; set; } = new List<ConnectedBeamInfo>();

        public List<MarkingInfo> BeamMarkings() => _beamMarkings;

        /// <summary>
        /// A null argument resets the markings to an empty list, so the getter never returns null.
        /// </summary>
        public void BeamMarkings(List<MarkingInfo> markings) => _beamMarkings = markings ?? new List<MarkingInfo>();

        /// <summary>
        /// Gives an empty string when the element, the parameter or its value is missing.
        /// </summary>
        public string HostMark() => E?.LookupParameter("FM HostMemberSortMark")?.AsString() ?? string.Empty;

        public Element E { get; set; }

        public Document Doc => E?.Document;

        public BoundingPlanes BP { get; set; }

        public List<FaceInfo> Faces { get; }

        public List<CutInfo> InitialCutouts { get; set; } = new List<CutInfo>();

        public BoundaryPointsByFrame CornerPoints { get; set; }

        /// <summary>
        /// Each size is the absolute offset between opposite plane origins along the first plane's
        /// normal. For example, left at x 0 and right at x 12, with the normal along x, gives 12.
        /// </summary>
        public double L_by_Solids => Between(BP.Left, BP.Right);

        public double W_by_Solids => Between(BP.Front, BP.Back);

        public double H_by_Solids => Between(BP.Top, BP.Bottom);

        public Curve LC_by_Solids
        {
            get
            {
                // The centre of the cross-section, carried to each end plane along the axis.
                XYZ centre = (BP.Top.Origin + BP.Bottom.Origin) / 2;
                // Moves the point along the front normal to halfway between the front and back
                // planes.
                centre = centre + BP.Front.Normal * (BP.Front.Normal.DotProduct((BP.Front.Origin + BP.Back.Origin) / 2 - centre));
                XYZ axis = BP.Right.Normal;
                // The end points are projections of the centre onto the left and right planes
                // along the axis, so the line runs from the left plane to the right one.
                return Line.CreateBound(centre + axis * axis.DotProduct(BP.Left.Origin - centre),
                    centre + axis * axis.DotProduct(BP.Right.Origin - centre));
            }
        }

        // The distance between two opposite planes.
        private static double Between(Plane side, Plane opposite) =>
            System.Math.Abs((side.Origin - opposite.Origin).DotProduct(side.Normal));
    }
}
