/*
 * Turns a measurement rule's category into a Visibility. A base converter checks the rule's
 * category id against a set and hands the bool to a bool-to-visibility converter, and each
 * subclass only fills the set. The subclass here shows rules for structural framing and structural
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Visible
{
  /// <summary>
  ///   Returns the visibility for a measurement rule depending on whether its category
  ///   is one of the categories the element is visible for.
  /// </summary>
  public class MeasurementRuleByCategoryVisibilityConeverterBase : IValueConverter
  {
    /// <summary>
    /// The base constructor leaves this set null, so a subclass must assign it in its own
    /// constructor; otherwise Convert throws on its first lookup.
    /// </summary>
    protected HashSet<int> _visibleForCategories;
    protected IValueConverter _boolToVisibilityConverter;

    public MeasurementRuleByCategoryVisibilityConeverterBase()
    {
      _boolToVisibilityConverter = new BoolToVisibility();
    }

    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {

      var measureRule = (MeasureRuleWrapper)value;

      var rez = _visibleForCategories.Contains(measureRule.Category);

      // The target type, parameter and culture are passed on unchanged, so BoolToVisibility's
      // handling of them decides the final Visibility.
      return _boolToVisibilityConverter.Convert(rez, targetType, parameter, culture);

    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }

  public class MeasurementRuleByCategoryVisibilityConeverter : MeasurementRuleByCategoryVisibilityConeverterBase
  {
    public MeasurementRuleByCategoryVisibilityConeverter()
    {
      _visibleForCategories = new HashSet<int> {(int)BuiltInCategory.OST_StructuralFraming, (int)BuiltInCategory.OST_StructuralColumns};
    }
  }
}
