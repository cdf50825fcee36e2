/*
 * Joins neighbouring sheeting profiles into larger ones, then returns the division curves cut
 * against the final profiles. Merge keeps the part, the profiles and the frame vectors in fields.
 * It collects the tagged division curves that block merging and runs the left-to-right and
 * bottom-to-top passes in the order the merge type asks. Each pass repeats a one-step method until
 * that step reports no merge; each step joins at most one pair, and MergeSolids replaces the pair
 * in _solidInfos with their union. The division curves are then joined, matched back to their
 * original tags, intersected with the final profiles and deduplicated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using ZenveFen.GeometryAnalyzer.Analyzers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.Merge
{
    public class ProfileMerger
    {
        /// <summary>
        /// Read only for its Document, which is handed to DrawUtils before the passes run.
        /// </summary>
        private Part _sheetingPart;
        /// <summary>
        /// Merge sets this, and every pass method sets it again; MergeSolids reads Normal,
        /// LeftToRight and BottomToTop from it.
        /// </summary>
        private FrameVectors _frameVectors;
        /// <summary>
        /// Thickness given to GetInflatedSolid when each profile of a pair is turned into a solid
        /// for the union.
        /// </summary>
        private readonly double _depth = 0.25;

        /// <summary>
        /// Working list of profiles. The passes replace it with a sorted copy, MergeSolids adds
        /// union profiles and drops the merged ones, and Merge reads the final state to intersect
        /// the division curves.
        /// </summary>
        private List<ProfileInfo> _solidInfos = new List<ProfileInfo>();

        public ProfileMerger()
        {
        }

        /// <summary>
        /// Returns an empty list when there are no division curves, even though merging still
        /// happens. The merged profiles themselves stay only in _solidInfos. The passes work on
        /// _solidInfos rather than on the solidInfos argument they are given.
        /// </summary>
        public List<SplittingCurve> Merge(Part sheetingPart, List<ProfileInfo> solidInfos,
            SheetDimensions sheetDimensions, FrameVectors frameVectors,
            PartMergeType mergeType, List<SplittingCurve> divisionCurves,
            bool includingPartsWithDifferentEdges)
        {
            _solidInfos = solidInfos;
            _sheetingPart = sheetingPart;
            _frameVectors = frameVectors;

            //Collect all 'splittables' active curves
            Plane planeSideValues = null;
            // The plane of the first division curve, taken with the frame normal, becomes the
            // common plane for projection and intersection; it stays null when the list is empty.
            if (divisionCurves.Any())
            {
                planeSideValues = divisionCurves.FirstOrDefault().SplitCurve.GetCurvePlane(_frameVectors.Normal);
            }
            // Only curves with these four tags count as active. They are given to every profile as
            // NonMergibleSplitCurves during the passes.
            var activeDivisionCurves = divisionCurves
                .Where(x => x.Tag == "SplitOnOpeningSide"
                            || x.Tag == "HorizontalSplittingThroughout"
                            || x.Tag == "SteepedTopRidge"
                            || x.Tag == "SteepedBottomRidge")
                .Select(c => c.SplitCurve)
                .ToList();

            if (activeDivisionCurves.Any())
            {
                // Touching or crossing parallel pieces are joined first, then projected onto the
                // shared plane, so the passes test against single curves lying in one plane.
                activeDivisionCurves = activeDivisionCurves.ConnectAllConnectedOrIntersectedParallelCurves(null, _frameVectors.Normal);
                activeDivisionCurves = ProjectionUtils.CurvesProjectionOnPlane(planeSideValues, activeDivisionCurves);
            }

            DrawUtils.LoadDocument(_sheetingPart.Document);

            // For example, HorizontalFirstVerticalSecond runs left-to-right merging until nothing
            // more joins, then bottom-to-top on that result. A merge type outside these four runs
            // no pass.
            if (mergeType == PartMergeType.HorizontalFirstVerticalSecond)
            {
                MergePartsLeftToRightNRounds(solidInfos, sheetDimensions, frameVectors, activeDivisionCurves, includingPartsWithDifferentEdges);
                MergePartsBottomToTopNRounds(solidInfos, sheetDimensions, frameVectors, activeDivisionCurves, includingPartsWithDifferentEdges);
            }
            else if (mergeType == PartMergeType.VerticalFirstHorizontalSecond)
            {
                MergePartsBottomToTopNRounds(solidInfos, sheetDimensions, frameVectors, activeDivisionCurves, includingPartsWithDifferentEdges);
                MergePartsLeftToRightNRounds(solidInfos, sheetDimensions, frameVectors, activeDivisionCurves, includingPartsWithDifferentEdges);
            }
            else if (mergeType == PartMergeType.VerticallyOnly)
            {
                MergePartsBottomToTopNRounds(solidInfos, sheetDimensions, frameVectors, activeDivisionCurves, includingPartsWithDifferentEdges);
            }
            else if (mergeType == PartMergeType.HorizontallyOnly)
            {
                MergePartsLeftToRightNRounds(solidInfos, sheetDimensions, frameVectors, activeDivisionCurves, includingPartsWithDifferentEdges);
            }

            if (!divisionCurves.Any())
            {
                return new List<SplittingCurve>();
            }

            //Run split curves collection and intersection
            var profileCurves = new List<ProfileCurveModel>();
            // By now _solidInfos holds the union profiles made by the passes, so the curves are
            // intersected with the merged outlines.
            foreach (var solidInfo in _solidInfos)
            {
                profileCurves.Add(solidInfo.Profile);
            }
            List<Curve> splittingCurves = new List<Curve>();
            divisionCurves.ForEach(x => splittingCurves.Add(x.SplitCurve));
            // Unlike the active curves, all division curves are joined here, whatever their tag.
            splittingCurves = splittingCurves.ConnectAllConnectedOrIntersectedParallelCurves(null, _frameVectors.Normal);

            var newSplittingCurves = new List<SplittingCurve>();

            // A joined curve takes over the tag and flags of any original division line whose
            // start point matches one of its ends and whose end point lies on it. When several
            // originals match, the same joined curve is added once for each of them. The cast
            // assumes every division curve is a Line.
            foreach (var currentSplittingCurveFromProfile in splittingCurves)
            {
                bool foundAlreadySplittingCurve = false;
                foreach (var splittingCurveNotFromProfile in divisionCurves)
                {
                    if (((splittingCurveNotFromProfile.SplitCurve as Line).GetEndPoint(0).IsTwoPointsEqual(currentSplittingCurveFromProfile.GetEndPoint(0))
                        || (splittingCurveNotFromProfile.SplitCurve as Line).GetEndPoint(0).IsTwoPointsEqual(currentSplittingCurveFromProfile.GetEndPoint(1)))
                        && currentSplittingCurveFromProfile.IsPointOnCurve((splittingCurveNotFromProfile.SplitCurve as Line).GetEndPoint(1)))
                    {
                        // This replaces the curve on the caller's own SplittingCurve object, so
                        // the caller's divisionCurves list sees the joined curve too.
                        splittingCurveNotFromProfile.SplitCurve = currentSplittingCurveFromProfile;
                        newSplittingCurves.Add(splittingCurveNotFromProfile);
                        foundAlreadySplittingCurve = true;
                    }
                }
                if (!foundAlreadySplittingCurve)
                {
                    // A joined curve that matches no original division line gets an empty tag and
                    // both flags false.
                    newSplittingCurves.Add(new SplittingCurve(currentSplittingCurveFromProfile, "", false, false));
                }
            }

            //Curves intersect diferently for solids with different indexes
            var splittingCurvesInterset = new SplittingCurvesIntersectManager(profileCurves, planeSideValues);
            var intersectedSpliitingCurves = new List<SplittingCurve>();

            foreach (var curveBrokenByProfiles in newSplittingCurves)
            {
                // Each curve can come back as several pieces, depending on the profiles it
                // crosses.
                intersectedSpliitingCurves.AddRange(splittingCurvesInterset.IntersectDivisionCurves(curveBrokenByProfiles));
            }

            intersectedSpliitingCurves = RemoveEqualSplittingCurves(intersectedSpliitingCurves);

            return intersectedSpliitingCurves;
        }

        //Curves broken usually returns two instances of the same curve, one on each parts
        private List<SplittingCurve> RemoveEqualSplittingCurves(List<SplittingCurve> splittingCurves)
        {
            var result = new List<SplittingCurve>();

            foreach (var curve in splittingCurves)
            {
                List<Curve> resultCurves = new List<Curve>();
                result.ForEach(x => resultCurves.Add(x.SplitCurve));
                if (!curve.SplitCurve.IsCurvesEqualAnyDirection(resultCurves))
                {
                    result.Add(curve);
                }
            }
            return result;
        }

        /// <summary>
        /// Repeats single bottom-to-top steps until one joins nothing. An exception ends the pass
        /// without an error and keeps the merges done so far; the list argument is not read.
        /// </summary>
        public void MergePartsBottomToTopNRounds(List<ProfileInfo> sheetingPart,
            SheetDimensions sheetDimensions, FrameVectors frameVectors, List<Curve> nonMergibleSplitCurves,
            bool includingPartsWithDifferentEdges)
        {
            try
            {
                while (MergePartsBottomToTop(sheetDimensions, frameVectors, nonMergibleSplitCurves, includingPartsWithDifferentEdges))
                {
                    //While there are parts to be merged, do the loop
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// One step. The profiles are sorted along BottomToTop, and the pairs (i, j) with i before
        /// j are scanned. The first pair that passes a top-merge test and fits the sheet size is
        /// recorded, and the search stops, so at most one pair is joined per call.
        /// </summary>
        public bool MergePartsBottomToTop(SheetDimensions sheetDimensions, FrameVectors frameVectors,
            List<Curve> nonMergibleSplitCurves,
            bool includingPartsWithDifferentEdges)
        {
            ProfilesToMerge merge = new ProfilesToMerge();
            bool merged = false;

            bool mergedSolids = false;
            try
            {
                _frameVectors = frameVectors;
                var xyZByDirectionComparer = new XYZ_ByDirectionComparer(frameVectors.BottomToTop);

                // The sort key is the start point of each profile's first bottom curve, compared
                // along BottomToTop.
                _solidInfos = _solidInfos.OrderBy(x => CurveUtils.GetEndPoint(x.Profile.BottomCurves.First(), 0), xyZByDirectionComparer).ToList();

                // The last profile is skipped as a first partner, because no later profile is left
                // to pair with it.
                for (int i = 0; i < _solidInfos.Count - 1; i++)
                {
                    ProfileInfo profileInfoCurrent = _solidInfos[i];
                    // These settings are written onto the current profile before its merge tests,
                    // which presumably read them.
                    profileInfoCurrent.NonMergibleSplitCurves = nonMergibleSplitCurves;
                    profileInfoCurrent.IncludingPartsWithDifferentEdges = includingPartsWithDifferentEdges;

                    if (merge.IsAlreadyInMerge(profileInfoCurrent.Id))
                    {
                        continue;
                    }

                    for (int j = i + 1; j < _solidInfos.Count; j++)
                    {
                        ProfileInfo profileInfoNext = _solidInfos[j];

                        if (merge.IsAlreadyInMerge(profileInfoNext.Id))
                        {
                            continue;
                        }

                        // The second-round test is only tried when the first one fails.
                        if (profileInfoCurrent.CanMergePartOnTop(profileInfoNext)
                            || profileInfoCurrent.CanMergePartOnTopSecondRound(profileInfoNext))
                        {
                            List<XYZ> points = new List<XYZ>();
                            points.AddRange(profileInfoCurrent.Profile.AllCurves.GetAllPointsOfCurves(true));
                            points.AddRange(profileInfoNext.Profile.AllCurves.GetAllPointsOfCurves(true));

                            // Measured over every curve point of both profiles, these give the
                            // extent of the combined outline. For example, one profile spans 0–4
                            // upward and the next spans 4–7, both 2 wide: height 7 and width 2.
                            var finalHeight = points.GetDimensionInVector(_frameVectors.BottomToTop);
                            var finalWidth = points.GetDimensionInVector(_frameVectors.LeftToRight);

                            if (sheetDimensions.AllowsDimensions(finalHeight, finalWidth))
                            {
                                merge.MergeSolids(profileInfoCurrent.Id, profileInfoNext.Id);
                                mergedSolids = true;
                                break;
                            }
                        }
                    }

                    if (mergedSolids)
                    {
                        break;
                    }
                }
            }
            catch
            {
            }

            // This runs even when the search threw, so a pair recorded before the failure is still
            // joined. Its result drives the loop in MergePartsBottomToTopNRounds.
            merged = MergeSolids(merge);
            return merged;
        }

        /// <summary>
        /// Repeats single left-to-right steps until one joins nothing; an exception ends the pass
        /// and keeps the merges done so far.
        /// </summary>
        public void MergePartsLeftToRightNRounds(List<ProfileInfo> solidInfos, SheetDimensions sheetDimensions,
            FrameVectors frameVectors,
            List<Curve> nonMergibleSplitCurves,
            bool includingPartsWithDifferentEdges)
        {
            try
            {
                while (MergePartsLeftToRight(solidInfos, sheetDimensions, frameVectors, nonMergibleSplitCurves, includingPartsWithDifferentEdges))
                {
                    //While there are parts to be merged, do the loop
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same single-step search as MergePartsBottomToTop, using side-merge tests and a sort
        /// along LeftToRight. Here the search has no try block, so an exception reaches
        /// MergePartsLeftToRightNRounds and ends the pass.
        /// </summary>
        public bool MergePartsLeftToRight(List<ProfileInfo> solidInfos, SheetDimensions sheetDimensions, FrameVectors frameVectors,
            List<Curve> nonMergibleSplitCurves,
            bool includingPartsWithDifferentEdges)
        {
            _frameVectors = frameVectors;
            bool merged = false;
            bool mergedSolids = false;
            var xyZByDirectionComparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);

            // The sort uses the same key as the bottom-to-top step, the start of the first bottom
            // curve, but compares along LeftToRight.
            _solidInfos = _solidInfos.OrderBy(x => CurveUtils.GetEndPoint(x.Profile.BottomCurves.First(), 0), xyZByDirectionComparer).ToList();


            ProfilesToMerge merge = new ProfilesToMerge();

            for (int i = 0; i < _solidInfos.Count - 1; i++)
            {
                ProfileInfo profileInfoCurrent = _solidInfos[i];

                profileInfoCurrent.NonMergibleSplitCurves = nonMergibleSplitCurves;
                profileInfoCurrent.IncludingPartsWithDifferentEdges = includingPartsWithDifferentEdges;

                if (merge.IsAlreadyInMerge(profileInfoCurrent.Id))
                {
                    continue;
                }

                for (int j = i + 1; j < _solidInfos.Count; j++)
                {
                    ProfileInfo profileInfoNext = _solidInfos[j];

                    if (merge.IsAlreadyInMerge(profileInfoNext.Id))
                    {
                        continue;
                    }

                    if (profileInfoCurrent.CanMergePartOnSide(profileInfoNext)
                        || profileInfoCurrent.CanMergePartOnSideSecondRound(profileInfoNext))
                    {
                        List<XYZ> points = new List<XYZ>();
                        points.AddRange(profileInfoCurrent.Profile.AllCurves.GetAllPointsOfCurves(true));
                        points.AddRange(profileInfoNext.Profile.AllCurves.GetAllPointsOfCurves(true));

                        var finalHeight = points.GetDimensionInVector(_frameVectors.BottomToTop);
                        var finalWidth = points.GetDimensionInVector(_frameVectors.LeftToRight);

                        if (sheetDimensions.AllowsDimensions(finalHeight, finalWidth))
                        {
                            merge.MergeSolids(profileInfoCurrent.Id, profileInfoNext.Id);
                            mergedSolids = true;
                            break;
                        }
                    }
                }
                if (mergedSolids)
                {
                    break;
                }
            }
            // The returned flag is true only when a recorded pair was actually joined into a new
            // profile.
            merged = MergeSolids(merge);
            return merged;
        }

        /// <summary>
        /// For each group, the first two ids are inflated into solids along the frame normal and
        /// joined by a union. The front face of the result is read back as a new profile. Groups
        /// whose solids are missing, or whose union or face reading fails, are skipped, and their
        /// profiles stay in the list.
        /// </summary>
        private bool MergeSolids(ProfilesToMerge merge)
        {
            bool merged = false;
            List<int> solidsToRemove = new List<int>();
            if (merge.Merge.Any())
            {
                foreach (var mergePair in merge.Merge)
                {
                    try
                    {
                        // An id that is not in the list makes the chain give null curves instead
                        // of throwing.
                        Solid solidCurrent = SolidUtilities.GetInflatedSolid(_solidInfos?.FirstOrDefault(x => x.Id == mergePair[0])?.Profile?.AllCurves,
                            _frameVectors.Normal,
                            _depth);

                        Solid solidNext = SolidUtilities.GetInflatedSolid(_solidInfos?.FirstOrDefault(x => x.Id == mergePair[1])?.Profile?.AllCurves,
                            _frameVectors.Normal,
                            _depth);

                        if (solidCurrent == null || solidNext == null)
                        {
                            continue;
                        }

                        Solid solidResult = BooleanOperationsUtils.ExecuteBooleanOperation(solidCurrent, solidNext, BooleanOperationsType.Union);

                        if (solidResult == null)
                        {
                            continue;
                        }

                        // The union's front face and its height and width, measured along the
                        // frame vectors, become the new profile's outline and size.
                        SolidAreaUtils.GetSolidFrontFaceAndLengthAndWidth(solidResult, _frameVectors, out PlanarFace planarFace,
                            out double height, out double width, true);

                        var edgesCurves = ZenveFen.GeometryAnalyzer.Analyzers.ProfileCurveUtils
                            .GetFaceProfileModel(planarFace, _frameVectors.LeftToRight, _frameVectors.BottomToTop, true);

                        // The new id is one more than the current highest, computed after earlier
                        // additions, so every union gets a fresh id. For example, ids 0 to 5 give
                        // 6.
                        var profileInfo = new ProfileInfo(edgesCurves, height, width,
                            _solidInfos.Max(x => x.Id) + 1, _frameVectors);

                        _solidInfos.Add(profileInfo);
                        // Every id in the group is set for removal, but only after a successful
                        // union.
                        mergePair.ForEach(i => solidsToRemove.Add(i));
                        // This is set only when the pair was joined.
                        merged = true;
                    }
                    catch
                    {
                    }
                }
            }
            // The removal comes after all groups are done. The new union profiles survive because
            // their fresh ids are never in solidsToRemove.
            var solidInfosTmp = new List<ProfileInfo>();
            solidInfosTmp.AddRange(_solidInfos.Where(x => !solidsToRemove.Contains(x.Id)));
            _solidInfos = solidInfosTmp;
            return merged;
        }
    }
}
