using Autodesk.Revit.DB;

namespace ZenveFen.CncUtils.Model.FileNamimg.Providers
{
  /// <summary>
  /// A part of export file names; it gives the number in the project information of the element's document.
  /// </summary>
  public class ProjectNumberProvider : INameProvider<Element>
  {
    public string Name { get; set; } = "By Project Number";

    /// <summary>
    /// Persisted identifier of this provider; kept stable so saved settings still find it.
    /// </summary>
    public string Guid { get; set; } = "4177DA18-DA94-40ED-B099-24D69330B80A";

    public string Provide(Element item)
    {
      return item?.Document?.ProjectInformation.Number ?? string.Empty;
    }
  }
}
