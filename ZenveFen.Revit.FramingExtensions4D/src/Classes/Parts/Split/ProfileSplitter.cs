/*
 * Recomputes a sheeting part's division curves after merging, with the split step bound to
 * NRoundsPartSpliter. UpdateDivisionCurves returns the stored curves when merging is disabled.
 * Otherwise it builds profile models through ProfileCurveModelsProvider, whose split action splits
 * the part in N rounds using the stored curves and priority, and it passes those profiles to
 * SplitCurvesAfterMergerProvider. Nothing here catches exceptions, so failures reach the caller.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class ProfileSplitter : PartSplitter
    {
        readonly FramingHost _frameHost;
        readonly Document _doc;
        readonly Part _sheetingPart;
        readonly PartOrSheathingConfiguration _sheathingConfig;
        readonly SheathingLayout _sheathingLayout;
        readonly List<SplittingCurve> _divisionCurves;
        readonly SplitPriorityMode _splitPriority;
        readonly NRoundsPartSpliter _splitter;

        public ProfileSplitter(FramingHost frameHost, Document doc, Part sheetingPart, PartOrSheathingConfiguration sheathingConfig, SheathingLayout sheathingLayout, List<SplittingCurve> divisionCurves, SplitPriorityMode splitPriority, NRoundsPartSpliter splitter) : base(doc)
        {
            _frameHost = frameHost;
            _doc = doc;
            _sheetingPart = sheetingPart;
            _sheathingConfig = sheathingConfig;
            _sheathingLayout = sheathingLayout;
            _divisionCurves = divisionCurves;
            _splitPriority = splitPriority;
            _splitter = splitter;
        }

        /// <summary>
        /// When merging is disabled, this returns the same list instance given to the constructor,
        /// not a copy.
        /// </summary>
        public List<SplittingCurve> UpdateDivisionCurves()
        {
            if (!_sheathingLayout.PartMergeType.IsMergeEnabled())
                return _divisionCurves;

            var profileCurvesProvider =
                new ProfileCurveModelsProvider(_sheetingPart, _doc, _frameHost, () => _splitter.SplitNRounds(_sheetingPart, _divisionCurves, _splitPriority));

            var wallProfiles = profileCurvesProvider.Provide();

            var pCurvesAfterMergerProvider =
                new SplitCurvesAfterMergerProvider(_sheetingPart, _doc, _frameHost, _sheathingConfig, _sheathingLayout);

            var divisionCurvesAfterMerger =
                pCurvesAfterMergerProvider.DrawSplitCurves(_divisionCurves, wallProfiles);

            return divisionCurvesAfterMerger;
        }
    }
}
