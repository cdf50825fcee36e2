/*
 * Drilling operation kinds, each tagged with a Localized key and a default caption for display.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum DrillingOperationType
    {
        [Localized("globalCaptionBOx", "BOx")]
        BOx,

        [Localized("globalCaptionPAFMP", "PAF/MP")]
        PAF
    }
}
