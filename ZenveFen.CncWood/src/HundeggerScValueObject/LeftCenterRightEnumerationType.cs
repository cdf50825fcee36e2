/*
 * Three-value enum written by name; Left is the zero default.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum LeftCenterRightEnumerationType
  {
    Left,

    Center,

    Right
  }
}
