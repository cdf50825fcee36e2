using System;
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// Adds the trimmer rows of a type to a page: how many studs, how many rows, where the first
    /// and the inner rows run. The rows of the index-th type are named by the page's group name,
    /// a fixed name and the index, as <see cref="SerializedTrimmerItem"/> reads them back.
    /// </summary>
    public class TrimmerBaseVm
    {
        private const string StudCountRuleName = SerializedTypeByDepthAndCount.StudCountRuleName;
        private const string RowCountRuleName = SerializedTrimmerItem.RowCountRuleName;
        private const string PositionRuleName = SerializedTrimmerItem.PositionRuleName;
        private const string SecondRowPositionRuleName = SerializedTrimmerItem.SecondRowPositionRuleName;

        private readonly ComponentWithTypeVM _owner;

        public TrimmerBaseVm(ComponentWithTypeVM owner)
        {
            _owner = owner;
        }

        private string GroupName => _owner.GroupName;

        public void AddTrimmerStudCountRule(SerializedTypeByDepthAndCount item, int index, string caption = null)
        {
            var rule = RuleParameterExtended.CreateIntParameter(GroupName + StudCountRuleName + index,
                ComponentWithTypeVM.GroupIdent + (caption ?? FramingLocalizationUtils.GetString("globalCaptionTrimmerStudCount")),
                item.StudCount);
            rule.Group = GroupName;
            _owner.RuleParameters.Add(rule);
        }

        public void AddTrimmerRowCountRule(SerializedTrimmerItem item, int index)
        {
            var rule = RuleParameterExtended.CreateIntParameter(GroupName + RowCountRuleName + index,
                ComponentWithTypeVM.GroupIdent + FramingLocalizationUtils.GetString("globalCaptionTrimmerRowCount"),
                item.RowCount);
            rule.Group = GroupName;
            _owner.RuleParameters.Add(rule);
        }

        /// <summary>
        /// Where the trimmer's (first) row runs: to the top frame, to the header or to the sill.
        /// </summary>
        public void AddTrimmerPositionRule(SerializedTrimmerItem item, int index, bool isFirstRow)
        {
            var rule = new RuleParameterExtended
            {
                Group = GroupName,
                Name = GroupName + (isFirstRow ? PositionRuleName : SecondRowPositionRuleName) + index,
                Caption = ComponentWithTypeVM.GroupIdent + FramingLocalizationUtils.GetString("globalCaptionTrimmerPosition"),
            };
            TrimmerVM.FillSecondRowTrimmePossitionValidOptions(rule,
                isFirstRow ? item.TrimmerPosition : item.InternalSecondRowTrimmerPossition);
            rule.SetDataType(typeof(string));
            _owner.RuleParameters.Add(rule);
        }

        /// <summary>
        /// Where the inner rows run; shown only when the type has more than one row and its first
        /// row lets the inner rows run otherwise.
        /// </summary>
        public void AddSecondRowTrimmerPositionRule(SerializedTrimmerItem item, int index)
        {
            var rule = new RuleParameterExtended
            {
                Group = GroupName,
                Name = GroupName + SecondRowPositionRuleName + index,
                Caption = ComponentWithTypeVM.GroupIdent + FramingLocalizationUtils.GetString("globalCaptionSecondRowTrimmerPosition"),
            };
            TrimmerVM.FillSecondRowTrimmePossitionValidOptions(rule, item.InternalSecondRowTrimmerPossition);
            rule.SetDataType(typeof(string));
            rule.IsVisible = item.RowCount > 1 && item.TrimmerPosition.IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop();
            _owner.RuleParameters.Add(rule);
        }

        /// <summary>
        /// After a change of a row count or a first row position, shows or hides the inner rows'
        /// position of the same type.
        /// </summary>
        public void SecondRowTrimmerTypeVisible(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var rule = sender as RuleParameterExtended;
                if (rule?.Name == null)
                {
                    return;
                }

                string rowPrefix = GroupName + RowCountRuleName;
                string positionPrefix = GroupName + PositionRuleName;
                string nr;
                if (rule.Name.StartsWith(rowPrefix))
                {
                    nr = rule.Name.Substring(rowPrefix.Length);
                }
                else if (rule.Name.StartsWith(positionPrefix))
                {
                    nr = rule.Name.Substring(positionPrefix.Length);
                }
                else
                {
                    return;
                }

                var parameters = _owner.RuleParameters;
                var secondRow = parameters.FindParameter(GroupName + SecondRowPositionRuleName + nr);
                if (secondRow == null)
                {
                    return;
                }

                int rows = parameters.UpdateInt(rowPrefix + nr, 1);
                var position = parameters.UpdateEnum(positionPrefix + nr, TrimmerType.BottomFrameToHeader);
                secondRow.IsVisible = rows > 1 && position.IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop();
            }
            catch
            {
            }
        }
    }
}
