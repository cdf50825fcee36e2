/*
 * Returns a single value of the covariant type T.
 */
namespace ZenveFen.Revit.FramingDimensioning.Common.Selectors
{
  public interface ISelector<out T>
  {
    T Get();
  }
}
