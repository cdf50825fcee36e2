/*
 * Builds the fixture that the text note tests place their notes in, and hands out helpers for the
 * elements and dimensions they measure. NewElement adds an element whose Comments parameter holds
 * a text. NewDimension dimensions the given elements in reference order inside a transaction.
 * ReadParameter is the parameter reader given to every TextNoteFormulaEvaluator, and Formula
 * builds a synchronised formula from item tuples.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;
using ZenveFen.WorkshopDrawings.Model;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;

namespace ZenveFen.Tests.WorkshopDrawings
{
    /// <summary>
    /// A plan view at scale 50 with a text type, a dimension type, and a frame bounded by x 0..20
    /// and y 0..10, as the dimensioning hands them to the text note managers.
    /// </summary>
    internal class TextNoteTestModel
    {
        /// <summary>
        /// 2.5 mm, 2 mm and 1 mm in feet, Revit's length unit: about 0.0082, 0.0066 and 0.0033.
        /// </summary>
        public const double TextSize = 2.5 / 304.8;
        public const double LeaderOffset = 2 / 304.8;
        public const double TextDistanceToLine = 1 / 304.8;

        public readonly Document Doc = new Document();
        /// <summary>
        /// Right is +x and up is +y, so horizontal dimensions run along x and vertical ones along
        /// y.
        /// </summary>
        public readonly View View = new View { RightDirection = XYZ.BasisX, UpDirection = XYZ.BasisY, ViewDirection = XYZ.BasisZ, Scale = 50 };
        public readonly TextNoteType TextType = new TextNoteType { Name = "2.5mm Arial" };
        public readonly DimensionType DimensionType = new DimensionType { Name = "Smart dimension" };

        /// <summary>
        /// In constructor order: y = 10 facing +y, y = 0 facing -y, x = 0 facing -x, and x = 20
        /// facing +x. Each normal points out of the frame.
        /// </summary>
        public readonly FourBoundingPlanes Bounds = new FourBoundingPlanes(
            Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, 10, 0)),
            Plane.CreateByNormalAndOrigin(XYZ.BasisY.Negate(), XYZ.Zero),
            Plane.CreateByNormalAndOrigin(XYZ.BasisX.Negate(), XYZ.Zero),
            Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(20, 0, 0)));

        public TextNoteTestModel()
        {
            Doc.AddElement(View);
            // The size parameters are set before the types are added, so anything reading them
            // from the document sees the values.
            TextType.AddParameter(new Parameter(BuiltInParameter.TEXT_FONT, StorageType.String, "Arial"));
            TextType.AddParameter(new Parameter(BuiltInParameter.TEXT_SIZE, StorageType.Double, TextSize));
            TextType.AddParameter(new Parameter(BuiltInParameter.LEADER_OFFSET_SHEET, StorageType.Double, LeaderOffset));
            Doc.AddElement(TextType);
            // TEXT_DIST_TO_LINE on the dimension type is the gap that AboveLine adds to the note's
            // lift.
            DimensionType.AddParameter(new Parameter(BuiltInParameter.TEXT_DIST_TO_LINE, StorageType.Double, TextDistanceToLine));
            Doc.AddElement(DimensionType);
        }

        /// <summary>
        /// An element whose "Comments" parameter holds the given text.
        /// </summary>
        public Element NewElement(string comments)
        {
            var element = new Element();
            element.AddParameter(new Parameter("Comments", StorageType.String, comments));
            Doc.AddElement(element);
            return element;
        }

        public Dimension NewDimension(XYZ start, XYZ end, params Element[] referencedElements)
        {
            var references = new ReferenceArray();
            // One reference per element in the given order, so the first and last elements are the
            // dimension's bounds.
            foreach (var element in referencedElements)
                references.Append(new Reference(element));
            // Creating the dimension changes the document, so it runs in a transaction like the
            // note creation does.
            return FramingExtensions4D.FramingElementJobsTests.InTransaction(Doc, () => Doc.Create.NewDimension(View, Line.CreateBound(start, end), references, DimensionType));
        }

        /// <summary>
        /// Reads a parameter of the element by its name, as the text note parameter repository does.
        /// </summary>
        public static object ReadParameter(string id, Element element)
        {
            // A null element or an unknown parameter name gives null rather than an exception.
            var parameter = element?.LookupParameter(id);
            if (parameter == null)
                return null;
            // Element id parameters resolve to the element they point to, such as a Material; all
            // other parameters are read with AsString.
            if (parameter.StorageType == StorageType.ElementId)
                return element.Document.GetElement(parameter.AsElementId());
            return parameter.AsString();
        }

        public static TextNoteFormula Formula(params (DimensionMarkMajorItemType type, string prefix, string suffix)[] items)
        {
            var formula = new TextNoteFormula();
            foreach (var item in items)
                formula.SelectedItems.Add(new DimensionMarkMajorItemBase { Parameter = item.type, Prefix = item.prefix, Suffix = item.suffix });
            // Synchronising fills AvailableItems with the item types that are not selected, as a
            // formula read from XML also needs.
            formula.SynchronizeSelectedWithAvailabale();
            return formula;
        }
    }
}
