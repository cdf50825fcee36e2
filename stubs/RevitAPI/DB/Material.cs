// Stand-in for Autodesk.Revit.DB.Material (Revit API): a named material; its physical properties are in the structural asset it refers to.
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        public static ElementId Create(Document document, string name)
        {
            document.EnsureModifiable();
            return document.AddElement(new Material { Name = name });
        }

        /// <summary>The property set element with the material's structural asset, or an invalid id.</summary>
        public ElementId StructuralAssetId { get; set; } = ElementId.InvalidElementId;
    }
}
