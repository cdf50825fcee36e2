/*
 * Holds the data of one vertical hole: what kind of host it sits on, the host segment and the stud
 * segments at its start and end, each identified by a LineBeamAndSegmentUID, and the frame segment
 * created for the hole.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles
{
    public class VerticalHoleInstance
    {
        private VerticalHoleHostType hostedOn;
        /// <summary>
        /// The kind of host the hole is placed on.
        /// </summary>
        public VerticalHoleHostType HostedOn { get => hostedOn; set => hostedOn = value; }
        private LineBeamAndSegmentUID _hostSegment;
        public LineBeamAndSegmentUID HostSegment { get => _hostSegment; set => _hostSegment = value; }

        private LineBeamAndSegmentUID _startStudSegment;
        public LineBeamAndSegmentUID StartStudSegment { get => _startStudSegment; set => _startStudSegment = value; }

        private LineBeamAndSegmentUID _endStudSegment;
        /// <summary>
        /// Start and end stud segments bound the hole. Both, like the host segment, are null until
        /// assigned.
        /// </summary>
        public LineBeamAndSegmentUID EndStudSegment { get => _endStudSegment; set => _endStudSegment = value; }
        private OffsetFromType _offsetFrom;

        private FrameSegment createdSegment;
        /// <summary>
        /// VerticalHolesManager.GetAllBeams reads the beams of the hole from this segment.
        /// </summary>
        public FrameSegment CreatedSegment { get => createdSegment; set => createdSegment = value; }
    }
}
