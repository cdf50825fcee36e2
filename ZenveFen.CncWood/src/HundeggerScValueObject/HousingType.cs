/*
 * Holds the twelve parameters of one housing as XML attributes named after the properties. Every
 * value is written, since none has a Specified flag; unset doubles appear as 0 and the orientation
 * enums as Left.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A housing, also written for openings through the part.
  /// </summary>
  [System.SerializableAttribute()]
  public class HousingType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Length { get; set; }

    /// <summary>
    /// LengthOrientation and WidthOrientation each take Left, Center or Right independently of the
    /// other.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LeftCenterRightEnumerationType LengthOrientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Width { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LeftCenterRightEnumerationType WidthOrientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Rotation { get; set; }

    /// <summary>
    /// Written as the text False or True; False if never set.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HHBooleanType SplinterFree { get; set; }
  }
}
