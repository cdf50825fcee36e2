using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A stored beam type placed as a row of studs: how many on the left (and, for an
    /// unsymmetrical opening, on the right).
    /// </summary>
    public class SerializedTypeByDepthAndCount : SerializedTypeByDepth
    {
        /// <summary>
        /// The row of the stud count: group name + this + index.
        /// </summary>
        public const string StudCountRuleName = "ruleTrimmerStudCount";

        public SerializedTypeByDepthAndCount()
        {
        }

        public SerializedTypeByDepthAndCount(string typeFamilyName, string typeName, string typeUid, double width, double depth, bool rotate180, bool isDepthDefinedByExternalSources, int studCount)
            : base(typeFamilyName, typeName, typeUid, width, depth, rotate180, isDepthDefinedByExternalSources)
        {
            StudCount = studCount;
            StudCountRight = studCount;
        }

        public int StudCount { get; set; }

        public int StudCountRight { get; set; }

        /// <summary>
        /// Reads the type's rows (see the base) and its stud count.
        /// </summary>
        public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
        {
            base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
            StudCount = ruleParameters.UpdateInt(groupName + StudCountRuleName + index, StudCount);
        }
    }
}
