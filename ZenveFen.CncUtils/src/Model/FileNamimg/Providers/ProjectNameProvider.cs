using Autodesk.Revit.DB;

namespace ZenveFen.CncUtils.Model.FileNamimg.Providers
{
  /// <summary>
  /// A part of export file names; it gives the name in the project information of the element's document.
  /// </summary>
  public class ProjectNameProvider : INameProvider<Element>
  {
    public string Name { get; set; } = "By Project Name";

    /// <summary>
    /// Persisted identifier of this provider; kept stable so saved settings still find it.
    /// </summary>
    public string Guid { get; set; } = "587597CC-78E1-4A20-AAD3-6EDB9E708CCB";

    public string Provide(Element item)
    {
      return item?.Document?.ProjectInformation.Name ?? string.Empty;
    }
  }
}
