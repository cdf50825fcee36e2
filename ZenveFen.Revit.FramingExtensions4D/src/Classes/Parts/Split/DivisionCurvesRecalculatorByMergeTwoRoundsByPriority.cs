/*
 * Recomputes a part's division curves so they account for part merging. If the layout's merge type
 * is not enabled, the input curves come back unchanged. Otherwise, ProfileCurveModelsProvider
 * builds profile models for the part using the split-parts callback, and
 * SplitCurvesAfterMergerProvider draws new division curves from the original curves and those
 * profiles. If anything fails, the original curves are returned.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class DivisionCurvesRecalculatorByMergeTwoRoundsByPriority
    {
        readonly FramingHost _frameHost;
        readonly Document _doc;
        readonly SheathingLayout _sheathingLayout;
        readonly PartOrSheathingConfiguration _sheathingConfig;
        /// <summary>
        /// This callback is passed through to ProfileCurveModelsProvider. When it runs is up to
        /// that provider.
        /// </summary>
        readonly Action _splitParts;

        public DivisionCurvesRecalculatorByMergeTwoRoundsByPriority(
            FramingHost frameHost, SheathingLayout sheathingLayout, PartOrSheathingConfiguration sheathingConfig, 
            Action splitParts)
        {
            _frameHost = frameHost;
            _doc = frameHost.Document;
            _sheathingLayout = sheathingLayout;
            _sheathingConfig = sheathingConfig;
            _splitParts = splitParts;
        }

        /// <summary>
        /// Exceptions are swallowed, so the caller always receives a list: either the recalculated
        /// curves or the same divisionCurves instance it passed in.
        /// </summary>
        public List<SplittingCurve> GetDivisionCurveAfterMergeTwoRoundsByPriority(Part part, List<SplittingCurve> divisionCurves)
        {
            try
            {
                if (!_sheathingLayout.PartMergeType.IsMergeEnabled())
                    return divisionCurves;
                
                var wallProfiles = GetProfileModelsFromDivisionCurves(part);
            
                var pCurvesAfterMergerProvider =
                    new SplitCurvesAfterMergerProvider(part, _doc, _frameHost, _sheathingConfig, _sheathingLayout);

                var divisionCurvesAfterMerger =
                    pCurvesAfterMergerProvider.DrawSplitCurves(divisionCurves, wallProfiles);

                return divisionCurvesAfterMerger;
            }
            catch
            {
            }
            
            return divisionCurves;
        }
        
        /// <summary>
        /// On failure this returns an empty list rather than null. DrawSplitCurves then still runs,
        /// just with no profiles.
        /// </summary>
        List<ProfileCurveModel> GetProfileModelsFromDivisionCurves(Part part)
        {
            try
            {
                var profileCurvesProvider =
                    new ProfileCurveModelsProvider(part, _doc, _frameHost, _splitParts);

                var wallProfiles = profileCurvesProvider.Provide();
                
                return wallProfiles;
            }
            catch
            {
            }
            
            return new List<ProfileCurveModel>();
        }
    }
}
