namespace HundeggerScValueObject
{
  /// <summary>
  /// The cutting depth of a contour.
  /// </summary>
  [System.SerializableAttribute()]
  public class ParameterDepthType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Depth { get; set; }
  }
}
