using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>Splitting of noggings.</summary>
    public static class SplitNoggingUtils
    {
        /// <summary>
        /// Cuts each nogging of the manager into the pieces that the manager's splits make, as
        /// plates are cut: a split applies to the nogging of its number in the array (1 or 2) it
        /// names, where its plane (across the wall, along its start to end direction) crosses the
        /// nogging inside its ends. A nogging no split crosses is left whole.
        /// </summary>
        public static void CalculateSplits(Document doc, FramingHost frameHost, NoggingsManager nm, XYZ startToEndDirection)
        {
            var splits = (nm?.Splits?.Splits ?? new List<SegmentSplitInfo>()).Where(x => x != null).ToList();
            // The plane is not stored with the split: a split at a stud is placed again where the stud stands, as the frame's plate splits are.
            foreach (var split in splits.Where(x => x.HasSetting(SettingsConstants.SplitingStudUID)))
            {
                Element stud = CollectorUtils.GetElement(doc, split.GetSetting(SettingsConstants.SplitingStudUID));
                if (stud != null)
                {
                    split.SplitPlane = new FrameDatumPlane(frameHost, PlaneUtils.NewPlane(startToEndDirection, stud.GetLocationCurveCurve().GetEndPoint(0)));
                }
            }
            splits = splits.Where(x => x.SplitPlane?.FramePlane != null).ToList();
            CalculateSplits(doc, nm?.Noggings, "1", splits);
            CalculateSplits(doc, nm?.Noggings2, "2", splits);
        }

        private static void CalculateSplits(Document doc, List<HorizontalFrameSegment> noggings, string arrayIndex, List<SegmentSplitInfo> splits)
        {
            foreach (var nogging in (noggings ?? new List<HorizontalFrameSegment>()).Where(x => x?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null))
            {
                var line = nogging.ProfileCurve.GetLine();
                if (line == null)
                {
                    continue;
                }
                var cuts = splits.Where(x => x.GetSetting(SettingsConstants.IndexOfNoggingsInNoggingManager) == arrayIndex &&
                                             x.GetSetting(SettingsConstants.NoggingNumber) == nogging.Number.ToString())
                    .Select(x => SplitPlateUtilities.Cut(line, x, false))
                    .Where(x => x != null)
                    .OrderBy(x => x.Item1)
                    .ToList();
                foreach (var beam in nogging.ProfileCurve.FramingBeamsMngr.FramingBeams.Where(x => x != null))
                {
                    SplitPlateUtilities.SplitBeam(doc, beam, line, cuts);
                }
            }
        }
    }
}
