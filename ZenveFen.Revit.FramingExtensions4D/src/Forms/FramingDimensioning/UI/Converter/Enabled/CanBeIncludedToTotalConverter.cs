/*
 * Enables the include-in-total option per measurement rule by checking the rule's category against
 * a set that holds only the Levels category. For a match it also clears the rule's
 * include-into-total flag before returning false, so converting changes the model as well as the
 * UI.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Enabled
{
  /// <summary>
  ///   “Include In Total” is unchecked and disabled for “Levels”.
  /// </summary>
  public class CanBeIncludedToTotalConverter : IValueConverter
  {
    /// <summary>
    /// Category ids are stored as ints so they compare directly with the rule's Category value; the
    /// set is filled once in the constructor.
    /// </summary>
    private HashSet<int> _categoriesToDisableInclude;

    public CanBeIncludedToTotalConverter()
    {
      _categoriesToDisableInclude = new HashSet<int>();

      _categoriesToDisableInclude.Add((int)BuiltInCategory.OST_Levels);
    }

    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var measureRule = (MeasureRuleWrapper)value;

      var allowed = !_categoriesToDisableInclude.Contains(measureRule.Category);
      
      // A Levels rule that had the flag set loses it as soon as this binding evaluates, so the
      // unchecked box matches the model value.
      if(!allowed)
        measureRule.CommonMeasureDetails.IncludeIntoTotal = false;

      return allowed;
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
