/*
 * Two-value enum written by name; Concave is the zero default.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum FirstArcEnumerationType
  {
    Concave,

    Convex
  }
}
