using System;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
  /// <summary>
  /// Flags, so a rule can target several view types at once.
  /// </summary>
  [Flags]
  public enum ElementViewType
  {
    Vertical = 1,
    Horizontal = 2,
    Section = 4,
    Diagonal = 8,
    // the sides from which the dimensioning window's converters see an element
    Left = 16,
    Front = 32,
    Bottom = 64,
    Top = 128
  }
}
