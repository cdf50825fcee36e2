/*
 * Merges the Revit parts of a sheeting part into larger parts, working along the frame's
 * left-to-right and bottom-to-top directions. Merge picks which directional stages run, and in
 * what order, from the merge type. Each N-rounds method calls its single-round method until a
 * round creates no merged part or throws, committing the global transaction after each productive
 * round. A round rebuilds _partInfos from the parent's current parts and sorts them along the
 * direction. It then greedily pairs parts whose combined size the sheet dimensions allow and hands
 * those pairs to PartsToMerge, which creates the merged parts in Revit.
 */
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class PartsMerger
    {
        public PartsMerger()
        {
        }

        /// <summary>
        /// Any merge type other than the four handled here, including the default value, leaves the
        /// parts untouched.
        /// </summary>
        public void Merge(Part sheetingPart, SheetDimensions sheetDimensions, FrameVectors frameVectors,
            PartMergeType mergeType)
        {
            if (mergeType == PartMergeType.HorizontalFirstVerticalSecond)
            {
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
                // The commit sits between the stages so the second stage, which gathers the
                // parent's parts again, starts from the parts the first stage produced.
                GlobalTransaction.CommitTransactionWallPlus();
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
            else if (mergeType == PartMergeType.VerticalFirstHorizontalSecond)
            {
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
                GlobalTransaction.CommitTransactionWallPlus();
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
            else if (mergeType == PartMergeType.VerticallyOnly)
            {
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
            else if (mergeType == PartMergeType.HorizontallyOnly)
            {
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
        }

        /// <summary>
        /// An exception from a round ends the loop silently. Merges from rounds that have already
        /// finished stay in place.
        /// </summary>
        public void MergePartsBottomToTopNRounds(Part parentPart, SheetDimensions sheetDimensions,
            FrameVectors frameVectors)
        {
            try
            {
                while (MergePartsBottomToTop(parentPart, sheetDimensions, frameVectors))
                {
                    GlobalTransaction.CommitTransactionWallPlus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Within one round, a part skips the inner loop if it is already grouped, and a candidate
        /// is taken only if it is ungrouped. So each MergeParts call receives two fresh ids, and
        /// every group in a round is a pair. Larger sheets come from later rounds merging earlier
        /// results.
        /// </summary>
        public bool MergePartsBottomToTop(Part parentPart, SheetDimensions sheetDimensions,
            FrameVectors frameVectors)
        {
            var mergedParts = new PartsToMerge();

            try
            {
                _frameVectors = frameVectors;
                
                // Rebuilt on every round, so parts merged in the previous round appear as single,
                // larger parts.
                InitPartInfos(parentPart);

                var comparer = new XYZ_ByDirectionComparer(frameVectors.BottomToTop);

                // First() throws if a profile has no bottom curves. The catch below then leaves
                // mergedParts with whatever pairs were found so far, which is none at this point,
                // so the round returns false.
                _partInfos = _partInfos
                    .OrderBy(x => CurveUtils.GetEndPoint(x.PartProfile.BottomCurves.First(), 0),
                        comparer)
                    .ToList();

                for (var i = 0; i < _partInfos.Count - 1; i++)
                {
                    var pi1 = _partInfos[i];

                    if (mergedParts.IsAlreadyInMerge(pi1.Part.Id) == false)
                        for (var j = i + 1; j < _partInfos.Count; j++)
                        {
                            var pi2 = _partInfos[j];

                            if (mergedParts.IsAlreadyInMerge(pi2.Part.Id) == false
                                && pi1.CanMergePartOnTop(pi2))
                            {
                                // Stacking one part on top of another adds the heights and keeps
                                // the longer length. For example, heights 1200 and 1200 with
                                // lengths 2400 and 1800 give 2400 × 2400, which is checked against
                                // the sheet limits.
                                var newHeight = pi1.Part.GetPartHeight() + pi2.Part.GetPartHeight();
                                var maxLength = Math.Max(pi1.Part.GetPartLength(), pi2.Part.GetPartLength());

                                if (sheetDimensions.AllowsDimensions(newHeight, maxLength))
                                {
                                    mergedParts.MergeParts(pi1.Part.Id, pi2.Part.Id);
                                    // Only the first allowed partner in sorted order is taken. The
                                    // outer loop then moves on, so a part takes part in at most
                                    // one pair per round.
                                    break;
                                }
                            }
                        }
                }
            }
            catch
            {
            }

            // This sits outside the try, so pairs collected before an exception are still sent to
            // Revit.
            return mergedParts.MergePartsRevit(parentPart.Document);
        }

        public void MergePartsLeftToRightNRounds(Part parentPart, SheetDimensions sheetDimensions,
            FrameVectors frameVectors)
        {
            try
            {
                while (MergePartsLeftToRight(parentPart, sheetDimensions, frameVectors))
                {
                    GlobalTransaction.CommitTransactionWallPlus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This mirrors MergePartsBottomToTop for side-by-side merging, but it has no try/catch
        /// here. Any exception propagates to MergePartsLeftToRightNRounds, which ends the rounds.
        /// </summary>
        public bool MergePartsLeftToRight(Part parentPart, SheetDimensions sheetDimensions,
            FrameVectors frameVectors)
        {
            _frameVectors = frameVectors;
                
            InitPartInfos(parentPart);

            var comparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);

            _partInfos = _partInfos
                .OrderBy(x => CurveUtils.GetEndPoint(x.PartProfile.BottomCurves.First(), 0),
                    comparer)
                .ToList();

            var mergedParts = new PartsToMerge();

            for (var i = 0; i < _partInfos.Count - 1; i++)
            {
                var pi1 = _partInfos[i];

                if (mergedParts.IsAlreadyInMerge(pi1.Part.Id) == false)
                    for (var j = i + 1; j < _partInfos.Count; j++)
                    {
                        var pi2 = _partInfos[j];

                        if (mergedParts.IsAlreadyInMerge(pi2.Part.Id) == false
                            && pi1.CanMergePartOnSide(pi2))
                        {
                            // Placing parts side by side adds the lengths and keeps the taller
                            // height. For example, lengths 1200 and 1000 with heights 2400 and
                            // 2400 give a length of 2200 and a height of 2400.
                            var newHeight = Math.Max(pi1.Part.GetPartHeight(), pi2.Part.GetPartHeight());
                            var maxLength = pi1.Part.GetPartLength() + pi2.Part.GetPartLength();

                            if (sheetDimensions.AllowsDimensions(newHeight, maxLength))
                            {
                                mergedParts.MergeParts(pi1.Part.Id, pi2.Part.Id);
                                break;
                            }
                        }
                    }
            }

            return mergedParts.MergePartsRevit(parentPart.Document);
        }

        /// <summary>
        /// This must be assigned before InitPartInfos runs, because that method reads its Normal
        /// and direction vectors.
        /// </summary>
        private FrameVectors _frameVectors;

        /// <summary>
        /// Parts for which IsBuildInPlace is true are skipped. Parts whose front face yields no
        /// profile model are also left out, so neither kind is ever merged.
        /// </summary>
        private void InitPartInfos(Part parentPart)
        {
            _partInfos = new System.Collections.Generic.List<MergablePartInfo>();
            
            var parts = parentPart.GetAllParts();
            
            foreach (var part in parts)
            {
                if(part.IsBuildInPlace())
                    continue;
                
                
                var faces = FaceUtils.GetFacesAll(part, out var trans);
                
                // The front face is chosen using the frame normal. The profile is then expressed
                // in the frame's left-to-right and bottom-to-top axes, which is where the bottom
                // curves used for sorting come from.
                var face = faces.GetPartFrontFace(trans, _frameVectors.Normal);

                var model = ProfileCurveUtils.GetFaceProfileModel(face, _frameVectors.LeftToRight, _frameVectors.BottomToTop, true);
                
                if(model != null)
                    _partInfos.Add(new MergablePartInfo(part, model));
            }
        }


        private System.Collections.Generic.List<MergablePartInfo> _partInfos = new System.Collections.Generic.List<MergablePartInfo>();
        
    }
}
