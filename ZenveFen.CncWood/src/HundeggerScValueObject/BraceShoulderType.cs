/*
 * Holds one brace shoulder for XML output; all seven properties become same-named attributes and
 * are always written, with no checks tying the two depths or the angle together.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A brace shoulder.
  /// </summary>
  [System.SerializableAttribute()]
  public class BraceShoulderType
  {
    /// <summary>
    /// Written by member name; an unset value is the enum's zero value.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public PartEndEnumerationType Orientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HHBooleanType SplinterFree { get; set; }
  }
}
