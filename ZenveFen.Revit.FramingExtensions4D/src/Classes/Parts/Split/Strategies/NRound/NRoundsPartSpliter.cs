/*
 * Divides a Revit part in rounds along splitting curves, one orientation per round, then recurses
 * into every part the division produced, using the full curve set each time. Each round builds an
 * intersection checker for the current part. It picks the curves that cross that part fully, or
 * failing that the curves meeting it in one point, and prefers curves parallel to the frame's
 * left-to-right vector or curves that are not. The chosen curves go to a single-part splitter, and
 * the PartMaker it returns gets the matching gap and division profile from the sheathing layout.
 * SplitNRounds drives the whole run and finishes by setting build-in-place data on the starting
 * part.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using System;
using ZenveFen.GeometryAnalyzer;
using ZenveFen.GeometryAnalyzer.Analyzers;
using PartSplitter = ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.PartSplitter;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
    public class NRoundsPartSpliter
    {
        private readonly IPartSplitter _singlePartSplitter;
        /// <summary>
        /// Replaced at the start of every Split call, so the curve selection always tests against
        /// the part being divided at that depth of the recursion.
        /// </summary>
        private IIntersectionCheck _intersectionChecker;
        private Action<List<Part>> _onSplitedPartsCreated;
        private readonly FrameVectorBase _fv;
        private readonly XYZ _starToEndDirection;
        private readonly PartConnectionSettings _startConnectionSettings;
        private readonly PartConnectionSettings _endConnectionSettings;
        private readonly PartJoinInfo _partJoinInfo;
        private SheathingLayout _sheathingLayout;
        /// <summary>
        /// Preferred orientation for each round; SplitNRounds sets it to PrioritizeVertical when
        /// the caller asks for vertical first, and the retries use the opposite of this value.
        /// </summary>
        private SplitPartPriorityMode _splitPartPriorityMode;
        private SplitPartPriorityMode _priorityMode = SplitPartPriorityMode.PrioritizeVertical;

        public NRoundsPartSpliter(FramingHost frameHost,
                                  PartConnectionSettings startConnectionSettings,
                                  PartConnectionSettings endConnectionSettings,
                                  PartJoinInfo partJoinInfo,
                                  XYZ starToEndDirection,
                                  SheathingLayout sheathingLayout)
        {
            _singlePartSplitter = new SinglePartSplitter(frameHost);
            _fv = frameHost.Fv;
            _startConnectionSettings = startConnectionSettings;
            _endConnectionSettings = endConnectionSettings;
            _partJoinInfo = partJoinInfo;
            _starToEndDirection = starToEndDirection;
            _sheathingLayout = sheathingLayout;
        }

        private readonly string _innerLoopCurveTag = "InnerLoopCurve";
        /// <summary>
        /// Curves of every loop in the starting part's profile, appended in SplitNRounds and added
        /// as extra splitting curves in rounds whose orientation has no division symbol.
        /// </summary>
        List<Curve> _partInnerLoopsCurves = new List<Curve>();

        /// <summary>
        /// The 0.03 extension is assigned back onto the caller's SplittingCurve objects, so the
        /// caller's list holds the extended curves afterwards.
        /// </summary>
        public void SplitNRounds(Part part, List<SplittingCurve> splitCurves, PartSplitter.SplitPriorityMode splitPriority)
        {
            PartAnalyzer.GetPartProfile(part, _fv, out var partProfile);
            partProfile.ForEach(partInnerLoop => _partInnerLoopsCurves.AddRange(partInnerLoop));
            if (splitPriority == PartSplitter.SplitPriorityMode.VerticaFirst)
            {
                _splitPartPriorityMode = SplitPartPriorityMode.PrioritizeVertical;
            }

            // Runs before any intersection test, so every round and every recursion level sees the
            // extended curves.
            splitCurves.ForEach(sc => sc.SplitCurve = sc.SplitCurve.LenthenCurve(0.03, 0.03));
            Split(part, splitCurves);
            MostParentPartFinishedSplitting(part);
        }

        /// <summary>
        /// Recursion continues only through the first branch: children of a division made with
        /// fully crossing curves are split again against allSplitCurves. A part that no curve
        /// crosses fully is divided at most once, by one-point curves, and is not recursed into.
        /// Any exception ends work on this part silently.
        /// </summary>
        private void Split(Part part, List<SplittingCurve> allSplitCurves)
        {
            try
            {
                _intersectionChecker = new PartProfileWithInnerProfilesIntersector(part, _fv);

                // With the preferred orientation empty, the curves fall back to the other
                // orientation; appliedPriorityMode reports which orientation was actually used.
                var splitCurvesCrossingPartTotaly = GetSplitCurvesForThisRound(allSplitCurves, _splitPartPriorityMode, out var appliedPriorityMode);
                if (splitCurvesCrossingPartTotaly.Any())
                {
                    // Without a division symbol for the applied orientation, the profile loop
                    // curves are added with the inner-loop tag. Lengthen leaves alone any curve
                    // whose IsInnerSplittingCurve is set.
                    if (!HasProfile(appliedPriorityMode))
                    {
                        _partInnerLoopsCurves.ForEach(x => splitCurvesCrossingPartTotaly.Add(new SplittingCurve(x, _innerLoopCurveTag, false, true, null)));
                    }
                    // Lengthens only the copies in this round's list; allSplitCurves keeps the
                    // 0.03-extended curves for later rounds.
                    Lengthen(ref splitCurvesCrossingPartTotaly);
                    PartMaker partMaker = _singlePartSplitter.Split(part, splitCurvesCrossingPartTotaly);
                    PostSplit(partMaker, appliedPriorityMode);
                    // The child parts of the divided part; an empty result is treated as a failed
                    // division.
                    var produced = PartUtilities.GetAllParts(part);

                    // The retry uses the opposite of the preferred mode, not of the applied one,
                    // and it does not add the profile loop curves again.
                    if (produced.Count == 0 && splitCurvesCrossingPartTotaly.Count > 0)
                    {
                        splitCurvesCrossingPartTotaly = GetSplitCurvesForThisRound(allSplitCurves, GetOtherPriorityMode(_splitPartPriorityMode), out appliedPriorityMode);
                        if (splitCurvesCrossingPartTotaly.Any())
                        {
                            Lengthen(ref splitCurvesCrossingPartTotaly);
                            partMaker = _singlePartSplitter.Split(part, splitCurvesCrossingPartTotaly);
                            PostSplit(partMaker, appliedPriorityMode);
                            produced = PartUtilities.GetAllParts(part);
                        }
                    }


                    // Each child is tested against the whole curve set, so curves already used can
                    // be picked again if they still cross the child fully.
                    foreach (var newPart in produced)
                    {
                        Split(newPart, allSplitCurves);
                    }
                }
                else
                {
                    // Here the fully crossing list is empty, so it ends up holding only the curves
                    // the checker reports as meeting the part in a single point.
                    var splitCurvesBelongingToIntersectionLines = (_intersectionChecker as PartProfileWithInnerProfilesIntersector).IntersectsInOnePoint(splitCurvesCrossingPartTotaly, allSplitCurves);
                    splitCurvesCrossingPartTotaly.AddRange(splitCurvesBelongingToIntersectionLines);
                    if (!HasProfile(appliedPriorityMode))
                    {
                        _partInnerLoopsCurves.ForEach(x => splitCurvesCrossingPartTotaly.Add(new SplittingCurve(x, _innerLoopCurveTag, false, true, null)));
                    }
                    Lengthen(ref splitCurvesCrossingPartTotaly);
                    if (splitCurvesCrossingPartTotaly.Any())
                    {
                        PartMaker partMaker = _singlePartSplitter.Split(part, splitCurvesCrossingPartTotaly);
                        PostSplit(partMaker, appliedPriorityMode);
                        var produced = PartUtilities.GetAllParts(part);

                        if (produced.Count == 0 && splitCurvesCrossingPartTotaly.Count > 0)
                        {
                            splitCurvesCrossingPartTotaly = GetSplitCurvesForThisRound(allSplitCurves, GetOtherPriorityMode(_splitPartPriorityMode), out appliedPriorityMode);
                            if (splitCurvesCrossingPartTotaly.Any())
                            {
                                Lengthen(ref splitCurvesCrossingPartTotaly);
                                partMaker = _singlePartSplitter.Split(part, splitCurvesCrossingPartTotaly);
                                PostSplit(partMaker, appliedPriorityMode);
                                produced = PartUtilities.GetAllParts(part);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each curve that is not an inner curve is replaced by a new SplittingCurve built from it,
        /// and the new instance gets a curve extended with arguments 1 and 1. The SplitCurve
        /// assignment therefore lands on the new object, not on the instance held in
        /// allSplitCurves.
        /// </summary>
        private void Lengthen(ref List<SplittingCurve> splitCurvesCrossingPartTotaly)
        {
            for (int i = 0; i < splitCurvesCrossingPartTotaly.Count; i++)
            {
                if (!splitCurvesCrossingPartTotaly[i].IsInnerSplittingCurve)
                {
                    splitCurvesCrossingPartTotaly[i] = new SplittingCurve(splitCurvesCrossingPartTotaly[i]);
                    splitCurvesCrossingPartTotaly[i].SplitCurve = splitCurvesCrossingPartTotaly[i].SplitCurve.LenthenCurve(1, 1);
                }
            }
        }
        private SplitPartPriorityMode GetOtherPriorityMode(SplitPartPriorityMode splitPartPriorityMode)
        {
            if(splitPartPriorityMode == SplitPartPriorityMode.PrioritizeVertical)
            {
                return SplitPartPriorityMode.PrioritizeHorizontal;
            }
            else
            {
                return SplitPartPriorityMode.PrioritizeVertical;
            }
        }

        /// <summary>
        /// Example: with PrioritizeVertical and only curves not parallel to LeftToRight crossing
        /// the part, the vertical filter returns nothing. The horizontal filter then supplies the
        /// curves and appliedPriorityMode becomes PrioritizeHorizontal. If both filters return
        /// nothing, the mode is Invalid.
        /// </summary>
        private List<SplittingCurve> GetSplitCurvesForThisRound(List<SplittingCurve> splitCurves, SplitPartPriorityMode priorityMode, out SplitPartPriorityMode appliedPriorityMode)
        {
            // The cast yields null for curves that are not lines; what Intersects does with null
            // depends on the checker.
            var splitCurvesForThisRound = splitCurves.FindAll(splitCurve => _intersectionChecker.Intersects(splitCurve.SplitCurve as Line));
            appliedPriorityMode = priorityMode;
            var updatedSplitCurvesForThisRound = GetSplitCurvesByPriority(priorityMode, splitCurvesForThisRound);
            if (!updatedSplitCurvesForThisRound.Any())
            {
                if(priorityMode == SplitPartPriorityMode.PrioritizeVertical)
                {
                    appliedPriorityMode = SplitPartPriorityMode.PrioritizeHorizontal;
                    updatedSplitCurvesForThisRound = GetSplitCurvesByPriority(SplitPartPriorityMode.PrioritizeHorizontal, splitCurvesForThisRound);
                }
                else
                {
                    appliedPriorityMode = SplitPartPriorityMode.PrioritizeVertical;
                    updatedSplitCurvesForThisRound = GetSplitCurvesByPriority(SplitPartPriorityMode.PrioritizeVertical, splitCurvesForThisRound);
                }
            }
            if(!updatedSplitCurvesForThisRound.Any())
            {
                appliedPriorityMode = SplitPartPriorityMode.Invalid;
            }

            return updatedSplitCurvesForThisRound;
        }

        /// <summary>
        /// The filter treats a curve as vertical when its direction matches the frame's LeftToRight
        /// vector in either sense; every other curve counts as horizontal.
        /// </summary>
        private List<SplittingCurve> GetSplitCurvesByPriority(SplitPartPriorityMode priorityMode, List<SplittingCurve> splitCurvesForThisRound)
        {
            if (priorityMode == SplitPartPriorityMode.PrioritizeVertical)
            {
                splitCurvesForThisRound = splitCurvesForThisRound.FindAll(x => VectorUtils.IsVectorsEqualAnySide(_fv.LeftToRight, VectorUtils.GetVectorOfCurve(x.SplitCurve)));
            }
            else
            {
                splitCurvesForThisRound = splitCurvesForThisRound.FindAll(x => !VectorUtils.IsVectorsEqualAnySide(_fv.LeftToRight, VectorUtils.GetVectorOfCurve(x.SplitCurve)));
            }

            return splitCurvesForThisRound;
        }

        public void MostParentPartFinishedSplitting(Part part)
        {
            // Runs once, on the starting part, after all the recursive rounds have finished.
            PartSplitter.SetBuildInPlaceForSplitterPart(part, _starToEndDirection, _startConnectionSettings, _endConnectionSettings, _partJoinInfo);
        }

        /// <summary>
        /// Applies the vertical gap and division profile to the part's associated PartMaker when it
        /// has descendants with splits, then to the associated PartMaker of each of those parts. A
        /// null PartMaker is skipped, and any exception ends the pass silently.
        /// </summary>
        private void SetGapsAndSplitProfiles(Part part)
        {
            try
            {
                var parts = PartUtilities.GetAllPartsHavingSplits(part);
                if (parts.Any())
                {
                    var partMaker = part.PartMaker;
                    partMaker = PartUtils.GetAssociatedPartMaker(part.Document, part.Id);
                    if(partMaker != null)
                        PartSplittingUtils.SetVerticalGapAndDivisionProfile(partMaker, _sheathingLayout);
                }
                foreach (var p in parts)
                {
                    var pm = p.PartMaker;
                    pm = PartUtils.GetAssociatedPartMaker(part.Document, p.Id);
                    if (pm != null)
                        PartSplittingUtils.SetVerticalGapAndDivisionProfile(pm, _sheathingLayout);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every mode other than PrioritizeVertical, Invalid included, gets the horizontal gap and
        /// profile.
        /// </summary>
        public void PostSplit(PartMaker dividedPartMaker, SplitPartPriorityMode appliedPriorityMode)
        {
            if(appliedPriorityMode == SplitPartPriorityMode.PrioritizeVertical)
            {
                PartSplittingUtils.SetVerticalGapAndDivisionProfile(dividedPartMaker, _sheathingLayout);
            }
            else
            {
                PartSplittingUtils.SetHorizontalGapAndDivisionProfile(dividedPartMaker, _sheathingLayout);
            }
        }

        /// <summary>
        /// True when the layout has a division symbol with a valid id for the given orientation;
        /// Invalid and PrioritizeHorizontal both check the horizontal symbol.
        /// </summary>
        public bool HasProfile(SplitPartPriorityMode appliedPriorityMode)
        {
            if (appliedPriorityMode == SplitPartPriorityMode.PrioritizeVertical)
            {
                var vd = _sheathingLayout.GetVerticalDivisionSymbol();
                return !(vd == null || vd.Id == ElementId.InvalidElementId);
            }
            var hd = _sheathingLayout.GetHorizontalDivisionSymbol();
            return !(hd == null || hd.Id == ElementId.InvalidElementId);
        }
    }
}
