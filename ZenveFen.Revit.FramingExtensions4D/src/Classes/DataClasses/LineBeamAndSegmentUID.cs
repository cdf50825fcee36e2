/*
 * Links a framing beam to the frame segment it was placed for. The beam's UniqueId and the segment
 * UID are kept as plain strings so the link can be XML-serialized, while the live Line, beam
 * instance, picked point, tag and stud type are excluded from serialization.
 * GetSegmentBeamAndRefreshInfo finds the beam again in a document, first by the stored beam UID
 * and then by searching a frame for the segment. It writes the found beam, its location line and
 * its UID back into the object. The two segment getters look up the vertical or plate segment in a
 * given frame on demand.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using System.Linq;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{

    public class LineBeamAndSegmentUID
    {
        Line _segmentLine;
        string _segmentUid;
        /// <summary>
        /// Will be null, no need to worry about xml serialization
        /// </summary>
        [XmlIgnore]
        public Line SegmentLine
        {
            get
            {
                return _segmentLine;
            }
            set
            {
                _segmentLine = value;
            }
        }

        /// <summary>
        /// This is not really important for manipulations,
        /// the beam could be destroyed and be recreated by other command.
        /// It is the SegmentUid and all the other properties set in the beam that are important
        /// </summary>
        [XmlIgnore]
        public FamilyInstance SegmentBeam
        {
            get
            {
                return _segmentBeam;
            }

            set
            {
                _segmentBeam = value;
            }
        }

        public string SegmentUID
        {
            get
            {
                return _segmentUid;
            }

            set
            {
                _segmentUid = value;
            }
        }

        FamilyInstance _segmentBeam;
        string _segmentBeamUid;

        public string SegmentBeamUID
        {

            get
            {
                return _segmentBeamUid;
            }
            set
            {
                _segmentBeamUid = value;
            }
        }

        /// <summary>
        /// Passed together with SegmentUID to the vertical segment search, both in the refresh and
        /// in GetVerticalSegment.
        /// </summary>
        public string BeamIndexInSegment { get; set; }

        [XmlIgnore]
        public XYZ PickedSegmentPoint;


        [XmlIgnore]
        public string Tag { get; set; }

        /// <summary>
        /// Not serialized, so an instance built by the parameterless constructor, including a
        /// deserialized one, holds INVALID.
        /// </summary>
        [XmlIgnore]
        public StudType TypeOfStud = StudType.INVALID;

        public LineBeamAndSegmentUID(
            Line segmentLine,
            string segmentUid,
            FamilyInstance segmentBeam,
            StudType typeOStud = StudType.INVALID)
        {
            TypeOfStud = typeOStud;
            _segmentLine = segmentLine;
            _segmentUid = segmentUid;
            _segmentBeam = segmentBeam;

            // A null beam gives a null UID through the null-conditional operator; any exception
            // while reading UniqueId is swallowed and leaves SegmentBeamUID unset instead of
            // failing construction.
            try
            {
                SegmentBeamUID = segmentBeam?.UniqueId;
            }
            catch { }
        }

        /// <summary>
        /// Lets XmlSerializer create instances. Only SegmentUID, SegmentBeamUID and
        /// BeamIndexInSegment are restored, so GetSegmentBeamAndRefreshInfo must be called to
        /// rebuild SegmentBeam and SegmentLine.
        /// </summary>
        public LineBeamAndSegmentUID()
        {
        }

        public Element GetSegmentBeamAndRefreshInfo(Document doc, WallFramingManager frameManager = null)
        {
            // With no manager the frame is null, so only the lookup by stored beam UID can
            // succeed.
            return GetSegmentBeamAndRefreshInfo(doc, frameManager?.Frame);
        }

        /// <summary>
        /// returns null if nothing was found and updates _segmentBeam and all the instance variables
        /// </summary>
        public Element GetSegmentBeamAndRefreshInfo(Document doc, TotalFrame frame, bool useVirtualSegmentLine = false)
        {
            // First attempt: the stored beam UniqueId, which resolves as long as that beam still
            // exists in the document.
            FamilyInstance result = CollectorUtils.GetElement(doc, SegmentBeamUID) as FamilyInstance;

            if(result != null)
            {
                SegmentLine = result.GetLocationCurveLineAsCopy();
                SegmentBeam = result;
                SegmentBeamUID = result.UniqueId;
            }
            else if (!string.IsNullOrWhiteSpace(SegmentUID) &&
                SegmentUID != "-1-" && 
                frame != null)
            {
                // Fallback for a deleted or recreated beam: find the segment by SegmentUID,
                // skipped for an empty UID, "-1-" or a missing frame. If that finds nothing,
                // search by the old beam UID instead.
                VerticalFrameSegment seg = SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, doc, SegmentUID, true, true, BeamIndexInSegment, null);
                if(seg == null)
                {
                    StudType typeOStud;
                    seg = SegmentsInFameExtensions.FindAnySegmentByBeamUid(frame, SegmentBeamUID, out typeOStud);
                }
                if(seg != null)
                {
                    // Prefer the segment's first framing beam, otherwise take any beam it holds.
                    result = seg.GetFirstFramingBeam(doc);
                    if (result == null)
                    {
                        result = seg.GetAllBeams(doc).FirstOrDefault();
                    }
                    if (result != null)
                    {
                        SegmentLine = result.GetLocationCurveLineAsCopy();
                        SegmentBeam = result;
                        SegmentBeamUID = result.UniqueId;
                    }
                    else if(useVirtualSegmentLine)
                    {
                        // With no beam found, the line comes from the profile curve while
                        // SegmentBeam and SegmentBeamUID keep their old values and null is
                        // returned.
                        SegmentLine = seg.ProfileCurve.GetLine();
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Returns the vertical segment as defined in wall
        /// </summary>
        public VerticalFrameSegment GetVerticalSegment(TotalFrame frame, Document doc)
        {
            return SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, doc, SegmentUID, true, true, BeamIndexInSegment, null);
        }

        /// <summary>
        /// Returns the plate segment as defined in wall
        /// </summary>
        public ProfileSegment GetHorizontalSegment(TotalFrame frame, Document doc)
        {
            // Plate segments are matched by SegmentBeamUID rather than SegmentUID, so this depends
            // on the beam UID being current, for example after a refresh.
            return SegmentsInFameExtensions.SearchAnyPlateSegment(frame, SegmentBeamUID);
        }

    }
}
