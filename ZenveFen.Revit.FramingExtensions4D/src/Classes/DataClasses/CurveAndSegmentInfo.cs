using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// keeps track of the verticalSegment where the curve was generated from.
    /// </summary>
    public class CurveAndFrameOpeningSegment : CurveAndSegmentBase
    {
        public ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.IProfileCurve Seg { get; set; }

        public Element ElementUsedToGenerateCurve {
            get; set;
        }

        /// <summary>
        /// Holds a generated curve together with the opening profile curve and the element it came
        /// from; nothing here checks for null.
        /// </summary>
        public CurveAndFrameOpeningSegment(Curve c,
            ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.IProfileCurve seg,
            Element elementUsedToGenerateCurve)
        {
            C = c;
            Seg = seg;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
        }
    }


    /// <summary>
    /// keeps track of the verticalSegment where the curve was generated from.
    /// </summary>
    public class CurveAndSegmentInfo : CurveAndSegmentBase
    {
        public XYZ Point { get; set; }

        public SegmentInfo Seg { get; set; }
        public string OpeningUid { get; set; }


        /// <summary>
        /// this element is used to virtually split the frame when creating a temporary wall to cut frames
        /// </summary>
        public bool HasElement
        {
            get
            {
                return ElementUsedToGenerateCurve != null;
            }
        }

        public Element ElementUsedToGenerateCurve{
            get; set;
        }

        public string JoinedOpeningUid { get; set; }

        /// <summary>
        /// normally CurveAndSegmentInfo is created from a CurveAndSegmentBase that has Openings attached.
        /// Since now attaching 2 frames with 2 openings join them but do not cut them as before,
        /// we require storing the UID of the other openings as well to avoid messing with manualSplits,
        /// nailing and other operations
        /// </summary>
        public CurveAndSegmentInfo(CurveAndSegmentBase curveInfo,
            SegmentInfo seg, 
            XYZ p,
            Element elementUsedToGenerateCurve,
            string openingUid = null,
            string joinedOpeningUid = null)
        {
            // Only the curve and its plane are copied from the source info; the rest come from the
            // other arguments.
            C = curveInfo.C;
            CurvePlane = curveInfo.CurvePlane;
            Seg = seg;
            Point = p;
            OpeningUid = openingUid;
            JoinedOpeningUid = joinedOpeningUid;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
        }

        /// <summary>
        /// True only when both sides carry the same non-blank OpeningUid; two null or blank uids
        /// never count as equal, and JoinedOpeningUid is not compared.
        /// </summary>
        public bool IsEqualOpenings(CurveAndSegmentInfo other)
        {
            try
            {
                if (OpeningUid != null &&
                    other.OpeningUid != null &&
                    !string.IsNullOrWhiteSpace(OpeningUid) &&
                    !string.IsNullOrWhiteSpace(other.OpeningUid) &&
                    OpeningUid == other.OpeningUid)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// A blank but non-null OpeningUid still counts as attached here, although IsEqualOpenings
        /// would treat it as absent.
        /// </summary>
        public bool HasOpeningAttached()
        {
            return OpeningUid != null;
        }


    }


    /// <summary>
    /// Plates are told apart from vertical segments only by TMP_TAG; UID and CurveOfProfile may be
    /// null.
    /// </summary>
    public class SegmentInfo
    {
        public string TMP_TAG { get; set; }   

        public string UID { get; set; }      

        public ProfileCurve CurveOfProfile { get; set; }

        public SegmentInfo(ProfileCurve pc, string uid, string tmpTag)
        {
            CurveOfProfile = pc;
            UID = uid;
            TMP_TAG = tmpTag;
        }

        /// <summary>
        /// With a null segment only the fallback tag is set, so a caller can still build a plate
        /// entry by passing "BOTTOM" or "TOP".
        /// </summary>
        public SegmentInfo(VerticalFrameSegment seg, string tagIfSegmentIsNull = null)
        {
            if (seg != null)
            {
                CurveOfProfile = seg.ProfileCurve;
                UID = seg.UID;
                TMP_TAG = seg.TMP_TAG;
            }
            else
            {
                TMP_TAG = tagIfSegmentIsNull;
            }
        }

        /// <summary>
        /// if it does not have a tag, it is a vertical segment
        /// </summary>
        public bool IsBottomPlate()
        {
            // Case-sensitive ordinal match; "bottom" is not recognised as a plate.
            return TMP_TAG == "BOTTOM";
        }

        /// <summary>
        /// if it does not have a tag, it is a vertical segment
        /// </summary>
        public bool IsTopPlate()
        {
            return TMP_TAG == "TOP";
        }

        /// <summary>
        /// if it does not have a tag, it is a vertical segment
        /// </summary>
        public bool IsBottomOrTopPlate()
        {
            return IsBottomPlate() || IsTopPlate();
        }

    }
}
