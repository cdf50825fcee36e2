/*
 * Drives the cutting and coping pass for a wall frame. CutFrame and UpdateCoping both branch on
 * the UseCopingOrCutting setting. In coping mode they cope beams between top and bottom; otherwise
 * they take a cutting path that copes bridging and nogging. Both run OpeningCutter and finish with
 * CutOtherElements, which cuts external additional elements and non-steeped ridges, and plates
 * when wood formulas are enabled. CutFrame checks for a user stop in the progress dialog between
 * steps and reports it through its return value. UpdateCoping has no such checks and swallows
 * failures in its two main stages.
 */
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class FrameCutter
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly Document _doc;

        public FrameCutter(TotalFrame frame, FramingHost frameHost)
        {
            _frame = frame;
            _frameHost = frameHost;
            _doc = frameHost.Document;
        }

        /// <summary>
        /// Returns true only when the user stopped the progress dialog at one of its checkpoints.
        /// In that case the bottom plate, external element, ridge and plate cuts are all skipped; a
        /// complete pass returns false.
        /// </summary>
        public bool CutFrame()
        {
            DocumentRefreshUtils.RegenerateDocument(_frameHost.Document);

            if (_frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // The global flag sets whether opening coping runs before or after top-to-bottom
                // coping. When openings go first, the document is regenerated in between so the
                // second step sees their result.
                if (GLOBAL_SETTINGS.CUT_OPENINGS_FIRST)
                {
                    OpeningCutter.UpdateOpeningCoping(_frame, _frameHost.Document);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    DocumentRefreshUtils.RegenerateDocument(_frameHost.Document);

                    _frame.CopeBeamsBetweenTopAndBottom(_frameHost.Document);
                }
                else
                {
                    _frame.CopeBeamsBetweenTopAndBottom(_frameHost.Document);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                    OpeningCutter.UpdateOpeningCoping(_frame, _frameHost.Document);
                }
            }
            else
            {
                var topBottomBeams = _frame.GetTopBottomPlateBeamsForCoping(_frameHost.Document);

                OpeningCutter.UpdateOpeningCoping(_frame, _frameHost.Document);

                // In cutting mode, bridging and nogging are coped only after the openings have
                // been cut.
                _frame.CopeBridgingAndNogging(_frameHost.Document, _frame.GetAllFrameBeamsParticipatingInNoggingsCut(_frameHost.Document));
            }
            // Runs in both modes, after all opening cuts and before the remaining element cuts.
            new PlateCutter(_frame, _doc).CutBottomPlatesWithOpeningAdditonalVoids();

            CutOtherElements();
            return false;
        }

        /// <summary>
        /// Shared final step of CutFrame and UpdateCoping. External elements and ridges are cut on
        /// every call, while the general plate cut runs only when wood element formulas are
        /// enabled.
        /// </summary>
        private void CutOtherElements()
        {
            new ExternalAdditionalElementsCutManager(_frame, _frameHost.Document).Cut();
            CutRidges();
            if (_frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
            {
                new PlateCutter(_frame, _doc).Cut();
            }
        }



        public void UpdateCoping()
        {
            DocumentRefreshUtils.RegenerateDocument(_doc);
            Progress.SetComment(Localization.GetString("messageUpdatingCutting"));
            // The two stages sit in separate catch-alls, so opening coping still runs when the
            // first stage throws. CutOtherElements is outside both, so its exceptions reach the
            // caller.
            try
            {
                if (_frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    _frame.CopeBeamsBetweenTopAndBottom(_doc);
                }
                else
                {
                    // Existing copes are removed first; then custom end and T-joint connections
                    // are cut; then bridging and nogging are coped.
                    _frame.UnCopeBeams(_doc);
                    CutCustomEnds(_frame, _doc);
                    _frame.CopeBridgingAndNogging(_doc, _frame.GetAllFrameBeamsParticipatingInNoggingsCut(_doc));
                }
            }
            catch { }

            try
            {
                OpeningCutter.UpdateOpeningCoping(_frame, _doc);
                if (!_frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    // In cutting mode, bridging and nogging are coped a second time, after the
                    // opening cut.
                    _frame.CopeBridgingAndNogging(_doc, _frame.GetAllFrameBeamsParticipatingInNoggingsCut(_doc));
                }
               
            }
            catch { }
            CutOtherElements();
        }

        /// <summary>
        /// Does nothing unless wood element formulas are enabled. Both end cutters are built before
        /// either cut runs and share one catch-all, so a failure on the left end also skips the
        /// right end. T-joins have their own catch-all, so end failures do not stop them, but a
        /// failure on one T-join stops those after it.
        /// </summary>
        private void CutCustomEnds(TotalFrame frame, Document doc)
        {
            var allBeamsExceptOpening = frame.GetAllFrameBeams(doc);
            //cut left custom ends
            try
            {
                if (frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                {
                    var leftEndCutter = new CustomConnectionCutWithEndsCutter(
                        frame.GetLeftEndFrameSegment().ConnectionConfig.CustomConnection,
                        frame.GetLeftEndFrameSegment().GetAllBeams(doc),
                        allBeamsExceptOpening,
                        true);
                    var rightEndCutter = new CustomConnectionCutWithEndsCutter(
                        frame.GetRightEndFrameSegment().ConnectionConfig.CustomConnection,
                        frame.GetRightEndFrameSegment().GetAllBeams(doc),
                        allBeamsExceptOpening,
                        true);
                    leftEndCutter.Cut();
                    rightEndCutter.Cut();
                }
            }
            catch
            {
            }

            try
            {
                if (frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                {
                    // Each T-join's center segment is cut with that join's own connection config
                    // against the same frame beam list used for the ends.
                    foreach (var tInfo in frame.TJoinsManger.TJoins)
                    {
                        var centerCutter = new CustomConnectionCutWithEndsCutter(
                        tInfo.ConnectionConfig.CustomConnection,
                        tInfo.CenterSegment.GetAllBeams(doc),
                        allBeamsExceptOpening,
                        true);

                        centerCutter.Cut();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only for the wood tool with non-steeped ridge cutting enabled, and returns early
        /// when the frame has no non-steeped ridge beams.
        /// </summary>
        private void CutRidges()
        {
            if (!_frame.CommonWallFrameInfo.ToolsSettings.CutNonSteepedRidges || !GLOBAL_STATE.IsWoodTool())
            {
                return;
            }

            var nonSteepRidgeBeams = _frame.GetAllRidgeBeams(_frameHost.Document, _frame, RidgeType.NonSteeped);

            if (!nonSteepRidgeBeams.Any())
            {
                return;
            }

            var frameBeams = _frame.GetAllFrameBeams(_frameHost.Document);

            // A single cutter instance is reused for every ridge beam, and each beam is cut
            // against the full frame beam list fetched once above.
            var cutter = new CutBeamsWithBeamEndsCutter();

            foreach (var nonSteepRidgeBeam in nonSteepRidgeBeams)
            {
                cutter.Cut(nonSteepRidgeBeam, frameBeams);
            }
        }
    }
}
