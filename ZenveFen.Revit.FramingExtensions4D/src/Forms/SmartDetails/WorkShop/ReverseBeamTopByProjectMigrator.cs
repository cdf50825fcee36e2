/*
 * Clears the ReverseBeam flag on rules where it cannot apply. In a configuration whose element
 * category is not structural framing, it clears the flag on every rule; in a structural framing
 * configuration, it clears it only on rules whose connection type is an LT join. Rules without the
 * flag are never touched, and the catch leaves any exception unreported.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public class ReverseBeamTopByProjectMigrator
    {
        public void Migrate(SmartDetailsConfiguration config)
        {
            try
            {
                if (config == null)
                    return;
                var rules = config.GetAllConfigRules()
                    .Where(rule => rule.DetailSettings.ReverseBeam).ToList();
                if (rules.Any() == false)
                    return;
                var reverseBeamEnabled = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(config.ElementCategory) == BuiltInCategory.OST_StructuralFraming;
                if (reverseBeamEnabled == false)
                {
                    rules.ForEach(rule =>
                    {
                        rule.DetailSettings.ReverseBeam = false;
                    });
                    return;
                }

                // In a framing configuration a rule keeps the flag unless its type is an LT join
                // such as StrFramingJoins.
                rules.Where(rule => rule.ConnTypeSettings.ConnectionType.IsLtJoins())
                    .ForEachExt(rule =>
                    {
                        rule.DetailSettings.ReverseBeam = false;
                    });
            }
            catch
            {
                // ignored
            }
        }
    }
}
