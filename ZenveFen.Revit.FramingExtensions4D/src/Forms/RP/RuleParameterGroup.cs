/*
 * Rule parameter that holds a list of child parameters and exposes that same list as its
 * ValueObject, so children added through Add are visible through both.
 */
using System.ComponentModel;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.RP {
  public class RuleParameterGroup : RuleParameterExtended, ISetPropertyChangedEventHandler {
    public ObservableCollectionEx<RuleParameterExtended> GroupParameters { get; set; }

    public RuleParameterGroup(string name, string caption) {
      Name = name;
      Caption = caption;
      GroupParameters = new ObservableCollectionEx<RuleParameterExtended>();
      ToolTipDescription = "Black";
      ValueObject = GroupParameters;
    }

    /// <summary>
    /// Null rules are ignored rather than added.
    /// </summary>
    public void Add(RuleParameterExtended rule) {
      if (rule != null) {
        GroupParameters.Add(rule);
      }
    }

    public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler) {
      // Any error while attaching the handler is swallowed.
      try {
        GroupParameters.SetPropertyChangedEventHandler(handler);
      } catch {
      }
    }
  }
}
