/*
 * Replaces a frame's stud spacing with a value derived from a maximum the user enters. The
 * instance keeps the document, frame and host passed to its constructor. CalulateMaxSpacing
 * prompts for the maximum, adjusts it with the frame width, writes the same value into the common
 * and default stud settings, and regenerates the frame through FramingUpdater.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.ProgressBar;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices {

    public class MultiHostMaxSpacingService {
        private Document _doc;
        private TotalFrame _frame;
        private FramingHost _frameHost;

        public MultiHostMaxSpacingService(Document doc, TotalFrame frame, FramingHost frameHost) {
            _frameHost = frameHost;
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Returns Cancelled when the user stops the progress bar, and Failed when any step throws.
        /// </summary>
        public Result CalulateMaxSpacing() {
            // Starts as Cancelled so that a dismissed dialog or a user-stopped progress bar
            // returns it unchanged.
            Result result = Result.Cancelled;
            try {
                double frameWidth = TotalFrameUtils.GetFrameWidth(_frame, _doc);
                // If the dialog is dismissed NaN comes back and the frame is left untouched.
                double neededMaxSpacing = PrompToEnterMaxSpacing(_frame.CommonWallFrameInfo.SPLM, _doc);
                if (double.IsNaN(neededMaxSpacing)) {
                    return result;
                }
                // The entered maximum and the frame width go to RecalculateStudSpacing, and its
                // result replaces the entered value.
                double maxNewSpacing = CalculateSpacing(frameWidth, neededMaxSpacing);
                // SPLM, DGL1, DGR1 and Spacing all receive the same value in both the common and
                // the default info, so the two stay in agreement.
                _frame.CommonWallFrameInfo.SPLM = maxNewSpacing;
                _frame.DefaultFrameInfo.DefaultVerticalStudsInfo.SPLM = maxNewSpacing;
                _frame.CommonWallFrameInfo.DGL1 = _frame.CommonWallFrameInfo.DGR1 = maxNewSpacing;
                _frame.DefaultFrameInfo.DefaultVerticalStudsInfo.DGL1 = _frame.DefaultFrameInfo.DefaultVerticalStudsInfo.DGR1 = maxNewSpacing;
                _frame.CommonWallFrameInfo.Spacing = maxNewSpacing;
                _frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Spacing = maxNewSpacing;
                FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(_frameHost, _frame);
                updater.UpdateFrame(_frame);
                // UpdateFrame's return value is ignored; cancellation is detected only through the
                // progress bar.
                if (Progress.IsShown && Progress.WasTerminatedByUser) {
                    return result;
                }
                result = Result.Succeeded;
            } catch {
                result = Result.Failed;
            }
            return result;
        }

        private double CalculateSpacing(double frameWidth, double neededMaxSpacing) {
            return SplitExtentions.Utilities.LayoutSplitUtils.RecalculateStudSpacing(frameWidth, neededMaxSpacing);
        }

        /// <summary>
        /// The dialog opens prefilled with the current spacing; OK returns the edited length, and
        /// any other outcome returns NaN.
        /// </summary>
        private double PrompToEnterMaxSpacing(double existingSpacing, Document doc) {
            Forms.GetValueLength pws = new Forms.GetValueLength();
            pws.ApiLengthValue = existingSpacing;
            pws.Doc = doc;
            pws.labelValue.Content = Localization.GetString("globalCaptionMaximalSpacing");
            pws.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            bool? dialogResult = pws.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value) {
                return pws.ApiLengthValue;
            }
            return double.NaN;
        }
    }
}//ns
