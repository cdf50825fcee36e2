/*
 * Choice of which elements to measure according to intersection. The Description attributes give
 * each value its display text.
 */
using System.ComponentModel;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
  public enum IncludeElementsForMeasure
  {
    [Description("All")]
    All,
    [Description("Intersecting Elements")]
    Intersecting,
    [Description("All except Intersecting Elements")]
    NotIntersecting
  }
}
