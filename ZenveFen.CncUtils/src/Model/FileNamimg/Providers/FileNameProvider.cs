using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC;

namespace ZenveFen.CncUtils.Model.FileNamimg.Providers
{
  /// <summary>
  /// The name of a frame's export file by the file naming settings: the chosen name part, if it
  /// gives any text, then "_" and the frame's sort mark.
  /// </summary>
  public class FileNameProvider : INameProvider<Element>
  {
    private readonly FileNaming _fileNaming;

    public string Name { get; set; } = "By File Naming";

    public string Guid { get; set; }

    public FileNameProvider(FileNaming fileNaming)
    {
      _fileNaming = fileNaming;
    }

    public string Provide(Element item)
    {
      string sortMark = CNCElementCollection.GetFM_SortMark(item, true);
      string prefix = _fileNaming?.Prefix?.Provide(item);
      return string.IsNullOrEmpty(prefix) ? sortMark : prefix + "_" + sortMark;
    }
  }
}
