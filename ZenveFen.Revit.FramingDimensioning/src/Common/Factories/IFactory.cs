/*
 * Factory contracts that produce a T either with no input or from a helper value.
 */
namespace ZenveFen.Revit.FramingDimensioning.Common.Factories
{
  public interface IFactory<out T>
  {
    T Create();
  }

  public interface IFactory<out T, in THelper>
  {
    T Create(THelper helper);
  }
}
