/*
 * Serializable relief-cut setting, with No as its only named value.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum ReliefCutEnumerationType
  {
    No
  }
}
