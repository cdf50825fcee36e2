using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// The member that an end of a brace was picked on: the member (by its UniqueId), whether it
    /// stands upright or lies along the frame, where the brace meets it, the member it meets
    /// nearest there, and on which side of the member the brace was picked.
    /// </summary>
    public class BracingPickedPointInfo
    {
        public BracingPickedPointInfo()
        {
        }

        public BracingPickedPointInfo(Element pickedBeam)
        {
            PickedBeamUid = pickedBeam?.UniqueId;
        }

        /// <summary>The member of the segment that the end was picked on.</summary>
        public BracingPickedPointInfo(LineBeamAndSegmentUID pickedSegment)
            : this(pickedSegment?.SegmentBeam)
        {
        }

        public string PickedBeamUid { get; set; }

        public BracePickedType PickedSegmentType { get; set; }

        /// <summary>Where the brace meets the picked member, as kept with the frame.</summary>
        public ZenveFen.Revit.Extentions.Serialization.XYZ IntersectionPointStored { get; set; }

        [XmlIgnore]
        public XYZ IntersectionPoint
        {
            get => IntersectionPointStored?.GetXYZ();
            set => IntersectionPointStored = value == null ? null : new ZenveFen.Revit.Extentions.Serialization.XYZ(value);
        }

        [XmlIgnore]
        public LineBeamAndSegmentUID ClosestIntersectingSegment { get; set; }

        public BracePickedType ClosestIntersectingSegmentType { get; set; }

        /// <summary>From the picked point to the stud it was picked at, across the frame.</summary>
        public ZenveFen.Revit.Extentions.Serialization.XYZ VerticalStudPickedToSideVector { get; set; }

        /// <summary>From the picked point to the plate it was picked at.</summary>
        public ZenveFen.Revit.Extentions.Serialization.XYZ HorizontalPlatePickedToSideVector { get; set; }

        /// <summary>
        /// The two members of the corner at this end: the horizontal one and the vertical one
        /// (the picked member and the member it meets nearest there).
        /// </summary>
        public void GetCornerBeams(Document doc, out FamilyInstance horizontal, out FamilyInstance vertical)
        {
            var picked = string.IsNullOrEmpty(PickedBeamUid) ? null : doc.GetElement(PickedBeamUid) as FamilyInstance;
            FamilyInstance closest = ClosestIntersectingSegment?.SegmentBeam;
            if (closest == null && !string.IsNullOrEmpty(ClosestIntersectingSegment?.SegmentBeamUID))
            {
                closest = doc.GetElement(ClosestIntersectingSegment.SegmentBeamUID) as FamilyInstance;
            }
            bool pickedIsHorizontal = PickedSegmentType == BracePickedType.Horizontal;
            horizontal = pickedIsHorizontal ? picked : closest;
            vertical = pickedIsHorizontal ? closest : picked;
        }
    }
}
