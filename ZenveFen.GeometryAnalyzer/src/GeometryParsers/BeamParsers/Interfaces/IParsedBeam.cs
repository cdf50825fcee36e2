using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// A beam whose geometry has been parsed: the element, its bounding planes and its faces, and
    /// the sizes that its bounding planes give: its length between its end planes, its width
    /// between its front and back, its height between its top and bottom, and its centre line
    /// from the start plane to the end plane.
    /// </summary>
    public interface IParsedBeam : IParsedElement
    {
        List<FaceInfo> Faces { get; }

        double L_by_Solids { get; }

        double W_by_Solids { get; }

        double H_by_Solids { get; }

        Curve LC_by_Solids { get; }

        /// <summary>
        /// The beam's corner points in its frame, once they are worked out.
        /// </summary>
        BoundaryPointsByFrame CornerPoints { get; set; }

        /// <summary>
        /// The cuts found on the beam before they are worked out, each with its faces.
        /// </summary>
        List<CutInfo> InitialCutouts { get; set; }

        /// <summary>
        /// The bounding planes of the beam's model geometry as first parsed, and whether distances
        /// are to be taken from them (when the solid's size differs from the nominal one).
        /// </summary>
        BoundingPlanes BpOriginalGeometry { get; }

        bool UseBpOriginalGeometry { get; set; }

        /// <summary>
        /// The bounding planes as first parsed (BPInitial) and as parsed again without a wedge
        /// detail (BPOriginal), when a wedge cuts the beam.
        /// </summary>
        BoundingPlanes BPInitial { get; set; }

        BoundingPlanes BPOriginal { get; set; }

        /// <summary>The beam's faces that lie on each of its bounding planes.</summary>
        BoundingFaces BF { get; set; }

        /// <summary>The members that meet the beam, with the end of the beam each one meets.</summary>
        List<ConnectedBeamInfo> ConnectedBeams { get; set; }

        /// <summary>The markings found on the beam (empty until they are set), and setting them.</summary>
        List<MarkingInfo> BeamMarkings();

        void BeamMarkings(List<MarkingInfo> markings);

        /// <summary>The mark of the host that the beam was framed in (its "FM HostMemberSortMark").</summary>
        string HostMark();
    }
}
