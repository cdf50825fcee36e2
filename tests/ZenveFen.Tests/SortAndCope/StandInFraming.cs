using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace ZenveFen.Tests.SortAndCope
{
    /// <summary>
    /// Stand-in documents with framing members, opened in a stand-in session.
    /// </summary>
    internal static class StandInFraming
    {
        public const double Mm = 1 / 304.8;

        /// <summary>A framing type of width b and height h, in millimetres.</summary>
        public static FamilySymbol FramingType(Document document, double bMm, double hMm)
        {
            Family family = new Family { Name = "Timber" };
            document.AddElement(family);
            FamilySymbol symbol = new FamilySymbol(family) { Name = bMm + "x" + hMm, Category = new Category(BuiltInCategory.OST_StructuralFraming) };
            symbol.AddParameter(new Parameter("b", StorageType.Double, bMm * Mm));
            symbol.AddParameter(new Parameter("h", StorageType.Double, hMm * Mm));
            document.AddElement(symbol);
            return symbol;
        }

        /// <summary>A member from a to b (feet), placed as Revit places framing.</summary>
        public static FamilyInstance Member(Document document, FamilySymbol type, XYZ a, XYZ b, StructuralType structuralType = StructuralType.Beam)
        {
            using (Transaction transaction = new Transaction(document, "member"))
            {
                transaction.Start();
                FamilyInstance member = document.Create.NewFamilyInstance(Line.CreateBound(a, b), type, null, structuralType);
                transaction.Commit();
                return member;
            }
        }

        public static UIApplication Open(Document document)
        {
            return new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
        }

        public static double StartCutback(FamilyInstance member) =>
            member.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_START_EXTENSION_ACTUAL).AsDouble();

        public static double EndCutback(FamilyInstance member) =>
            member.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_END_EXTENSION_ACTUAL).AsDouble();
    }
}
