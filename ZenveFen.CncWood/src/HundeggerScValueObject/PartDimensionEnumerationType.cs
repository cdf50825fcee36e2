namespace HundeggerScValueObject
{
  /// <summary>
  /// Section of a part.
  /// </summary>
  [System.SerializableAttribute()]
  public enum PartDimensionEnumerationType
  {
    Rectangular,

    IBeam
  }
}
