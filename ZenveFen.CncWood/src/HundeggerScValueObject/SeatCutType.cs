/*
 * Serializable seat-cut record whose ten properties each become an XML attribute of one element.
 * They are the reference side, two cross measures, a length measure and a length, the length
 * orientation, angle, bevel, rotation and an HHBooleanType splinter-free flag. No property has a
 * Specified flag or default, so every value is written, zeros included.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A seat cut (written as a lap).
  /// </summary>
  [System.SerializableAttribute()]
  public class SeatCutType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Length { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LeftCenterRightEnumerationType LengthOrientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Rotation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HHBooleanType SplinterFree { get; set; }
  }
}
