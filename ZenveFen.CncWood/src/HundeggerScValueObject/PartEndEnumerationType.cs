namespace HundeggerScValueObject
{
  /// <summary>
  /// The part end an operation is oriented to.
  /// </summary>
  [System.SerializableAttribute()]
  public enum PartEndEnumerationType
  {
    Left,

    Right
  }
}
