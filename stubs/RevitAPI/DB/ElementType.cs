// Stand-in for Autodesk.Revit.DB.ElementType (Revit API): the type of elements.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public virtual string FamilyName { get; set; } = string.Empty;

        /// <summary>The stand-in draws no previews of types: there is none to give.</summary>
        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) => null;
    }
}
