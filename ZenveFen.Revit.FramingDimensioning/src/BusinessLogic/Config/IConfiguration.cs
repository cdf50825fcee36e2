/*
 * Minimal contract for a configuration: it only has to expose a readable Name.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Config
{
  public interface IConfiguration
  {
    string Name { get; }
  }
}
