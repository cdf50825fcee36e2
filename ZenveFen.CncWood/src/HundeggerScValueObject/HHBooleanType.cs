/*
 * Writes a capitalised False or True, unlike lowercase xs:boolean; False is the default.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum HHBooleanType
  {
    False,

    True
  }
}
