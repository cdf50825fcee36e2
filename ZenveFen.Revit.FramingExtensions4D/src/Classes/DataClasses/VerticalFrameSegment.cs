using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A vertical member of the frame (stud, trimmer, king, cripple...): its line, its place in the
    /// frame, the top and bottom profile segments it runs between, and the beams placed on it.
    /// </summary>
    public class VerticalFrameSegment : IProfileCurve
    {
        public VerticalFrameSegment()
        {
        }

        public VerticalFrameSegment(Curve curve) : this(curve, 0, FrameSide.Undefined)
        {
        }

        /// <summary>
        /// The member that another segment of the frame (a plate, nogging or opening member) stands
        /// for where a vertical member is asked for: its line and beams.
        /// </summary>
        public VerticalFrameSegment(IProfileCurve segment)
        {
            ProfileCurve = segment?.ProfileCurve;
            UID = Guid.NewGuid().ToString();
        }

        public VerticalFrameSegment(Curve curve, int number, FrameSide side)
        {
            ProfileCurve = new ProfileCurve(curve);
            Number = number;
            Side = side;
            UID = Guid.NewGuid().ToString();
        }

        public string UID { get; set; }

        public int Number { get; set; }

        public FrameSide Side { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        /// <summary>Uid of the top profile segment that the member runs up to.</summary>
        public string TopUID { get; set; }

        /// <summary>Uid of the bottom profile segment that the member stands on.</summary>
        public string BottomUID { get; set; }

        /// <summary>Working tags that the framing algorithms set for their own bookkeeping.</summary>
        public string TMP_TAG { get; set; }

        public string TMP_TAG2 { get; set; }

        public string TMP_TAG3 { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        /// <summary>The element of the segment's first framing beam, if it stands in the document.</summary>
        public FamilyInstance GetFirstFramingBeam(Document doc)
        {
            return ProfileCurve?.FramingBeamsMngr?.FramingBeams?.FirstOrDefault()?.GetBeam(doc) as FamilyInstance;
        }

        public static bool HasFramingBeams(VerticalFrameSegment segment)
        {
            return segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null;
        }

        /// <summary>
        /// A copy of this segment's curve and place that keeps the uid and the placed beams of
        /// existing, so that the beams already in the model stay with the updated segment.
        /// </summary>
        public VerticalFrameSegment CloneWithUID(VerticalFrameSegment existing)
        {
            var clone = (VerticalFrameSegment)MemberwiseClone();
            clone.ProfileCurve = (ProfileCurve ?? new ProfileCurve()).CopyWithBeamsOf(existing?.ProfileCurve);
            clone.UID = existing?.UID ?? UID;
            return clone;
        }

        /// <summary>Marks the beam as standing on the frame's left or right side; any other side clears both marks.</summary>
        public static void SetSideParameterToBeam(FamilyInstance beam, FrameSide side)
        {
            if (beam == null)
            {
                return;
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, side == FrameSide.Left);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, side == FrameSide.Right);
        }

        /// <summary>
        /// Makes the segment hold neededCount framing beams: extra beams are deleted from the end,
        /// missing ones are added empty.
        /// </summary>
        public void RemoveAddSegmentFramingBeams(int neededCount, Document doc)
        {
            if (ProfileCurve == null)
            {
                return;
            }
            if (ProfileCurve.FramingBeamsMngr?.FramingBeams == null)
            {
                ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(true);
            }
            var framingBeams = ProfileCurve.FramingBeamsMngr.FramingBeams;
            while (framingBeams.Count > Math.Max(0, neededCount))
            {
                framingBeams[framingBeams.Count - 1]?.RemoveAll(doc);
                framingBeams.RemoveAt(framingBeams.Count - 1);
            }
            while (framingBeams.Count < neededCount)
            {
                ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
            }
        }

        /// <summary>Deletes every beam of the segment from the document and forgets them.</summary>
        public void RemoveAllBeams(Document doc)
        {
            RemoveAddSegmentFramingBeams(0, doc);
        }
    }
}
