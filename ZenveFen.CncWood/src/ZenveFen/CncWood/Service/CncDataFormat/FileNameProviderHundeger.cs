using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Names Hundegger BVX (and BVX2 paneling) files as FileNameProviderWup names wup files, with the extension ".bvn".
    /// </summary>
    public class FileNameProviderHundeger : FileNameProviderWup
    {
        public FileNameProviderHundeger(INameProvider<Element> nameProvider) : base(nameProvider)
        {
            FileExtention = ".bvn";
        }
    }
}
