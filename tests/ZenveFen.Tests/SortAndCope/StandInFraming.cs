using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.Revit.SortAndCope.Forms;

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

        /// <summary>A column of width b (mm) standing at the point, height feet high, as Revit places a column.</summary>
        public static FamilyInstance Column(Document document, double bMm, XYZ point, double height)
        {
            FamilySymbol type = FramingType(document, bMm, bMm);
            type.Category = new Category(BuiltInCategory.OST_StructuralColumns);
            using (Transaction transaction = new Transaction(document, "column"))
            {
                transaction.Start();
                FamilyInstance column = document.Create.NewFamilyInstance(point, type, null, null, StructuralType.Column);
                column.BoxSize = new XYZ(bMm * Mm, bMm * Mm, height);
                transaction.Commit();
                return column;
            }
        }

        public static UIApplication Open(Document document)
        {
            return new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
        }

        /// <summary>A joist (200x300) ending on a main member in a T, opened with no picks set.</summary>
        public static UIApplication OpenWithJoistAndMain(out FamilyInstance main, out FamilyInstance joist)
        {
            Document document = new Document();
            FamilySymbol type = FramingType(document, 200, 300);
            main = Member(document, type, XYZ.Zero, new XYZ(20, 0, 0));
            joist = Member(document, type, new XYZ(8, 0, 0), new XYZ(8, 12, 0));
            return Open(document);
        }

        /// <summary>
        /// The joist and main member of OpenWithJoistAndMain, opened with the user set to pick the
        /// joist, then the main member; with wrongPickFirst, a column and the main member first.
        /// </summary>
        public static UIApplication OpenWithJoistAndMainPicked(out FamilyInstance main, out FamilyInstance joist, bool wrongPickFirst = false)
        {
            UIApplication uiApp = OpenWithJoistAndMain(out main, out joist);
            Document document = uiApp.ActiveUIDocument.Document;
            if (wrongPickFirst)
            {
                uiApp.ActiveUIDocument.Selection.AddPick(new Reference(Column(document, 300, new XYZ(30, 0, 0), 10)));
                uiApp.ActiveUIDocument.Selection.AddPick(new Reference(main));
            }
            uiApp.ActiveUIDocument.Selection.AddPick(new Reference(joist));
            uiApp.ActiveUIDocument.Selection.AddPick(new Reference(main));
            return uiApp;
        }

        /// <summary>Opens the document with the elements selected.</summary>
        public static UIApplication OpenWithSelected(Document document, params Element[] selected)
        {
            UIApplication uiApp = Open(document);
            uiApp.ActiveUIDocument.Selection.SetElementIds(selected.Select(e => e.Id).ToList());
            return uiApp;
        }

        /// <summary>
        /// Answers the dialog of the type once it shows: fills it in and presses its OK button. Disposing
        /// the returned timer stops waiting for a dialog that did not show.
        /// </summary>
        public static Timer AnswerDialog<TForm>(Action<TForm> fill) where TForm : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                TForm form = Application.OpenForms.OfType<TForm>().FirstOrDefault();
                if (form == null) return;
                timer.Stop();
                fill(form);
                ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();
            };
            timer.Start();
            return timer;
        }

        /// <summary>Enters the distance (mm) in the coping distance dialog, once it shows, and presses OK.</summary>
        public static Timer AnswerCopingDistance(string distance) =>
            AnswerDialog<GetCopingDistanceForm>(form => form.Controls.Find("textBoxCopingDistance", true)[0].Text = distance);

        public static double StartCutback(FamilyInstance member) =>
            member.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_START_EXTENSION_ACTUAL).AsDouble();

        public static double EndCutback(FamilyInstance member) =>
            member.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_END_EXTENSION_ACTUAL).AsDouble();
    }
}
