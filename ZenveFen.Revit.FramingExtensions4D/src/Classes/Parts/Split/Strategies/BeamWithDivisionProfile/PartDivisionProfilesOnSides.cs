/*
 * Reapplies division profiles to parts after they have been split. For each splitting curve whose
 * generating element has an active division profile, it finds every current part with a side lying
 * on that curve and resplits that part with PartSplitterToAchieveProfileOnSide. The part list is
 * fetched again from the source part after each curve's resplits, so later curves are matched
 * against parts created by earlier ones. Each stage catches all exceptions, so a failure quietly
 * ends the loop at that level.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile
{
    public class PartDivisionProfilesOnSides
    {
        private readonly IValueProvider<Element, DivisionProfileData> _divisionProfileDataProvider;
        private readonly Part _part;
        FrameVectorBase _fv;
        XYZ _origin;
        /// <summary>
        /// The provider is fixed to DivisionProfileFromElementProvider, so profile data always
        /// comes from the parameters of the curve's generating element.
        /// </summary>
        public PartDivisionProfilesOnSides(Part part, FrameVectorBase fv,XYZ origin)
        {
            _origin = origin;
            _part = part;
            _fv = fv;
            _divisionProfileDataProvider = new DivisionProfileFromElementProvider();

        }


        public void ApplyDifferentDivisionProfilesOnSides(List<SplittingCurve> splitCurvesGeneratingPartSplits)
        {
            try
            {
                // Pairs each curve with its generating element's profile data and keeps only those
                // with an active profile; through the null-conditional checks, a null result drops
                // the curve instead of throwing.
                List<SplitCurveWithDivisionProfileData> splitCurvesWithDivisionProfileData =
                    splitCurvesGeneratingPartSplits.Select(x =>
                            new SplitCurveWithDivisionProfileData(x
                                , _divisionProfileDataProvider?.Provide(x.SplitCurveGeneratingElement)))
                        .Where(x => x.DivisionProfileData?.HasActiveDivisionProfile() == true).ToList();

                if (splitCurvesWithDivisionProfileData.Any())
                {
                    // Parts are collected only when at least one curve qualifies.
                    var generatedParts = _part.GetAllParts();

                    ReSplitToApplyDivisionProfiles(generatedParts, splitCurvesWithDivisionProfileData);
                }
            }
            catch
            {
            }
        }
        private void ReSplitToApplyDivisionProfiles(
            List<Part> generatedParts,
            List<SplitCurveWithDivisionProfileData> splitCurvesGeneratingPartSplits)
        {
            try
            {
                foreach (var splitLine in splitCurvesGeneratingPartSplits)
                {
                    var partSidesCreatedBySplitLine = GetPartsWithSideGeneratedBy(generatedParts, splitLine);

                    if (partSidesCreatedBySplitLine.Any())
                    {
                        ReSplitToApplyDivisionProfile(partSidesCreatedBySplitLine);

                        // Refetch so that the next split line is tested against the parts produced
                        // by this resplit.
                        generatedParts = _part.GetAllParts();
                    }
                }
            }
            catch
            {

            }
        }
        private void ReSplitToApplyDivisionProfile(
            List<PartAndSplitCurveWithDivisionProfileData> partSidesCreatedBySplitLine)
        {
            try
            {
                foreach (var partSidesCreatedByLine in partSidesCreatedBySplitLine)
                {
                      
                    // A new splitter is built for every part side; the pair supplies both the part
                    // to cut and the curve data.
                    new PartSplitterToAchieveProfileOnSide(_part.Document, _fv,_origin, _part).Split(partSidesCreatedByLine.Part, partSidesCreatedByLine);

                }
            }
            catch
            {

            }
        }
        

        //Part Sides Intersection with line

        private List<PartAndSplitCurveWithDivisionProfileData> GetPartsWithSideGeneratedBy(List<Part> generatedParts,
            SplitCurveWithDivisionProfileData splitCurveGeneratingPart)
        {
            List<PartAndSplitCurveWithDivisionProfileData> result = new List<PartAndSplitCurveWithDivisionProfileData>();
            foreach (var partOnSide in generatedParts)
            {
                var partPofileIntersector = new PartProfileIntersectorOnlyOnSides(partOnSide, _fv);
                var partSideSplitCurve = partPofileIntersector.GetPartSideLyingOnCurve(splitCurveGeneratingPart.SplitCurve,false);
                if (partSideSplitCurve != null)
                {
                    // A new SplitCurveWithDivisionProfileData is created with SplitCurve set to
                    // the matching part side, so each part gets its own side curve and the
                    // caller's shared item is not reassigned.
                    result.Add(new PartAndSplitCurveWithDivisionProfileData(partOnSide, new SplitCurveWithDivisionProfileData(splitCurveGeneratingPart){SplitCurve = partSideSplitCurve}));
                }
            }

            return result;
        }
    }
}
