/*
 * Serializable saw cut written by the XML serializer as one element with each property as an
 * attribute. The reference side is an integer, and the end comes from PartEndEnumerationType.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A saw cut across the part end.
  /// </summary>
  [System.SerializableAttribute()]
  public class SawCutType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public PartEndEnumerationType Orientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }
  }
}
