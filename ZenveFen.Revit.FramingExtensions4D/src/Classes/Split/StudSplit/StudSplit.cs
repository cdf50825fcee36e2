/*
 * Records stud splits and matches them back to the studs they came from. Each StudSplitInstance
 * stores the original segment uid, the beam index within that segment and a recalculate-offset
 * flag as serialized settings of its base class, with defaults of an empty string, "0" and false
 * when absent. StudSplitRepository keeps the list of instances and finds them by comparing those
 * two strings exactly. GetSegmentToSplit resolves a stored instance into a VerticalFrameSegment of
 * a frame, falling back to a vertical free nogging when the frame has no such segment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// One split record; its identity is the pair of original segment uid and beam index, not the
    /// settings object.
    /// </summary>
    public class StudSplitInstance: AdditionalSerializableSettingsBase
    {
       
        private  StudSplitSettings _splitSettings;


        public StudSplitInstance()
        {
           
        }

        public StudSplitSettings SplitSettings
        {
            get
            {
                return _splitSettings;
            }
            set
            {
                _splitSettings = value;
            }
        }


        /// <summary>
        /// Returns null when neither a frame segment nor a nogging with a beam is found, or when
        /// any step throws.
        /// </summary>
        public VerticalFrameSegment GetSegmentToSplit(TotalFrame frame, Document doc)
        {
            try
            {
                string uid = GetOriginalSegmentUid();
                string beamIndexInSegment  = GetOriginalBeamNumberInOriginalSegment();

                // Looks the segment up by its stored uid and beam index; when nothing is stored
                // this searches with an empty uid and index "0".
                var available = frame.FindVerticalSegmentBySegmentUid(doc, uid, true, true, beamIndexInSegment);
                if (available == null)
                {
                    // Fallback for splits of vertical free noggings, matched by the nogging's UID
                    // against the same stored uid.
                    var nog = frame.VerticalFreeNoggingManager.Noggings2.Find(x => x.UID == uid);
                    if (nog != null)
                    {
                        var beam = nog.GetAllBeams(doc).FirstOrDefault();
                        if (beam != null)
                        {
                            // Builds a temporary segment from the first beam's location curve on
                            // the left side, tagged with index "0" and the nogging uid, and with
                            // that beam as its only framing beam.
                            VerticalFrameSegment vs =
                                new VerticalFrameSegment(beam.GetLocationCurveCurve(), 0, Frame.FrameSide.Left);
                            vs.TMP_TAG2 = "0";
                            vs.TMP_TAG3 = uid;
                            vs.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(new FramingBeam(beam, ""));
                            return vs;
                        }
                    }

                    return null;
                }

                return available;
            }
            catch 
            {

            }
            
           return null;
        }

        public string GetOriginalSegmentUid()
        {
           string uid;
            var check = GetSerializedSetting("OriginalUnsplitedSegmentUid", out uid);
            if (check)
            {
                return uid;
            }
            return string.Empty;
        }
        public void SetOriginalSegmentUid(string originalUnsplitedSegmentUid)
        {
            SetSerializedSetting("OriginalUnsplitedSegmentUid", originalUnsplitedSegmentUid);
        }

        /// <summary>
        /// A missing value reads as "0", so a record saved without an index matches a query for
        /// index "0" and no other.
        /// </summary>
        public string GetOriginalBeamNumberInOriginalSegment()
        {
            string val;
            var check = GetSerializedSetting("OriginalBeamNumberInOriginalSegment", out val);
            if (check)
            {
                return val;
            }
            return "0";
        }

        /// <summary>
        /// Null or whitespace input is ignored and leaves any earlier stored index in place.
        /// </summary>
        public void SetOriginalBeamNumberInOriginalSegment(string originalBeamNumberInOriginalSegment)
        {
            if (!string.IsNullOrWhiteSpace(originalBeamNumberInOriginalSegment))
            {
                SetSerializedSetting("OriginalBeamNumberInOriginalSegment", originalBeamNumberInOriginalSegment);
            }
            
        }
        /// <summary>
        /// The flag stays set until RemoveNeedsToRecalculateOffsetWhenCreating deletes the setting;
        /// absent, it reads as false.
        /// </summary>
        public void SetNeedsToRecalculateOffsetWhenCreating()
        {
             SetSerializedSetting("NeedsToRecalculateOffsetFromOriginalSegment", true);
        }
        public void RemoveNeedsToRecalculateOffsetWhenCreating()
        {
            RemoveSerializedSetting("NeedsToRecalculateOffsetFromOriginalSegment");
        }
        public bool NeedsToRecalculateOffsetWhenCreating()
        {
            bool val;
            var check = GetSerializedSetting("NeedsToRecalculateOffsetFromOriginalSegment", out val);
            if (check)
            {
                return val;
            }
            return false;
        }
    }

    /// <summary>
    /// Holds split records together with default settings for new splits; lookups scan the list
    /// linearly.
    /// </summary>
    public class StudSplitRepository
    {
        private List<StudSplitInstance> _splits = new List<StudSplitInstance>();

        private StudSplitSettings _defaultSplitSettings = new StudSplitSettings();
        public StudSplitRepository()
        {
           
        }

        public List<StudSplitInstance> Splits
        {
            get { return _splits; }
            set { _splits = value; }
        }
        
        public StudSplitSettings DefaultSplitSettings
        {
            get { return _defaultSplitSettings; }
            set { _defaultSplitSettings = value; }
        }
        /// <summary>
        /// Removes every matching record, so duplicates for the same stud are all cleared.
        /// </summary>
        public void RevoveAllSplitsForOriginalStud(string originalStudSegmentUid, string beamIndexInSegment)
        {
            this.Splits.RemoveAll(x => IsEqual(x, originalStudSegmentUid, beamIndexInSegment));
        }
        /// <summary>
        /// True if at least one record matches both the segment uid and the beam index, for example
        /// a record ("A", "1") matches ("A", "1") but not ("A", "0").
        /// </summary>
        public bool IsOriginalStudSplitedBySplitStudCommand(string originalStudSegmentUid, string beamIndexInSegment)
        {
           return this.Splits.Any(x => IsEqual(x, originalStudSegmentUid, beamIndexInSegment));
        }

        /// <summary>
        /// Null entries never match; both strings are compared with ordinal equality through the
        /// getters, so their defaults apply.
        /// </summary>
        private bool IsEqual(StudSplitInstance studSplitInstance, string originalStudSegmentUid, string beamIndexInSegment)
        {
            return studSplitInstance != null && studSplitInstance.GetOriginalSegmentUid() == originalStudSegmentUid &&
                   studSplitInstance.GetOriginalBeamNumberInOriginalSegment() == beamIndexInSegment;
        }
    }
}
