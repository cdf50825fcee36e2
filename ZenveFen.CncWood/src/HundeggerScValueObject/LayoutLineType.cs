/*
 * Holds one layout line marking; all five properties are always written as same-named attributes.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A layout line marking.
  /// </summary>
  [System.SerializableAttribute()]
  public class LayoutLineType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    /// <summary>
    /// Plain double written as set, or 0 when never set.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double DoubleMarkingDist { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ReferenceEdgeEnumerationType ReferenceEdge { get; set; }

    /// <summary>
    /// Arrow or X, written by name; an unset line is Arrow.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LayoutTypeEnumeration LayoutType { get; set; }
  }
}
