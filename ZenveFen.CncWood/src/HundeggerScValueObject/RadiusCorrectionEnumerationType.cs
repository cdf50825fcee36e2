/*
 * Serializable choice of radius correction, either Fraser or Mill.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum RadiusCorrectionEnumerationType
  {
    Fraser,

    Mill
  }
}
