// Stand-in for Autodesk.Revit.DB.PropertySetElement (Revit API): the element that holds a structural asset in the document, for materials to refer to.
namespace Autodesk.Revit.DB
{
    public class PropertySetElement : Element
    {
        private StructuralAsset _asset;

        public static PropertySetElement Create(Document document, StructuralAsset structuralAsset)
        {
            document.EnsureModifiable();
            var element = new PropertySetElement { _asset = structuralAsset, Name = structuralAsset?.Name ?? string.Empty };
            document.AddElement(element);
            return element;
        }

        public StructuralAsset GetStructuralAsset() => _asset;

        public void SetStructuralAsset(StructuralAsset structuralAsset) => _asset = structuralAsset;
    }
}
