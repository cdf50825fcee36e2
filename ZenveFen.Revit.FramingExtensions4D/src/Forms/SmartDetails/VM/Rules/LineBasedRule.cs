/*
 * Empty SDRule subtype that groups the line-based rules, such as LineTopBottomBasedCopy.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineBasedRule : SDRule
    {
    }
}
