/*
 * Attaches one handler to a collection and to the inner parameters of each group item in it, so
 * changes in nested rule parameters reach the same handler.
 */
using System.ComponentModel;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.RP {
  public static class ObservableRuleParametersExtensions {
    public static void SetPropertyChangedEventHandler<T>(this ObservableCollectionEx<T> collection, PropertyChangedEventHandler handler) where T : INotifyPropertyChanged {
      collection.SetPropertyChanged(handler);
      // A group that throws while being hooked is skipped, and the loop goes on with the next
      // item.
      foreach (var item in collection) {
        if (item is RuleParameterGroup) {
          try {
            (item as RuleParameterGroup).GroupParameters.SetPropertyChangedEventHandler(handler);
          } catch {
            continue;
          }
        }

        if (item is RuleParametersTwoColumnsGroup) {
          try {
            (item as RuleParametersTwoColumnsGroup).SetPropertyChangedEventHandler(handler);
          } catch {
            continue;
          }
        }
      }
    }
  }
}
