using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.CutUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>Cuts the frame's top and bottom plates.</summary>
    public class PlateCutter
    {
        private const double MeetTolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public PlateCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// The members of each top and bottom plate segment cut against the frame's other members
        /// as the cut settings of the segment's plate block say.
        /// </summary>
        public void Cut()
        {
            var all = _frame.GetAllFrameBeams(_doc, true);
            foreach (var segment in _frame.GetTopPlateSegments())
            {
                Cut(segment, StudType.TopStud, all);
            }
            foreach (var segment in _frame.GetBottomPlateSegments(false))
            {
                Cut(segment, StudType.BottomStud, all);
            }
        }

        /// <summary>
        /// The bottom plates that can be cut with voids are cut by the voids of the frame's opening
        /// instances (the doors and windows framed) that they meet.
        /// </summary>
        public void CutBottomPlatesWithOpeningAdditonalVoids()
        {
            var openings = _frame.FrameOpenings
                .Select(x => _doc.GetElement(x.OpeningInfo.OpeningUID) as FamilyInstance)
                .Where(x => x != null).ToList();
            if (!openings.Any())
            {
                return;
            }
            foreach (var plate in _frame.GetAllBottomPlateBeams(_doc, true).Where(InstanceVoidCutUtils.CanBeCutWithVoid))
            {
                var box = ToOutline(plate);
                foreach (var opening in openings.Where(x => box != null && ToOutline(x)?.Intersects(box, MeetTolerance) == true))
                {
                    CutUtils.CutWithVoid(plate, opening);
                }
            }
        }

        private void Cut(ProfileSegment segment, StudType plateType, List<FamilyInstance> all)
        {
            var block = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, plateType)?.Block;
            var beams = segment?.ProfileCurve?.GetAllBeams(_doc, true);
            if (block == null || beams == null || !beams.Any())
            {
                return;
            }
            // The cutter takes each beam's item by its index: a row's split pieces stand at the row's
            // index, the rows cut once for each piece.
            var rows = segment.ProfileCurve.GetAllFramingBeams().Select(x => x.GetBeamAndSplittedBeams(_doc, true)).ToList();
            for (var piece = 0; piece < rows.Max(x => x.Count); piece++)
            {
                new CustomConnectionCutter(block, rows.Select(x => x.ElementAtOrDefault(piece)).ToList(), all.Except(beams, new ElementComparer<FamilyInstance>())).Cut();
            }
        }

        private static Outline ToOutline(Element element)
        {
            var box = element.get_BoundingBox(null);
            return box == null ? null : new Outline(box.Min, box.Max);
        }
    }
}
