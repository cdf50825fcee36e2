/*
 * Value object serialized by XmlSerializer, with each property becoming an attribute of the same
 * name. None has a Specified flag, so all five are always written.
 */
namespace HundeggerScValueObject
{
  /// <summary>
  /// An arch cut.
  /// </summary>
  [System.SerializableAttribute()]
  public class ArchCutType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Length { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas { get; set; }

    /// <summary>
    /// Written as Left, Center or Right; if never set, it is Left.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LeftCenterRightEnumerationType LengthOrientation { get; set; }
  }
}
