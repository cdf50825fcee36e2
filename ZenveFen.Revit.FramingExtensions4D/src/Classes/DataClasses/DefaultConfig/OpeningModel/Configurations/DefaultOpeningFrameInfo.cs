/*
 * Builds and edits the default opening frame settings. GetConfig returns a new instance marked as
 * empty and default-constructed, after the no-frame cripple migration has run on it.
 * CreateRuleParameters and UpdateFromRuleParameters both go through the RuleParametersB collection
 * and the base class. An update reads whatever parameters the last CreateRuleParameters call
 * placed there.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations

{
    public class DefaultOpeningFrameInfo : DefaultOpeningFrameInfoBase
    {
        public DefaultOpeningFrameInfo()
        {

        }

        public static DefaultOpeningFrameInfo GetConfig()
        {
            // The flag is set in the initializer, so it is already true when the migration
            // receives the object.
            DefaultOpeningFrameInfo defaultOpeningFrameInfo = new DefaultOpeningFrameInfo() { IsEmptyAndInitalizedFromDefaultConstructor = true };
            // info and defaultOpeningFrameInfo refer to one object, so the migration's changes
            // appear on the returned instance.
            DefaultOpeningFrameInfo info = defaultOpeningFrameInfo;
            MigrateTopBottomCripplesToCustomJoins.MigrateNoFrame(info);


            return defaultOpeningFrameInfo;
        }




        public void CreateRuleParameters(FrameOpening fOpening, Document doc, string lengthFormat, string groupIdent, Config.ConfigurationType ct, StructuralMaterialType mt)
        {
            // A fresh collection is made on each call, which discards parameters from any earlier
            // call before the base class fills it.
            RuleParametersB = new ObservableCollectionEx<Forms.RP.RuleParameterExtended>();
            base.CreateRuleParametersBASE(fOpening, RuleParametersB, doc, lengthFormat, groupIdent, ct, mt);
        }

        public void UpdateFromRuleParameters(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            base.UpdateFromRuleParametersBASE(fOpening, RuleParametersB, doc, frame);

        }

    }
}
