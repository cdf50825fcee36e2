using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// Clears the way for the frame's added vertical blocks: a common vertical stud of the frame
    /// that a block member runs through is deleted (the block stands in its place). Plates,
    /// openings, noggings and other added elements are left as they are.
    /// </summary>
    public class VerticalBlockIntersectsFrameElementResolver
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public VerticalBlockIntersectsFrameElementResolver(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Deletes the studs hit by any block member; a failure on one member moves on to the
        /// next. Returns how many studs went.
        /// </summary>
        public int Resolve()
        {
            if (_frame == null || _doc == null)
            {
                return 0;
            }
            var blockBeams = _frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.GetAllBeams(_doc)
                             ?? new List<FamilyInstance>();
            if (blockBeams.Count == 0)
            {
                return 0;
            }
            var blockIds = new HashSet<ElementId>(blockBeams.Select(x => x.Id));
            var studIds = GetStuds().Where(x => x != null && x.IsValidObject && !blockIds.Contains(x.Id))
                .Select(x => x.Id).Distinct().ToList();
            int deleted = 0;
            foreach (var blockBeam in blockBeams.Where(x => x != null && x.IsValidObject))
            {
                try
                {
                    var living = studIds.Where(id => _doc.GetElement(id) != null).ToList();
                    if (living.Count == 0)
                    {
                        break;
                    }
                    var hit = new FilteredElementCollector(_doc, living)
                        .WherePasses(new ElementIntersectsElementFilter(blockBeam))
                        .ToElements().ToList();
                    foreach (var stud in hit)
                    {
                        _doc.DeleteElement(stud);
                        deleted++;
                    }
                }
                catch
                {
                    // ignored: the next block member is tried
                }
            }
            return deleted;
        }

        private IEnumerable<FamilyInstance> GetStuds()
        {
            foreach (var group in _frame.VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>())
            {
                foreach (var segment in group?.Segments ?? Enumerable.Empty<VerticalFrameSegment>())
                {
                    List<FamilyInstance> beams = null;
                    try
                    {
                        beams = segment?.ProfileCurve?.GetAllBeams(_doc);
                    }
                    catch
                    {
                        // ignored
                    }
                    foreach (var beam in beams ?? new List<FamilyInstance>())
                    {
                        yield return beam;
                    }
                }
            }
        }
    }
}
