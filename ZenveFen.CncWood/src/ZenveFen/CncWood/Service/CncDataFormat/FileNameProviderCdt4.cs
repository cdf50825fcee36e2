using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Names Randek CDT 4 files as FileNameProviderWup names wup files, with the extension ".cdt".
    /// </summary>
    public class FileNameProviderCdt4 : FileNameProviderWup
    {
        public FileNameProviderCdt4(INameProvider<Element> nameProvider) : base(nameProvider)
        {
            FileExtention = ".cdt";
        }
    }
}
