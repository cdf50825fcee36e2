/*
 * Makes a measurement rule's UI visible only when its category is Levels or Grids. The constructor
 * fills the base converter's category set, and the base class does the lookup and the visibility
 * conversion.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Visible
{
  /// <summary>
  ///   Visible for measurement rules of the Levels and Grids categories.
  /// </summary>
  public class MeasurementRuleJoinToLevelGridByCategoryVisibilityConverter : MeasurementRuleByCategoryVisibilityConeverterBase
  {
    public MeasurementRuleJoinToLevelGridByCategoryVisibilityConverter()
    {
      _visibleForCategories = new HashSet<int> {(int)BuiltInCategory.OST_Levels, (int)BuiltInCategory.OST_Grids};
    }
  }
}
