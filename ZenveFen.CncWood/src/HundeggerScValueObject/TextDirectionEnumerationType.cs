/*
 * Serializable text direction, with Normal as its only named value.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum TextDirectionEnumerationType
  {
    Normal
  }
}
