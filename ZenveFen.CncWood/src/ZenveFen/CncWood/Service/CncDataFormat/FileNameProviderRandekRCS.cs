using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Names Randek RCS files as FileNameProviderWup names wup files, with the extension ".rcs".
    /// </summary>
    public class FileNameProviderRandekRCS : FileNameProviderWup
    {
        public FileNameProviderRandekRCS(INameProvider<Element> nameProvider) : base(nameProvider)
        {
            FileExtention = ".rcs";
        }
    }
}
