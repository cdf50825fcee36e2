using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate
{
    /// <summary>
    /// How many rows of a plate pass uncut through the openings that cut its segment: those rows
    /// are laid once along the whole uncut plate (by the segment that places it) instead of on
    /// each cut piece.
    /// </summary>
    public class UncutPlatesThroughOpeningSettings
    {
        private readonly TotalFrame _frame;
        private readonly StudType _studType;

        public UncutPlatesThroughOpeningSettings(TotalFrame frame, StudType studType)
        {
            _frame = frame;
            _studType = studType;
        }

        /// <summary>The number of uncut rows that the plate settings of the segment ask for (none for members that are not plates).</summary>
        public int GetCount(ProfileSegment segment)
        {
            return PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, _studType)?.Settings?.CountOfUncutPlatesThroughOpening ?? 0;
        }

        /// <summary>Whether the row of the segment runs uncut through its opening: the segment is cut from an uncut plate and the row is one of the first rows.</summary>
        public bool IsUncutByOpeningPlate(int beamIndex, ProfileSegment segment)
        {
            return segment?.UnCutSegment != null && beamIndex >= 0 && beamIndex < GetCount(segment);
        }

        /// <summary>Gives the segment's uncut plate a place for each uncut row (keeping the rows it has).</summary>
        public void InitializeBottomUncut(ProfileSegment segment, Document doc)
        {
            ProfileSegment uncut = segment?.UnCutSegment;
            if (uncut == null)
            {
                return;
            }
            if (uncut.ProfileCurve == null)
            {
                uncut.ProfileCurve = new ZenveFen.Revit.FramingExtensions4D.Classes.Profile.ProfileCurve(segment.ProfileCurve?.GetCurve());
            }
            if (uncut.ProfileCurve.FramingBeamsMngr?.FramingBeams == null)
            {
                uncut.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(true);
            }
            int count = GetCount(segment);
            while (uncut.ProfileCurve.FramingBeamsMngr.FramingBeams.Count < count)
            {
                uncut.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
            }
        }

        /// <summary>A row that is cut normally: the beam that an earlier update laid for it on the uncut plate is deleted.</summary>
        public void IfExistsDeleteUncutSegmentSubPlate(ProfileSegment segment, int beamIndex, Document doc)
        {
            var framingBeams = segment?.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
            if (framingBeams == null || beamIndex < 0 || beamIndex >= framingBeams.Count)
            {
                return;
            }
            framingBeams[beamIndex]?.RemoveAll(doc);
        }
    }
}
