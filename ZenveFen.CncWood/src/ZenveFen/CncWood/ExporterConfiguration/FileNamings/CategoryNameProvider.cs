/*
 * Supplies a file-name provider whose result for an element is whatever
 * CncFormatUtils.GetFileNameStartString returns. The provider is identified by a settable display
 * name and a GUID string that has a fixed default.
 */
using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using ZenveFen.CncWood.Service.CncDataFormat;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.ExporterConfiguration.FileNamings
{
    public class CategoryNameProvider : INameProvider<Element>
    {
        public string Provide(Element item)
        {
            return CncFormatUtils.GetFileNameStartString(item);
        }

        public string Name { get; set; } = "By Category";

        public string Guid { get; set; } = "9C63AB11-D62B-49EE-B29A-6C9E862A759B";
    }
}
