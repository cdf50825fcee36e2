using Autodesk.Revit.DB;

namespace ZenveFen.CncUtils.Model.FileNamimg.Providers
{
  /// <summary>
  /// A part of export file names; it gives no text, for a file name without this part.
  /// </summary>
  public class EmptyNameProvider : INameProvider<Element>
  {
    public string Name { get; set; } = "Empty";

    /// <summary>
    /// Persisted identifier of this provider; kept stable so saved settings still find it.
    /// </summary>
    public string Guid { get; set; } = "C8AE21A1-BA47-4ED4-94FD-D51FB130874B";

    public string Provide(Element item)
    {
      return string.Empty;
    }
  }
}
