using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.CncUtils.Model.FileNamimg.Providers;

namespace ZenveFen.CncUtils.Model.FileNamimg
{
  /// <summary>
  /// How export files are named: the name part chosen to stand before each frame's sort mark.
  /// Only the part's Guid is saved; the part itself is set from the parts the view model offers.
  /// </summary>
  public class FileNaming
  {
    public string PrefixGuid { get; set; } = new EmptyNameProvider().Guid;

    [XmlIgnore]
    public INameProvider<Element> Prefix { get; set; }

    /// <summary>
    /// Settings that name files alike give the same text.
    /// </summary>
    public override string ToString()
    {
      return PrefixGuid;
    }
  }
}
