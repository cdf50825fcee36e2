// Stand-in for Autodesk.Revit.DB.ElementType (Revit API): the type of elements.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public virtual string FamilyName { get; set; } = string.Empty;

        /// <summary>The stand-in draws no previews of types: there is none to give.</summary>
        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) => null;

        /// <summary>A copy of the type, with its parameters, under the new name in the same document; as Revit, refuses a name that such a type holds.</summary>
        public virtual ElementType Duplicate(string name)
        {
            Document.EnsureModifiable();
            if (Document.Elements.Any(e => e.GetType() == GetType() && e.Name == name && (!(this is FamilySymbol f) || ((FamilySymbol)e).Family == f.Family)))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The name " + name + " is already in use.");
            var copy = (ElementType)CopyStandIn();
            copy.Name = name;
            Document.AddElement(copy);
            return copy;
        }
    }
}
