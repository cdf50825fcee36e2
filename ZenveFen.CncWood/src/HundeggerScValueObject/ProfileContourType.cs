/*
 * Holds the thirteen parameters of one profile contour, each written as a same-named attribute.
 * None has a Specified flag, so offsets and depths appear as 0 when unset, and nothing checks
 * StartDepth against EndDepth or the offsets against ContourLength.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A profile contour of arches (stairs contour).
  /// </summary>
  [System.SerializableAttribute()]
  public class ProfileContourType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public PartEndEnumerationType Orientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double ContourLength { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double StartDepth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double EndDepth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double StartOffset { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double EndOffset { get; set; }

    /// <summary>
    /// CenterOffset and OffsetDepth are independent doubles alongside the start and end values.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CenterOffset { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double OffsetDepth { get; set; }

    /// <summary>
    /// Concave or Convex, written by name; Concave if never set.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public FirstArcEnumerationType FirstArc { get; set; }

    /// <summary>
    /// Plain int with no range check; a count of 0 or less is written as given.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ArcQuantity { get; set; }
  }
}
