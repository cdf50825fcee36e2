/*
 * Stores where CNC exports are written, kept in ExportDirectoryConfiguration.xml in application
 * data, with view captions left out of the XML. Get loads the saved settings or makes new ones and
 * ensures Items has exactly one entry. Persist writes them back. GetPath turns the stored choice
 * into a folder path or null.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Library;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.CncUtils.ExportDestination.Model
{
  public class CncExportDestinationConfiguration
  {
    public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new ();
    
    public CncExportCommonConfiguration CommonConfiguration { get; set; } = new ();
    
    #region view

    [System.Xml.Serialization.XmlIgnore]
    public string SelectColumnCaption { get; set; } = "";
    
    [System.Xml.Serialization.XmlIgnore]
    public string DisplayColumnCaption { get; set; } = Localization.GetString("labelCustomExportDirectory");

    public CncExportDirectoryLocation ExportDirectoryType { get; set; } = CncExportDirectoryLocation.ProjectDirectory;
    
    [System.Xml.Serialization.XmlIgnore]
    public Visibility SelectCheckboxVisibility => Visibility.Collapsed;
    #endregion view

    public static CncExportDestinationConfiguration Get()
    {
      var item = ApplicationData.DeserializeXml(typeof(CncExportDestinationConfiguration),"ExportDirectoryConfiguration.xml") as CncExportDestinationConfiguration;

      item ??= new CncExportDestinationConfiguration();

      // If Items is null or has any other count, for example two saved entries, it is replaced by
      // a single entry for the application data and tool folder.
      if (item.Items?.Count != 1)
      {
        item.Items = new List<MultiSelectItemWithBrowseCommandModel>()
        {
          new MultiSelectItemWithBrowseCommandModel()
          {
            Item = ApplicationData.GetApplicationDataAndToolFolder(),
            DisplayName = string.Empty
          }
        };
      }

      return item;
    }

    public void Persist()
    {
      try
      {
        // A failed write is not reported to the caller.
        ApplicationData.SerializeXml(this,"ExportDirectoryConfiguration.xml");
      }
      catch
      {
        // ignore
      }
    }

    public string GetPath()
    {
      if (ExportDirectoryType == CncExportDirectoryLocation.ProjectDirectory)
      {
        // Null stands for the project directory choice.
        return null;
      }

      // This depends on Items having at least one entry, which Get ensures.
      return Items.First().Item;
    }
  }
}
