/*
 * WPF multi-value converter that narrows the parameter items offered for a dimensionable item,
 * with the full list in values[0] and the item's PriorityItemOnOff in values[1]. For an opening or
 * closed-loop hole that dimensions with a single host side reference, only the custom
 * width-and-height entries and None entries remain; in every other case the custom
 * width-and-height entries are removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters {
  public class DimensionableItemAvailableParametersConverter : MarkupExtension, IMultiValueConverter {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
      try {
        var createDimensionWithSingleHostSides=false;
        var priorityItemOnOff=(PriorityItemOnOff<DimensionableItemType>) values[1];
        if (priorityItemOnOff != null && DimensionableItemTypeUtils.IsOpeningOrClosedLoopHole(priorityItemOnOff.Item) && priorityItemOnOff.CreateDimensionWithSingleHostSideReference) {
          createDimensionWithSingleHostSides = true;
        }


        var allAllignTypes  = values[0] as List<CustomBuiltinParameterItem>;
        // Works on a copy, so removals never touch the list bound in values[0].
        allAllignTypes = allAllignTypes.ToList();

        RemoveCustomWidthAndHeight(allAllignTypes, createDimensionWithSingleHostSides);
        return allAllignTypes;
      } catch {
      }

      // Any failure, such as values[0] not being a List so that ToList gets null, falls back to
      // the unfiltered input.
      return values[0];
    }

    static void RemoveCustomWidthAndHeight(List<CustomBuiltinParameterItem> allAllignTypes, bool removeAllExceptCustomWidthAndHeight) {
      // Runs backwards so that RemoveAt does not shift entries still to be visited. Example:
      // [None, A, CustomWidthAndHeight] becomes [None, CustomWidthAndHeight] when the flag is true
      // and [None, A] when it is false.
      for (int i = allAllignTypes.Count - 1; i >= 0; i--) {
        var currentAlign=allAllignTypes[i];

        if (removeAllExceptCustomWidthAndHeight) {
          if (currentAlign.CustomBuiltinParameter != CustomBuiltInParameters.CustomWidthAndHeight && ! currentAlign.IsNone()) {
            allAllignTypes.RemoveAt(i);
          }
        } else {
          if (currentAlign.CustomBuiltinParameter == CustomBuiltInParameters.CustomWidthAndHeight) {
            allAllignTypes.RemoveAt(i);
          }
        }
      }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
      throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider) {
      return this;
    }
  }
}
