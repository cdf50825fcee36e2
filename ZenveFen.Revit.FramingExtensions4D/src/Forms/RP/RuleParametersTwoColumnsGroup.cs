using System.ComponentModel;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.RP {
  /// <summary>
  /// Wraps two independent parameter groups that both take the parent's name and caption; attaching
  /// a handler reaches the parameters in both columns.
  /// </summary>
  public class RuleParametersTwoColumnsGroup : RuleParameterExtended, ISetPropertyChangedEventHandler {
    public RuleParameterGroup ColumnOne { get; set; }
    public RuleParameterGroup ColumnTwo { get; set; }

    public RuleParametersTwoColumnsGroup(string name, string caption) {
      Name = name;
      Caption = caption;
      ColumnOne = new RuleParameterGroup(name, caption);
      ColumnTwo = new RuleParameterGroup(name, caption);
      ToolTipDescription = "TwoColumnsRuleParameters";
    }

    public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler) {
      // Null-conditionals skip a missing column or collection; a column assigned after this call
      // gets no handler until the method runs again.
      ColumnOne?.GroupParameters?.SetPropertyChangedEventHandler(handler);
      ColumnTwo?.GroupParameters?.SetPropertyChangedEventHandler(handler);
    }
  }
}
