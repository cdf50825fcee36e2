using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.ElementUtils.CreateElementUtils
{
    /// <summary>
    /// Creates family instances, activating the type first as Revit needs.
    /// </summary>
    public static class CreateFamilyInstanceUtils
    {
        /// <summary>
        /// Places an instance of the type at the point in the host, on the level.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, XYZ point, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            if (!symbol.IsActive) symbol.Activate();
            return document.Create.NewFamilyInstance(point, symbol, host, level, structuralType);
        }

        /// <summary>
        /// Places an instance of the type at the point, on the level, with no host.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, XYZ point, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            return NewFamilyInstance(document, point, symbol, null, level, structuralType);
        }

        /// <summary>
        /// Places an instance of the type along the curve (a beam, a brace), on the level.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            if (!symbol.IsActive) symbol.Activate();
            return document.Create.NewFamilyInstance(curve, symbol, level, structuralType);
        }

        /// <summary>
        /// Draws an instance of a line-based detail type along the line in the view.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, Line line, FamilySymbol symbol, View view)
        {
            if (!symbol.IsActive) symbol.Activate();
            return document.Create.NewFamilyInstance(line, symbol, view);
        }

        /// <summary>
        /// Places an instance of a face-based type on the face at the location, its direction along
        /// the reference direction.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            if (!symbol.IsActive) symbol.Activate();
            return document.Create.NewFamilyInstance(face, location, referenceDirection, symbol);
        }
    }
}
