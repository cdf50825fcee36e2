// Stand-in for Autodesk.Revit.DB.ElementType (Revit API): the type of elements.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public virtual string FamilyName { get; set; } = string.Empty;

        /// <summary>The stand-in draws no previews of types: there is none to give.</summary>
        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) => null;

        /// <summary>A copy of the type, with its parameters, under the new name in the same document.</summary>
        public virtual ElementType Duplicate(string name)
        {
            var copy = (ElementType)CopyStandIn();
            copy.Name = name;
            Document.AddElement(copy);
            return copy;
        }
    }
}
