/*
 * Plain property bag for one bird's mouth; XmlSerializer writes all six properties as same-named
 * attributes every time, since none is optional.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// A bird's mouth.
  /// </summary>
  [System.SerializableAttribute()]
  public class BirdsMouthType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    /// <summary>
    /// HHBooleanType rather than bool, so the attribute text is False or True; an unset flag writes
    /// False.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HHBooleanType RafterSpikeDrilling { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double RoofSlopeAngle { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HHBooleanType SplinterFree { get; set; }
  }
}
