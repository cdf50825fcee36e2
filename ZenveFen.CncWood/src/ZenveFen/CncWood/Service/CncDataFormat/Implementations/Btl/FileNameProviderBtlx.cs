using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btl
{
    /// <summary>
    /// Names btlx files as FileNameProviderBtl names btl files, with the extension ".btlx".
    /// </summary>
    public class FileNameProviderBtlx : FileNameProviderBtl
    {
        public FileNameProviderBtlx(INameProvider<Element> nameProvider) : base(nameProvider)
        {
            FileExtention = ".btlx";
        }
    }
}
