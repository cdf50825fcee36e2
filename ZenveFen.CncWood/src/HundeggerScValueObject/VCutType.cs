/*
 * Serializable V-cut record written as one XML element whose attributes are the reference side,
 * the part end, paired bevel, angle and cross-measure values numbered 1 and 2, and one length
 * measure. None has a Specified flag, so every value is written, defaults included.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A V cut.
  /// </summary>
  [System.SerializableAttribute()]
  public class VCutType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public PartEndEnumerationType Orientation { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }
  }
}
