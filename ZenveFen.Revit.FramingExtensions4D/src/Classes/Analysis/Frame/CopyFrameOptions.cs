/*
 * Holds the switches for one frame copy and the controller whose hooks run before, during and
 * after it. The defaults replace existing frames, skip hosts found to be unique, and create a new
 * CopyFrameController.
 */
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame {
    public class CopyFrameOptions {
        public bool ReplaceExistingFrames { get; set; }
        public bool DontCopyIfIsUniqueFrame { get; set; }
        public CopyFrameController CopyController { get; set; }

        public static CopyFrameOptions GetDefaultOptions(UIDocument uiDoc) {
            CopyFrameOptions copyFrameOptions = new CopyFrameOptions() {
                ReplaceExistingFrames = true,
                DontCopyIfIsUniqueFrame = true
            };

            copyFrameOptions.CopyController = new CopyFrameController(uiDoc);


            return copyFrameOptions;
        }
    }
}
