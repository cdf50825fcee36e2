namespace HundeggerScValueObject
{
  /// <summary>
  /// A hip or ridge cut; Angle1 and Angle2 are the cuts of the two sides.
  /// </summary>
  [System.SerializableAttribute()]
  public class HipRidgeCutType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle1 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Angle2 { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double HipHeight { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas { get; set; }
  }
}
