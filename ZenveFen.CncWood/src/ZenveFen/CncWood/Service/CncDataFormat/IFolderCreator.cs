/*
 * Create returns a string for the folder, tied to the settable ExportedHostType.
 */
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public interface IFolderCreator
    {
        HostType ExportedHostType { get; set; }

        string Create();
    }
}
