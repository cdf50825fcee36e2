/*
 * Narrows a list of beams lying under a part down to the beams of a single row, once against the
 * frame's top-profile rows and once against its bottom-profile rows. The constructor fetches both
 * row sets from the TotalFrame once, so every FilterBeamsUnderPart call reuses them. The caller's
 * list is changed in place and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class NailingFilterForFraming
    {
        private TotalFrame _closestFrameToSplitBy;
        private Document _doc;
        /// <summary>
        /// Each tuple pairs a row index (Item1) with that row's groups of beams (Item2).
        /// </summary>
        private List<Tuple<int, List<List<FamilyInstance>>>> _topBeamsInRows;
        private List<Tuple<int, List<List<FamilyInstance>>>> _botomBeamsInRows;
        
        public NailingFilterForFraming(TotalFrame closestFrameToSplitBy, Document doc)
        {
            _closestFrameToSplitBy = closestFrameToSplitBy;
            _doc = doc;
            _topBeamsInRows = _closestFrameToSplitBy.GetTopProfileBeamsInRows(_doc);
            _botomBeamsInRows = _closestFrameToSplitBy.GetBottomProfileBeamsInRows(_doc);
        }

        public List<FamilyInstance> FilterBeamsUnderPart(List<FamilyInstance> beamsUnderPart)
        {
            FilterBeamsInRowsMostOutside(beamsUnderPart, _topBeamsInRows);
            FilterBeamsInRowsMostOutside(beamsUnderPart, _botomBeamsInRows);

            return beamsUnderPart;
        }

        private void FilterBeamsInRowsMostOutside(List<FamilyInstance> beamsUnderPart, List<Tuple<int, List<List<FamilyInstance>>>> beamsInRows)
        {
            try
            {
                // Maps each beam to the first row holding a beam with the same Id, drops beams
                // that belong to no row, and yields the row tuple once per beam, so a row can
                // appear several times.
                var res = beamsUnderPart
                    .Select(beam =>
                    {
                        return new { beam = beam,
                                     belongsToRow = beamsInRows.Find(x => x.Item2.Any(y => y.Any(z => z.Id == beam.Id))) };
                    })
                    .Where(a => a.belongsToRow!=null)
                    .Select(a => new { beamInfo = a, rowIndex = a.belongsToRow.Item1 })
                    .Select(a => a.beamInfo.belongsToRow);

                bool hasMoreRows = res.DistinctByExt(x => x.Item1).Count() > 1;
                if (hasMoreRows)
                {
                    // After a descending sort the last item has the smallest Item1, so the row
                    // kept is the lowest-indexed one; e.g. beams in rows 0, 1 and 1 keep row 0 and
                    // strip every beam of row 1.
                    int highestIndex = res.OrderByDescending(x => x.Item1).LastOrDefault().Item1;
                    res
                        .Where(y => !(y.Item1 == highestIndex))
                        .SelectMany(x => x.Item2)
                        .ToList()
                        .ForEach(x =>
                        {
                            beamsUnderPart.RemoveAll(y => x.Any(z => y.Id == z.Id));
                        });
                }
            }
            catch { }
        }
    }
}
