// Stand-in for Autodesk.Revit.DB.DimensionType (RevitAPI.dll).
namespace Autodesk.Revit.DB
{
    public class DimensionType : ElementType
    {
        /// <summary>
        /// The stand-in's way of creating a dimension type in the document.
        /// </summary>
        public DimensionType(Document document, string name) : base(document, name) { }
    }
}
