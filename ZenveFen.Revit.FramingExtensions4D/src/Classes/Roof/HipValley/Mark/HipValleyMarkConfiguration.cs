/*
 * Named mark configuration saved as an XML file in the repository folder. Persist creates the
 * folder if needed and writes to the given name, or to ConfigurationName when the name is blank;
 * for example, name "" with ConfigurationName "Roof" writes Roof.xml.
 */
using ZenveFen.Repository.Configuration;
using ZenveFen.Utilities.AppDomainUtils;
using System.IO;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
  public class HipValleyMarkConfiguration : IXmlConfiguration, IXmlConfigurationWithPersistance<HipValleyMarkConfiguration>
  {
    public string ConfigurationName { get; set; }
    public string GUID { get; set; }
    public bool IsPedefinedConfig { get; set; }


    public HipValleyMarkParameters Marks { get; set; }

    public void Persist(string name = "")
    {
      var path = HipValleyMarkRepository.GetPathToConfigs();
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }
      if (string.IsNullOrWhiteSpace(name))
      {
        ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigurationName + ".xml"));
      }
      else
      {
        ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, name + ".xml"));
      }
    }
  }
}
