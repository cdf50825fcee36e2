/*
 * Serializable placement of text: Left, Center or Right.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum TextPlacementEnumerationType
  {
    Left,

    Center,

    Right
  }
}
