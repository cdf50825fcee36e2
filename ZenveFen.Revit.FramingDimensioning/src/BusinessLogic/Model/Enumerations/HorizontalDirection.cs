/*
 * The values are powers of two, so they can be combined as flags.
 */
using System;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
  [Flags]
  public enum HorizontalDirection
  {
    Left = 1,
    Right = 2,
    ByElement = 4,
    ByMeasure = 8
  }
}
