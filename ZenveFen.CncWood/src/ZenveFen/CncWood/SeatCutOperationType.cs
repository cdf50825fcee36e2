/*
 * Seat cut operation kinds FRx, PAF and FRY_FRZ; only the first two carry localized captions.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum SeatCutOperationType
    {
        [Localized("globalCaptionBOx", "FRx")]
        FRx,

        [Localized("globalCaptionPAFPP", "PAF/PP")]
        PAF,

        FRY_FRZ,
    }
}
