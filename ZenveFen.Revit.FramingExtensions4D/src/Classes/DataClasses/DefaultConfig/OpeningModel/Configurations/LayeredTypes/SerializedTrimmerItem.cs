using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// The trimmers of one side of an opening as a configuration stores them: the beam type, how
    /// many studs in a row, how many rows, and where the first and the inner second row run.
    /// </summary>
    public class SerializedTrimmerItem : SerializedTypeByDepthAndCount
    {
        /// <summary>
        /// The rows of the row count and of where the first and the inner rows run: group name +
        /// this + index.
        /// </summary>
        public const string RowCountRuleName = "ruleTrimmerRowCount";
        public const string PositionRuleName = "TrimmerType";
        public const string SecondRowPositionRuleName = "SecondRowTrimmerType";

        public SerializedTrimmerItem()
        {
        }

        public SerializedTrimmerItem(string typeFamilyName, string typeName, string typeUid, double width, double depth, bool rotate180,
            TrimmerType trimmerPosition, int studCount, int rowCount, bool isDepthDefinedByExternalSources)
            : base(typeFamilyName, typeName, typeUid, width, depth, rotate180, isDepthDefinedByExternalSources, studCount)
        {
            TrimmerPosition = trimmerPosition;
            InternalSecondRowTrimmerPossition = trimmerPosition;
            RowCount = rowCount;
        }

        public TrimmerType TrimmerPosition { get; set; } = TrimmerType.BottomFrameToHeader;

        /// <summary>
        /// Where the inner rows run when they differ from the first row.
        /// </summary>
        public TrimmerType InternalSecondRowTrimmerPossition { get; set; } = TrimmerType.BottomFrameToHeader;

        public int RowCount { get; set; } = 1;

        public bool Rotate90 { get; set; }

        /// <summary>
        /// Whether this item places any stud: at least one row with studs on either side.
        /// </summary>
        public bool HasTrimmers()
        {
            return RowCount > 0 && (StudCount > 0 || StudCountRight > 0);
        }

        public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
        {
            base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
            string nr = index.ToString();
            Rotate90 = ruleParameters.UpdateBoolean("ruleRotate90" + nr, Rotate90);
            RowCount = ruleParameters.UpdateInt(groupName + RowCountRuleName + nr, RowCount);
            TrimmerPosition = ruleParameters.UpdateEnum(groupName + PositionRuleName + nr, TrimmerPosition);
            InternalSecondRowTrimmerPossition = ruleParameters.UpdateEnum(groupName + SecondRowPositionRuleName + nr, InternalSecondRowTrimmerPossition);
        }
    }
}
