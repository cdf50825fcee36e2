/*
 * Holds the state of one custom join item after analysis. It keeps the join item with its type,
 * the family symbol with its dimension data, two translation vectors, and the item's position both
 * in the overall sequence and within its group.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
  public class CustomJoinItemAnalyzed
  {
    private CustomJoinItemWithType _item;
    private FamilySymbolAndDimensionData _symbol;
    private XYZ _previousZero;
    private XYZ _previousEnd;
    private XYZ _translationFromZeroXAxis;
    private XYZ _translationFromXAxisToYAxis;

    public int Index { get; set; }
    public int IndexInGroup { get; set; }
    /// <summary>
    /// The translation properties only read and write their backing fields, with no checks, so they
    /// can hold null.
    /// </summary>
    public XYZ TranslationFromZeroXAxis
        {
      get { return _translationFromZeroXAxis; }
      set { _translationFromZeroXAxis = value; }
        }
    public XYZ TranslationFromXAxisToYAxis
        {
      get { return _translationFromXAxisToYAxis; }
      set { _translationFromXAxisToYAxis = value; }
        }
    public FamilySymbolAndDimensionData Symbol
    {
      get { return _symbol; }
      set { _symbol = value; }
    }
    public CustomJoinItemWithType Item
    {
      get { return _item; }
      set { _item = value; }
    }

    /// <summary>
    /// Starts as Center until a caller assigns another value.
    /// </summary>
    public JoinItemRotatedPositionType IsExternalInternal { get; set; } = JoinItemRotatedPositionType.Center;
  }
}
