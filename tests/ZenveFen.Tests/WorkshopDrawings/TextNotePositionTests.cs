/*
 * Tests where a smart dimension's note is placed and how it is turned and aligned. CreateNote
 * builds a manager from the shared model and the given settings, and places a note showing just
 * "Studs" on the given side. AssertPoint compares points within 1e-9. The view is at scale 50, so
 * paper distances such as the offset or the text height are multiplied by 50 to get model
 * distances.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;
using ZenveFen.WorkshopDrawings.TextNote;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;

namespace ZenveFen.Tests.WorkshopDrawings
{
    /// <summary>
    /// A smart dimension's note starts where the dimension's origin meets the bounding plane that
    /// the side picks, moved by the offset along its underline; notes of vertical dimensions turn
    /// with them.
    /// </summary>
    public class TextNotePositionTests
    {
        private readonly TextNoteTestModel _model = new TextNoteTestModel();

        private Autodesk.Revit.DB.TextNote CreateNote(Dimension dimension, PositionType side, TextNoteGeneralSettings settings)
        {
            var evaluator = new TextNoteFormulaEvaluator(TextNoteTestModel.ReadParameter, null);
            var manager = new TextNoteManagerSmartDimensions(_model.Bounds, _model.TextType, _model.View, settings, evaluator);
            var formula = TextNoteTestModel.Formula((DimensionMarkMajorItemType.DimensionName, "", ""));
            return FramingExtensions4D.FramingElementJobsTests.InTransaction(_model.Doc, () => manager.CreateTextNotesSmartDimensions(dimension, side, formula, new TextNoteText { Text = "Studs" }));
        }

        private static void AssertPoint(XYZ expected, XYZ actual) =>
            Assert.True(expected.IsAlmostEqualTo(actual, 1e-9), $"expected {expected}, got {actual}");

        [Fact]
        public void VerticalDimensionOnTheLeft_NoteOnTheTopBound_RunsUpAndIsOffsetByTheScaledOffset()
        {
            // Vertical at x = -2 from y 0 to 10; on the Left side the note starts at the top
            // bound, y = 10.
            var dimension = _model.NewDimension(new XYZ(-2, 0, 0), new XYZ(-2, 10, 0), _model.NewElement("a"), _model.NewElement("b"));

            var note = CreateNote(dimension, PositionType.Left, new TextNoteGeneralSettings { Offset = 0.01 });

            // 0.01 ft on paper at scale 50 is 0.5 ft in the model.
            AssertPoint(new XYZ(-2, 10.5, 0), note.Coord);
            // The base direction follows the dimension, so the text runs upward.
            AssertPoint(XYZ.BasisY, note.BaseDirection);
            // The text starts at the note's coordinate and is centred on it vertically.
            Assert.Equal((int)TextAlignFlags.TEF_ALIGN_LEFT, note.get_Parameter(BuiltInParameter.TEXT_ALIGN_HORZ).AsInteger());
            Assert.Equal((int)TextAlignFlags.TEF_ALIGN_MIDDLE, note.get_Parameter(BuiltInParameter.TEXT_ALIGN_VERT).AsInteger());
        }

        [Fact]
        public void HorizontalDimensionAtTheBottom_NoteOnTheRightBound_RunsRight()
        {
            // Horizontal at y = -3 from x 0 to 20; on the Bottom side the note starts at the right
            // bound, x = 20, and default settings add no shift.
            var dimension = _model.NewDimension(new XYZ(0, -3, 0), new XYZ(20, -3, 0), _model.NewElement("a"), _model.NewElement("b"));

            var note = CreateNote(dimension, PositionType.Bottom, new TextNoteGeneralSettings());

            AssertPoint(new XYZ(20, -3, 0), note.Coord);
            AssertPoint(XYZ.BasisX, note.BaseDirection);
        }

        [Fact]
        public void AboveLine_LiftsTheNoteByHalfItsHeightLessThreePercentPlusTheTypesTextDistance()
        {
            var dimension = _model.NewDimension(new XYZ(0, -3, 0), new XYZ(20, -3, 0), _model.NewElement("a"), _model.NewElement("b"));

            // AboveLine moves the note across its direction, which here is up along y.
            var note = CreateNote(dimension, PositionType.Bottom, new TextNoteGeneralSettings { TextNotePositionType = TextNotePosition.AboveLine });

            // In feet: (2.5/304.8/2 - 2.5/304.8·0.03 + 1/304.8)·50 ≈ (0.004101 - 0.000246 +
            // 0.003281)·50 ≈ 0.357. The last term is the dimension type's TEXT_DIST_TO_LINE.
            var lift = (TextNoteTestModel.TextSize / 2 - TextNoteTestModel.TextSize * 0.03 + TextNoteTestModel.TextDistanceToLine) * 50;
            AssertPoint(new XYZ(20, -3 + lift, 0), note.Coord);
        }
    }
}
