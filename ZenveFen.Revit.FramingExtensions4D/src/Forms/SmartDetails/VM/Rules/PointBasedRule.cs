/*
 * SDRule subtype for point-based rules that enables the connection-type settings group box.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class PointBasedRule : SDRule
    {
        public PointBasedRule()
        {
            ConnTypeSettings.EnabledGroupBox = true;
        }
    }
}
