/*
 * Tests how a smart dimension's text note is built from a TextNoteFormula. The evaluator joins the
 * selected items, wrapping each in its prefix and suffix. The items give the quantity, the note
 * name, or a parameter of the counted elements. CreateNote wires a TextNoteManagerSmartDimensions
 * to the shared TextNoteTestModel and creates the note inside a transaction. DimensionOver makes
 * one element per comment and dimensions them all along y = 12. An optional count callback on the
 * evaluator replaces the quantity, and GetElementsInDimensionForCountPurposes decides which
 * referenced elements count.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;
using ZenveFen.WorkshopDrawings.TextNote;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;

namespace ZenveFen.Tests.WorkshopDrawings
{
    /// <summary>
    /// A smart dimension's text note is its formula evaluated from the dimension and the elements
    /// that it measures: the first and last references are the bounds, the rest are counted.
    /// </summary>
    public class TextNoteFormulaTests
    {
        /// <summary>
        /// Provides the document, view, text type and bounds against which every note in this class
        /// is placed.
        /// </summary>
        private readonly TextNoteTestModel _model = new TextNoteTestModel();

        private Autodesk.Revit.DB.TextNote CreateNote(Dimension dimension, TextNoteFormula formula, TextNoteFormulaEvaluator evaluator, string name = "Studs")
        {
            var manager = new TextNoteManagerSmartDimensions(_model.Bounds, _model.TextType, _model.View, new TextNoteGeneralSettings(), evaluator);
            // Text is what the DimensionName item shows; the Parameter id names the element
            // parameter that the DimensionComment item reads.
            var text = new TextNoteText { Text = name, Parameter = { Id = "Comments" } };
            // Creating the note adds an element to the document, so it runs inside a transaction.
            return FramingExtensions4D.FramingElementJobsTests.InTransaction(_model.Doc, () => manager.CreateTextNotesSmartDimensions(dimension, PositionType.Top, formula, text));
        }

        private Dimension DimensionOver(params string[] comments)
        {
            var elements = new Element[comments.Length];
            for (int i = 0; i < comments.Length; i++)
                elements[i] = _model.NewElement(comments[i]);
            // Elements are referenced in the order given, so the first and last are the bounds.
            return _model.NewDimension(new XYZ(0, 12, 0), new XYZ(20, 12, 0), elements);
        }

        [Fact]
        public void Note_JoinsQuantityNameAndParameter_WithTheirPrefixesAndSuffixes()
        {
            // The plates are the bounds, so stud B and stud C are counted and the quantity is 2.
            // Traced: "2" + "x " + "Studs" + " (" + "stud B" + ")" gives "2x Studs (stud B)".
            var dimension = DimensionOver("plate", "stud B", "stud C", "plate");
            var formula = TextNoteTestModel.Formula(
                (DimensionMarkMajorItemType.Quantity, "", "x "),
                (DimensionMarkMajorItemType.DimensionName, "", ""),
                (DimensionMarkMajorItemType.DimensionComment, " (", ")"));

            // No count callback is given, so the quantity is the plain number of counted elements.
            var note = CreateNote(dimension, formula, new TextNoteFormulaEvaluator(TextNoteTestModel.ReadParameter, null));

            Assert.Equal("2x Studs (stud B)", note.Text);
        }

        [Fact]
        public void Parameter_IsReadFromTheSecondCountedElement_WhenMoreThanTwoAreCounted()
        {
            // With three counted studs the comment comes from stud C, the second one. With two
            // counted studs it came from stud B, the first.
            var dimension = DimensionOver("plate", "stud B", "stud C", "stud D", "plate");
            var formula = TextNoteTestModel.Formula((DimensionMarkMajorItemType.DimensionComment, "", ""));

            var note = CreateNote(dimension, formula, new TextNoteFormulaEvaluator(TextNoteTestModel.ReadParameter, null));

            Assert.Equal("stud C", note.Text);
        }

        [Fact]
        public void Parameter_HoldingAMaterial_GivesTheMaterialName()
        {
            var stud = _model.NewElement("stud");
            ElementId material = FramingExtensions4D.FramingElementJobsTests.InTransaction(_model.Doc, () => Material.Create(_model.Doc, "C24 spruce"));
            // Material stores an element id, so ReadParameter returns the Material element, and
            // the evaluator turns it into the material's name.
            stud.AddParameter(new Parameter("Material", StorageType.ElementId, material));
            var dimension = _model.NewDimension(new XYZ(0, 12, 0), new XYZ(20, 12, 0), _model.NewElement("plate"), stud, _model.NewElement("plate"));
            var formula = TextNoteTestModel.Formula((DimensionMarkMajorItemType.DimensionComment, "", ""));
            var evaluator = new TextNoteFormulaEvaluator(TextNoteTestModel.ReadParameter, null);

            // Called directly, with the same counting function the manager uses, to get the
            // comment text without creating a note.
            var text = evaluator.GetDimensionComment(dimension, formula, new TextNoteText { Parameter = { Id = "Material" } },
                TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes);

            Assert.Equal("C24 spruce", text);
        }

        [Fact]
        public void Quantity_IsWhatTheCountCallbackMakesOfTheCountedElements()
        {
            var dimension = DimensionOver("plate", "stud", "stud", "stud", "plate");
            var formula = TextNoteTestModel.Formula((DimensionMarkMajorItemType.Quantity, "", " pcs"));
            int countSeen = -1;
            // The callback receives the dimension and the count of 3 studs; its return value, 7,
            // replaces that count in the note.
            var evaluator = new TextNoteFormulaEvaluator(TextNoteTestModel.ReadParameter, (dim, count) => { countSeen = count; return 7; });

            var note = CreateNote(dimension, formula, evaluator);

            Assert.Equal(3, countSeen);
            Assert.Equal("7 pcs", note.Text);
        }

        [Fact]
        public void CountedElements_DropTheBounds_OrOnlyTheMainElement_AndCountEachElementOnce()
        {
            var a = _model.NewElement("a");
            var b = _model.NewElement("b");
            var c = _model.NewElement("c");
            // b is referenced twice between the bounds a and c, yet it is counted once.
            var twice = _model.NewDimension(XYZ.Zero, new XYZ(5, 0, 0), a, b, b, c);
            var pair = _model.NewDimension(XYZ.Zero, new XYZ(5, 0, 0), a, b);

            Assert.Equal(new[] { b.Id }, TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes(twice).ConvertAll(e => e.Id));
            // For the pair a, b the result is b alone. When b is passed as the main element, only
            // b is dropped and a remains.
            Assert.Equal(new[] { b.Id }, TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes(pair).ConvertAll(e => e.Id));
            Assert.Equal(new[] { a.Id }, TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes(pair, b).ConvertAll(e => e.Id));
        }

        [Fact]
        public void EmptyText_CreatesNoNote()
        {
            var dimension = DimensionOver("plate", "", "plate");
            // The comment is empty, so the text would be just the prefix " ". Whitespace-only text
            // is treated as empty, and no note is made.
            var formula = TextNoteTestModel.Formula((DimensionMarkMajorItemType.DimensionComment, " ", ""));

            var note = CreateNote(dimension, formula, new TextNoteFormulaEvaluator(TextNoteTestModel.ReadParameter, null));

            Assert.Null(note);
            // No TextNote element is left in the document afterwards either.
            Assert.Empty(new FilteredElementCollector(_model.Doc).OfClass(typeof(Autodesk.Revit.DB.TextNote)));
        }
    }
}
