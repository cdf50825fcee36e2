/*
 * Choice of measuring all, only front or only back elements. Display text comes from the
 * Description attributes.
 */
using System.ComponentModel;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
  public enum MeasureFrontBackElements
  {
    [Description("All")]
    All,
    [Description("Front")]
    OnlyFront,
    [Description("Back")]
    OnlyBack
  }
}
