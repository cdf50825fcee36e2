/*
 * Keeps a list of the four opening offset rule parameters, picked by name from another opening's
 * RuleParametersB. It writes their values back into that opening's OffsetInfo as length values.
 * CreateRuleParameters must run, or RuleParameters must be set, before UpdateFromRuleParameters;
 * otherwise that method reaches a null list.
 */
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class WindowOffsetsInfo: DefaultOpeningFrameInfoBase
    {
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        public WindowOffsetsInfo()
        {
            GroupName = "Offsets";
        }

        /// <summary>
        /// Excluded from XML serialization, so after loading it stays null until it is rebuilt.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set => _ruleParameters = value;
        }

        public void CreateRuleParameters(DefaultOpeningFrameInfoBase openingInfo)
        {
            // Replaces any earlier list. Entries go in top, bottom, left, right order, and a name
            // with no match adds null because List.Find returns default.
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
          
            _ruleParameters.Add(openingInfo.RuleParametersB.ToList().Find(x => x.Name == "OpeningTopOffset"));
            _ruleParameters.Add(openingInfo.RuleParametersB.ToList().Find(x => x.Name == "OpeningBottomOffset"));
            _ruleParameters.Add(openingInfo.RuleParametersB.ToList().Find(x => x.Name == "OpeningLeftOffset"));
            _ruleParameters.Add(openingInfo.RuleParametersB.ToList().Find(x => x.Name == "OpeningRightOffset"));

        }

        public void UpdateFromRuleParameters(DefaultOpeningFrameInfoBase openingInfo, Document doc)
        {

            // First throws if a name is missing. The third argument comes from this instance's own
            // OffsetInfo, while the result is stored in openingInfo's.
            openingInfo.OffsetInfo.TopOffset = _ruleParameters.First(x => x.Name == "OpeningTopOffset")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.TopOffset);

            openingInfo.OffsetInfo.BottomOffset = _ruleParameters.First(x => x.Name == "OpeningBottomOffset")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.BottomOffset);

            openingInfo.OffsetInfo.LeftOffset = _ruleParameters.First(x => x.Name == "OpeningLeftOffset")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.LeftOffset);

            openingInfo.OffsetInfo.RightOffset = _ruleParameters.First(x => x.Name == "OpeningRightOffset")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.RightOffset);
        }
    }
}
