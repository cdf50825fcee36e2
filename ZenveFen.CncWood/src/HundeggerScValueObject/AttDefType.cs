namespace HundeggerScValueObject
{
  /// <summary>
  /// Defines one of the five user attributes of the job: its title and hint.
  /// </summary>
  [System.SerializableAttribute()]
  public class AttDefType
  {
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public UserAttDefEnumerateType Name { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Title { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Hint { get; set; }
  }
}
