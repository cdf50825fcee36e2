/*
 * The two trimming operations for CNC export, PSG at 0 and PAF at 1, each with a localized
 * caption.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TrimmingOperationType
    {
        [Localized("globalCaptionPSG", "PSG")]
        PSG = 0,
        [Localized("globalCaptionPAF", "PAF")]
        PAF = 1
    }
}
