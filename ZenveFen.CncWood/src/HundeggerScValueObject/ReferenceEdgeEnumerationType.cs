/*
 * Serializable choice of reference edge, either Qmin or Qmax.
 */
namespace HundeggerScValueObject
{
  [System.SerializableAttribute()]
  public enum ReferenceEdgeEnumerationType
  {
    Qmin,

    Qmax
  }
}
