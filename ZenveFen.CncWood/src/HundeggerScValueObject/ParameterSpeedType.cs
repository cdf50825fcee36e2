namespace HundeggerScValueObject
{
  /// <summary>
  /// The feed speed of a contour.
  /// </summary>
  [System.SerializableAttribute()]
  public class ParameterSpeedType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Speed { get; set; }
  }
}
