/*
 * Splits wall-frame studs, or removes their splits, by asking the user to pick studs and
 * rebuilding the frame afterwards. PromptToSplitStud shows the settings dialog through
 * LetUserModifySplitSettings and InitForm. If the user confirms, it adds one split instance per
 * picked stud through StudSplitter. While the dialog is open, the "pick element" command hides the
 * window and lets the user pick a line-based element. RecalculateOffset turns that pick into the
 * split Offset, and the form is rebuilt and shown again. The fields carry the frame, the stud, the
 * settings, the window and its view model between these calls.
 */
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplitUiService
    {

        #region Fields

        private readonly UIDocument _uiDoc;
        private readonly string _formCaption;
        /// <summary>
        /// Created by LetUserModifySplitSettings and reused by the pick command, which hides this
        /// same window and shows it again.
        /// </summary>
        private MainWindow _form;
        private SplitStudSettingsVm _splitStudSettingsVm;
        /// <summary>
        /// PromptToSplitStud replaces this with the frame's DefaultSplitSettings before the dialog
        /// opens, and RecalculateOffset writes its Offset.
        /// </summary>
        private StudSplitSettings _splitSettings = new StudSplitSettings();
        private TotalFrame _frame;
        /// <summary>
        /// Set to the first picked stud before the dialog opens, so offsets from a picked element
        /// are measured from that stud; the split loop later moves it through every picked stud.
        /// </summary>
        private FamilyInstance _selectedStud;
        #endregion

        #region Methods

        public StudSplitUiService(UIDocument uiDoc, string formCaption)
        {
            _uiDoc = uiDoc;
            _formCaption = formCaption;
        }

        /// <summary>
        /// Returns Succeeded only when the user confirms the dialog and UpdateFrame returns false;
        /// every other path returns Cancelled.
        /// </summary>
        public Result PromptToSplitStud()
        {
            var studsInFrames = WallStudSelectionManager.GetSelectedStudsWithFramePairs(_uiDoc,
                new StudSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectStud"));

            // All picked studs must come from one frame host and one frame; otherwise a warning is
            // shown and nothing changes.
            if (studsInFrames.Count > 1 || studsInFrames.Any(x => x.StudsInFrames.Count > 1))
            {
                MessageBoxUtilities.ShowMessage(Localization.GetString("globalMessageElementsFromDifferentFramesSelected"), MessageBoxIcon.Warning);
                return Result.Cancelled;
            }

            _frame = studsInFrames?.FirstOrDefault()?.StudsInFrames?.FirstOrDefault()?.Item2;

            // A missing frame or an arc-shaped frame host skips the dialog and falls through to
            // Cancelled.
            if (_frame != null && studsInFrames.FirstOrDefault().FrameHost.IsArc() == false)
            {
                var selectedStud = studsInFrames.FirstOrDefault().StudsInFrames.FirstOrDefault().Item1;
                _selectedStud = selectedStud.FirstOrDefault();
                
                _splitSettings = _frame.SplitsOfFrame.StudSplits.DefaultSplitSettings;

                if (LetUserModifySplitSettings(_splitSettings))
                {

                    // Each stud gets its own StudSplitInstance carrying the same settings; a stud
                    // whose vertical segment cannot be found is skipped silently.
                    foreach (var stud in selectedStud)
                    {

                        _selectedStud = stud;
                        var selectedStudSegment = _frame?.FindVerticalSegmentByBeamUid(_selectedStud.UniqueId);
                        
                        if (selectedStudSegment != null)
                        {
                            // AddStudToSplitedStuds copies TMP_TAG2 into the split instance as the
                            // stud's beam number within its segment.
                            selectedStudSegment.TMP_TAG2 = SearchInFrameUtils.GetBeamNumberInSegment(_frame, _selectedStud.UniqueId,
                                _uiDoc.Document);
                            var ss = new StudSplitter(_frame, _uiDoc.Document);
                            ss.AddStudToSplitedStuds(selectedStudSegment, _splitSettings);
                        }
                    }
                    var frameUpdater = FramingUpdater.GetUpdaterForFrame(studsInFrames.FirstOrDefault().FrameHost, _frame);

                    // A true result from UpdateFrame maps to Cancelled, and false maps to
                    // Succeeded.
                    if (frameUpdater.UpdateFrame(_frame))
                    {
                        return Result.Cancelled;
                    }
                    else
                    {
                        return Result.Succeeded;
                    }
                }
             }

            return Result.Cancelled;
        }

        /// <summary>
        /// The selection filter only admits studs that already carry a split; each stud is traced
        /// back to its original segment and beam number, whose splits are then removed.
        /// </summary>
        public Result PromptToDeleteStudSplit()
        {
            var selectedStud = WallStudSelectionManager.GetSelectedStudsWithFramePairs(_uiDoc,
                new SplitedStudSelectionFilter(new StudSelectionFilter()), FramingLocalizationUtils.GetString("messageSelectStud"));
            foreach (var vtaf in selectedStud)
            {
                // Only the first frame of each selection group is processed.
                _frame = vtaf?.StudsInFrames?.FirstOrDefault()?.Item2;
                if (_frame != null)
                {
                    var studInstances = vtaf.StudsInFrames?.FirstOrDefault()?.Item1;
                    var changed = false;
                    foreach (var studInstance in studInstances)
                    {
                        var originalingSegment = Framing.Nogging.VerticalFreeNoggingsFromHorSplitter
                            .GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_frame, _uiDoc.Document, studInstance.UniqueId, out var tmpTag2);

                        if (originalingSegment != null)
                        {
                            changed = true;
                            // Removes every split keyed by the original segment uid and beam
                            // number, not just the split on the picked piece.
                            _frame.SplitsOfFrame.StudSplits.RevoveAllSplitsForOriginalStud(
                                StudSplitter.GetStudSegmentUid(originalingSegment),
                                tmpTag2);
                        }
                    }

                    // The frame is rebuilt only when something was removed; a true result returns
                    // Cancelled at once, leaving later groups unprocessed.
                    if (
                        changed
                        &&
                        FramingUpdater.GetUpdaterForFrame(vtaf.FrameHost, _frame).UpdateFrame(_frame)
                        )
                    {
                        return Result.Cancelled;
                    }

                }
            }
            // Also reached when nothing was picked or nothing was removed.
            return Result.Succeeded;
        }

        

        /// <summary>
        /// Returns true only when the dialog closes with OK; cancelling, closing or any exception
        /// gives false.
        /// </summary>
        private bool LetUserModifySplitSettings(StudSplitSettings splitSettings)
        {
            try
            {
                _form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                InitForm(splitSettings);

                // NOTE special
                _form.buttonCancel.Content = Localization.GetString("globalCaptionClose");
                // The dialog is trimmed to the split settings alone: the config grid and border
                // are hidden and the size is fixed.
                _form.SetTitle(_formCaption);
                _form.configGrid.Visibility = Visibility.Collapsed;
                _form.configBorder.Visibility = Visibility.Collapsed;
                _form.Width = 770;
                _form.Height = 370;

                _form.ShowDialog();

                if (_form.DialogResult.HasValue)
                {
                    if (_form.DialogResult.Value)
                    {
                        // Writes the values edited in the rule parameters back into the settings
                        // before the caller uses them.
                        _splitStudSettingsVm.UpdateFromRuleParameters(_uiDoc.Document);

                        return _form.DialogResult.Value;
                    }
                }
            }
            catch  
            {
            }

            return false;
        }

        /// <summary>
        /// Runs on the first show and again after each element pick, so it replaces
        /// _splitStudSettingsVm and rewires the pick command every time.
        /// </summary>
        private void InitForm(StudSplitSettings splitSettings)
        {
            _form.Init(splitSettings, _frame, _uiDoc.Document, 99,
                FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration, _formCaption, out _splitStudSettingsVm);

            // NOTE new button "Select element..."
            try
            {
                // Wires the "pickElementToOffsetFrom" parameter's button to picking an
                // element, on each build of the form's rules; failure leaves the dialog without
                // that action.
                var rulePmrWithExtendedProperties = _splitStudSettingsVm.RuleParameters.FindParameter("pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                if (rulePmrWithExtendedProperties != null)
                    rulePmrWithExtendedProperties.Command = new RelayCommandWithRS(_ => CommandClickedPickElementAdditionalHorizontal(),
                        _ => true);
            }
            catch
            {
            }
            // NOTE new button "Select element..." ... end
        }

        /// <summary>
        /// Hides the dialog, commits its current values, lets the user pick an element, rebuilds
        /// the form from _splitSettings with the new Offset and shows it again; any failure is
        /// swallowed.
        /// </summary>
        private void CommandClickedPickElementAdditionalHorizontal()
        {
            try
            {
                _form.Visibility = Visibility.Hidden;

                // Must run before InitForm, which rebuilds the form from _splitSettings, so values
                // typed before the click are kept.
                _splitStudSettingsVm.UpdateFromRuleParameters(_uiDoc.Document);
                
                SelectElementRecalculateOffset();
                InitForm(_splitSettings);
                _form.ShowDialog();
            }
            catch  
            {
            }
        }

        /// <summary>
        /// The filter admits only elements whose location line follows the frame's LeftToRight
        /// vector; any exception leaves the offset unchanged.
        /// </summary>
        public void SelectElementRecalculateOffset()
        {
            try
            {
                var locationLine = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element,
                    new LocationLineByVectorSelectionFilter(_frame.CommonWallFrameInfo.FrameV.LeftToRight),
                    FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"));

                if (locationLine != null)
                {
                    RecalculateOffset(LocationUtils.GetLocationCurveLineAsCopy(locationLine));
                }
            }
            catch  
            {
            }
        }

        /// <summary>
        /// Converts a picked line into an Offset measured from _selectedStud's base point, the same
        /// way StudSplitter later applies it.
        /// </summary>
        private void RecalculateOffset(Line selectedLineToRecalculateFrom)
        {
            try
            {
                XYZ measureDirection;

                var measureBasePoint = StudSplitter.GetMeasureBasePoint(_selectedStud, _frame, out measureDirection,
                    _splitSettings.ArrayDirection);

                if (measureBasePoint != null)
                {
                    // Projecting onto the unbounded line lets the picked element lie beside the
                    // stud rather than across it.
                    var projectedPointOnLineFromSelectedElement = ProjectionUtils.GetPointProjected(
                        LineUtils.MakeLineUnbound(selectedLineToRecalculateFrom), measureBasePoint);

                    // The sign vector is BottomToTop, or its negation when measuring from the top,
                    // matching the measureDirection that GetMeasureBasePoint returns for that
                    // ArrayDirection.
                    var distance = PointUtils.GetDistanceInVerctorWithSign(measureBasePoint, 
                        projectedPointOnLineFromSelectedElement, 
                        _frame.CommonWallFrameInfo.FrameV.BottomToTop);

                    if (ArrayFromTopBottomUtils.IsFromTop(_splitSettings.ArrayDirection))
                    {
                        distance = PointUtils.GetDistanceInVerctorWithSign(measureBasePoint, 
                            projectedPointOnLineFromSelectedElement, 
                            _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate());
                    }

                    // Example: a distance of 1.2 with OffsetFromSelectedElement 0.05 gives an
                    // Offset of 1.25.
                    _splitSettings.Offset = distance + _splitSettings.OffsetFromSelectedElement;
                }
            }
            catch  
            {
            }
        }
        #endregion
    }
}
