/*
 * Serializable tenon record written as one XML element with every value as an attribute: the end,
 * reference side, corner shape and radius, back cut, length and cross measures, depth, angle,
 * bevel, rotation, length and width.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A tenon; CornerRadius is written only when CornerRadiusSpecified is set.
  /// </summary>
  [System.SerializableAttribute()]
  public class TenonType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public PartEndEnumerationType Orientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public CornerEnumerationType Shape { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CornerRadius { get; set; }

    /// <summary>
    /// XmlIgnore keeps this flag out of the output. By the serializer's Specified naming rule, it
    /// decides on writing whether CornerRadius appears, and it is set true when a read element
    /// carries that attribute. Leaving it false drops any radius that was assigned.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CornerRadiusSpecified { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double BackCut { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Rotation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Length { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Width { get; set; }
  }
}
