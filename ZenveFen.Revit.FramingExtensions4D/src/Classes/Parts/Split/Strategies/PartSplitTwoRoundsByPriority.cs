/*
 * Divides a sheathing part in ordered rounds keyed by each division curve's Tag. Tag "0" curves
 * split the original part directly; the "1", "2" and "3" curves then split every part whose
 * most-parent part is the original, after each curve is trimmed to the profile of the part it
 * cuts. The "2" and "3" rounds also set gap and division profile on their PartMaker, picking
 * horizontal or vertical settings from the curve directions. If the smart-walls settings defer
 * their logic until framing splits are done, each descendant is split once more through
 * NRoundsPartSpliter. Exceptions in trimming, in Split and in that deferred step are swallowed
 * rather than raised.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.WorkshopDrawings.Model;
using Document = Autodesk.Revit.DB.Document;
using ElementId = Autodesk.Revit.DB.ElementId;
using XYZ = Autodesk.Revit.DB.XYZ;
using Part = Autodesk.Revit.DB.Part;
using PartMaker = Autodesk.Revit.DB.PartMaker;
using PartUtils = Autodesk.Revit.DB.PartUtils;
using SketchPlane = Autodesk.Revit.DB.SketchPlane;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Keeps only the framing host and its document; everything else comes from the arguments of
    /// each call.
    /// </summary>
    public class PartSplitTwoRoundsByPriority
    {
        private readonly Document Doc;
        private readonly FramingHost FrameHost;

        public PartSplitTwoRoundsByPriority(FramingHost frameHost)
        {
            FrameHost = frameHost;
            Doc = FrameHost.Document;
        }

        /// <summary>
        /// Order matters because later rounds find their targets by querying host parts whose
        /// most-parent part is sheetingPart. Curves whose Tag is not "0", "1", "2" or "3" are not
        /// used by this method.
        /// </summary>
        public void TwoRoundsByPriority(Part sheetingPart, PartJoinInfo partJoinInfo, XYZ starToEndDirection,
            SheathingLayout sheathingLayout, PartConnectionSettings startConnectionSettings,
PartConnectionSettings endConnectionSettings, List<SplittingCurve> divisionCurves, PartOrSheathingConfiguration sheathingConfig)
        {
            // Duplicates, as judged by SplittingCurveComparer, are removed so the same line is not
            // handed to DivideParts twice.
            divisionCurves = divisionCurves.Distinct(new SplittingCurveComparer()).ToList();

            var horizontalPrioritySplitCurves = divisionCurves.Where(x => x.Tag == "0").ToList();
            var isHorizontalPrioritySplitNeeded = horizontalPrioritySplitCurves.Any();

            var verticalPrioritySplitCurves = divisionCurves.Where(x => x.Tag == "1").ToList();
            var isVerticalPrioritySplitNeeded = verticalPrioritySplitCurves.Any();

            var profileHorizontalSplitPriorityLines = divisionCurves.Where(x => x.Tag == "2").ToList();
            var isProfileHorizontalSplitNeeded = profileHorizontalSplitPriorityLines.Any();


            var profileVerticalSplitPriorityLines = divisionCurves.Where(x => x.Tag == "3").ToList();
            var isProfileVerticalSplitNeeded = profileVerticalSplitPriorityLines.Any();


            if (isHorizontalPrioritySplitNeeded)
            {
                Part parentPart = sheetingPart;

                // Round "0" divides the original part with every horizontal priority curve,
                // without trimming them to its profile.
                var partMaker = Split(sheetingPart, horizontalPrioritySplitCurves);
                // When the layout asks for it, division profiles taken from the split studs are
                // applied per side along these same curves, with the host origin as reference.
                if (sheathingLayout.ApplyDivisionProfileFromSplitStud)
                {
                    var divisionProfileManager =
                        new PartDivisionProfilesOnSides(sheetingPart, FrameHost.Fv,
                            HostObjectUtilities.GetHostObjectOrigin(FrameHost.ParentHost));
                    divisionProfileManager.ApplyDifferentDivisionProfilesOnSides(horizontalPrioritySplitCurves);
                }
                // Build-in-place is set on the original part, the one this round divided.
                PartSplitter.SetBuildInPlaceForSplitterPart(parentPart, starToEndDirection, startConnectionSettings,
                    endConnectionSettings, partJoinInfo);
            }

            if (isVerticalPrioritySplitNeeded)
            {
                // Every host part whose most-parent part has the original part's id.
                var childrentSheathingParts = PartUtilities.GetAllParts(FrameHost.ParentHost)
                    .Where(x => PartUtilities.GetPartsMostParentPart(x).Id == sheetingPart.Id);

                foreach (var childrentSheathingPart in childrentSheathingParts)
                {
                    // Each curve is trimmed to this part's profile and curves that miss it are
                    // dropped, so every part receives only lines that cross it.
                    var curvers = GetValidCurvers(childrentSheathingPart, verticalPrioritySplitCurves);

                    var partMaker = Split(childrentSheathingPart, curvers);
                    PartSplitter.SetBuildInPlaceForSplitterPart(childrentSheathingPart, starToEndDirection,
                        startConnectionSettings,
                        endConnectionSettings, partJoinInfo);
                }
            }

            if (isProfileHorizontalSplitNeeded)
            {
                var childrentSheathingParts = PartUtilities.GetAllParts(FrameHost.ParentHost)
                    .Where(x => PartUtilities.GetPartsMostParentPart(x).Id == sheetingPart.Id);

                foreach (var childrentSheathingPart in childrentSheathingParts)
                {
                    var curvers = GetValidCurvers(childrentSheathingPart, profileHorizontalSplitPriorityLines);

                    var partMaker = Split(childrentSheathingPart, curvers);
                    PartSplitter.SetBuildInPlaceForSplitterPart(childrentSheathingPart, starToEndDirection,
                        startConnectionSettings,
                        endConnectionSettings, partJoinInfo);
                    // If every trimmed curve is parallel to LeftToRight in either sense,
                    // horizontal gap settings apply; otherwise vertical ones. With no curves left,
                    // All is true and the horizontal branch runs with the null maker that Split
                    // returns for an empty list.
                    if (curvers.All(splitCurve => VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(splitCurve.SplitCurve), FrameHost.Fv.LeftToRight)))
                    {
                        PartSplittingUtils.SetHorizontalGapAndDivisionProfile(partMaker, sheathingLayout);
                    }
                    else
                    {
                        PartSplittingUtils.SetVerticalGapAndDivisionProfile(partMaker, sheathingLayout);
                    }
                }
            }

            if (isProfileVerticalSplitNeeded)
            {
                var childrentSheathingParts = PartUtilities.GetAllParts(FrameHost.ParentHost)
                    .Where(x => PartUtilities.GetPartsMostParentPart(x).Id == sheetingPart.Id);

                foreach (var childrentSheathingPart in childrentSheathingParts)
                {
                    var curvers = GetValidCurvers(childrentSheathingPart, profileVerticalSplitPriorityLines);

                    var partMaker = Split(childrentSheathingPart, curvers);
                    PartSplitter.SetBuildInPlaceForSplitterPart(childrentSheathingPart, starToEndDirection,
                        startConnectionSettings,
                        endConnectionSettings, partJoinInfo);
                    // Same direction rule as the Tag "2" round.
                    if (curvers.All(splitCurve => VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(splitCurve.SplitCurve), FrameHost.Fv.LeftToRight)))
                    {
                        PartSplittingUtils.SetHorizontalGapAndDivisionProfile(partMaker, sheathingLayout);
                    }
                    else
                    {
                        PartSplittingUtils.SetVerticalGapAndDivisionProfile(partMaker, sheathingLayout);
                    }
                }
            }

            // Built from the configuration's split settings, with null as its last two arguments;
            // null settings count as disabled below.
            var smartWallsIntegration = new SmartWallsIntegration(sheathingConfig.GetSplitSettings(), Doc, null, null);
            // Counterpart of PartSplitByBeamsOneGo.SplitVertically, which adds smart-walls curves
            // up front only when this flag is false.
            if (smartWallsIntegration.Settings?.SplitBySmartWallsLogicAfterFrameFinishedSplitting ?? false)
            {
                if (smartWallsIntegration.Settings?.IsSplitTabEnabled ?? false)
                {
                    // Any exception in the deferred smart-walls split is swallowed and the method
                    // returns normally.
                    try
                    {
                        GlobalTransaction.CommitTransactionWallPlus();

                        var childrentSheathingParts = PartUtilities.GetAllParts(FrameHost.ParentHost)
                            .Where(x => PartUtilities.GetPartsMostParentPart(x).Id == sheetingPart.Id);

                        foreach (var childrentSheathingPart in childrentSheathingParts)
                        {

                            // Bounding planes of each descendant along BottomToTop; Plane1's
                            // origin is passed as the starting point for the smart-walls curves.
                            var bpStick = childrentSheathingPart.GetFromElementByDirection(FrameHost.Fv.BottomToTop);
                            var splitCurves = smartWallsIntegration.SplitBySmartWallsSettings(childrentSheathingPart, bpStick.Plane1.Origin, bpStick);

                            // Each descendant is split by NRoundsPartSpliter with vertical-first
                            // priority, using the layout from GetModifiedSheathingLayoutForMerger.
                            var nRoundMerger = new NRoundsPartSpliter(FrameHost, startConnectionSettings,
                                endConnectionSettings, partJoinInfo, starToEndDirection, sheathingLayout.GetModifiedSheathingLayoutForMerger());
                            nRoundMerger.SplitNRounds(childrentSheathingPart, splitCurves, PartSplitter.SplitPriorityMode.VerticaFirst);
                        }

                    }
                    catch
                    {
                    }
                }
            }

        }

        /// <summary>
        /// For each curve that PartPofileIntersector reports as inside the part's profile, a clone
        /// is kept, with its curve rebuilt by LenthenCurve over the returned paramMin to paramMax
        /// range. Curves reported outside are dropped. For example, if one of three curves misses
        /// the part, two are returned. If anything throws, the untouched input list is returned
        /// instead, so all three would pass through unchanged.
        /// </summary>
        private List<SplittingCurve> GetValidCurvers(Part secondRoundPart, List<SplittingCurve> secondRoundCurves)
        {
            try
            {
                var secondRoundIntersector = new PartPofileIntersector(secondRoundPart, FrameHost.Fv);

                var NewSecondRoundCurves = new List<SplittingCurve>();

                foreach (var secondRoundCurve in secondRoundCurves)
                {
                    var intersect = secondRoundIntersector.IsCurveInsideProfile(secondRoundCurve.SplitCurve,
                                out var paramMin,
                                out var paramMax);

                    if (intersect)
                    {
                        var extendedCurve = secondRoundCurve.CloneSplittingCurve();
                        extendedCurve.SplitCurve = secondRoundCurve.SplitCurve.LenthenCurve(paramMin, paramMax);
                        NewSecondRoundCurves.Add(extendedCurve);
                    }
                }
                return NewSecondRoundCurves;

            }
            catch
            {
            }

            return secondRoundCurves;
        }

        /// <summary>
        /// Divides one part with the given curves and returns the PartMaker. The result is null
        /// when the list is empty, in which case the document is not touched, or when any step
        /// throws.
        /// </summary>
        private PartMaker Split(Part sheetingPart, List<SplittingCurve> divisionCurves)
        {
            PartMaker partMaker = null;
            try
            {
                if (divisionCurves.Any())
                {
                    // No reference elements are used; the division comes only from the curves.
                    IList<ElementId> intersectingReferenceIds = new List<ElementId>();

                    var frameVVectors = FrameHost.Fv;

                    // A new sketch plane, normal to the frame normal and through the host origin,
                    // is created on every call; DivideParts takes the curves on it.
                    SketchPlane sp = SketchPlane.Create(Doc, PlaneUtils.NewPlane(frameVVectors.Normal,
                        HostObjectUtilities.GetHostObjectOrigin(FrameHost.ParentHost)));
                    var partsList = new List<ElementId>() { sheetingPart.Id };
                    partMaker =
                        PartUtils.DivideParts(Doc, partsList, intersectingReferenceIds, PartSplitter.GetDivisionCurves(divisionCurves),
                            sp.Id);
                    // The document is regenerated after dividing, before the next round queries
                    // host parts and their profiles.
                    DocumentRefreshUtils.RegenerateDocument(Doc);
                }
            }
            catch
            {
            }

            return partMaker;
        }
    }
}
