/*
 * Two-value enum written by name; Arrow is the zero default.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum LayoutTypeEnumeration
  {
    Arrow,

    X
  }
}
