namespace HundeggerScValueObject
{
  /// <summary>
  /// One Hundegger file: the parts to cut, the operator, and the definitions of the parts' user
  /// attributes.
  /// </summary>
  [System.SerializableAttribute()]
  public class JobType
  {
    public PartType[] Parts { get; set; }

    public AttDefType[] AttDefs { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Operator { get; set; }
  }
}
