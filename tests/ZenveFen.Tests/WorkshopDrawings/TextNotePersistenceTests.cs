/*
 * Tests what is kept of text notes: the record that TextNoteManagerSmartDimensions keeps for each
 * note it creates, and the XML round trip of TextNoteFormula and TextNoteGeneralSettings through
 * Serializer. RoundTrip writes a value to a temporary file and reads it back as the same type. It
 * also returns the XML text, so tests can check what is and isn't written. After a formula is
 * read, SynchronizeSelectedWithAvailabale has to be called to rebuild AvailableItems, because they
 * are not written.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Common.Model;
using ZenveFen.Utilities.SerializationUtils;
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;
using ZenveFen.WorkshopDrawings.TextNote;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;

namespace ZenveFen.Tests.WorkshopDrawings
{
    /// <summary>
    /// What is kept of text notes: the record of each created note, and the formula and settings
    /// that the dimension rules store as XML.
    /// </summary>
    public class TextNotePersistenceTests
    {
        private static T RoundTrip<T>(T value, out string xml) where T : class
        {
            // GetTempFileName already creates the file; the finally block deletes it whether or
            // not the round trip succeeds.
            var path = Path.GetTempFileName();
            try
            {
                Serializer.SerializeXml(value, path);
                xml = File.ReadAllText(path);
                return (T)Serializer.DeserializeXml(typeof(T), path, false, false);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CreatedNote_IsRecordedWithItsUnderlineStartDirectionLengthSideAndDimensionType()
        {
            var model = new TextNoteTestModel();
            // A vertical dimension at x = -2 running from y 0 to 10; on the Left side its note
            // starts at the top end and runs along +y.
            var dimension = model.NewDimension(new XYZ(-2, 0, 0), new XYZ(-2, 10, 0), model.NewElement("a"), model.NewElement("b"));
            var manager = new TextNoteManagerSmartDimensions(model.Bounds, model.TextType, model.View,
                new TextNoteGeneralSettings { Offset = 0.01 }, new TextNoteFormulaEvaluator(TextNoteTestModel.ReadParameter, null));

            Autodesk.Revit.DB.TextNote note = FramingExtensions4D.FramingElementJobsTests.InTransaction(model.Doc, () => manager.CreateTextNotesSmartDimensions(dimension, PositionType.Left,
                TextNoteTestModel.Formula((DimensionMarkMajorItemType.DimensionName, "", "")), new TextNoteText { Text = "Studs" }));

            // Exactly one record for the one created note, holding the very same TextNote object.
            var record = Assert.Single(manager.CreatedTextNotes);
            Assert.Same(note, record.TNote);
            // The origin lies where the dimension meets the y = 10 bound. The width below is the
            // note width over 50 plus 0.01 plus 0.01, because 0.5 / 50 = 0.01.
            Assert.True(new XYZ(-2, 10, 0).IsAlmostEqualTo(record.DimensionOrigin));
            Assert.True(XYZ.BasisY.IsAlmostEqualTo(record.TextNoteLineDirection));
            // On paper: the note's width, the offset, and the 0.5 ft from the underline start to the note at scale 50.
            Assert.Equal(note.Width / 50 + 0.01 + 0.5 / 50, record.TextNoteWidth, 9);
            Assert.Equal(PositionType.Left, record.SimplifiedPosition);
            // The record keeps the dimension type's name, here the model's "Smart dimension".
            Assert.Equal("Smart dimension", record.TextNotedDimensionTypeName);
        }

        [Fact]
        public void Formula_ReadBack_KeepsTheSelectedItemsInOrderWithTheirSpaces_AndOffersOnlyTheOthers()
        {
            // Both items have spaces at their edges. The first is also flagged as selected in the
            // list, and that flag is not kept.
            var formula = TextNoteTestModel.Formula(
                (DimensionMarkMajorItemType.DimensionComment, " (", ") "),
                (DimensionMarkMajorItemType.Quantity, " ", "x"));
            formula.SelectedItems[0].IsSelectedSelected = true;

            var read = RoundTrip(formula, out var xml);
            // The read formula has no available items until it is synchronised.
            read.SynchronizeSelectedWithAvailabale();

            Assert.Equal(new[] { DimensionMarkMajorItemType.DimensionComment, DimensionMarkMajorItemType.Quantity }, read.SelectedItems.Select(i => i.Parameter).ToArray());
            Assert.Equal(" (", read.SelectedItems[0].Prefix);
            Assert.Equal(") ", read.SelectedItems[0].Suffix);
            Assert.Equal(" ", read.SelectedItems[1].Prefix);
            Assert.False(read.SelectedItems[0].IsSelectedSelected);
            // Of the three item types, only the one that isn't selected stays available.
            Assert.Equal(new[] { DimensionMarkMajorItemType.DimensionName }, read.AvailableItems.Select(i => i.Parameter).ToArray());
            // The spaces in prefixes and suffixes survive because the XML marks them with
            // xml:space="preserve".
            Assert.Contains("xml:space=\"preserve\"", xml);
            Assert.DoesNotContain("AvailableItems", xml);
        }

        [Fact]
        public void Formula_ReadBackWithNothingSelected_SelectsTheTextNoteName()
        {
            // An empty formula, once read and synchronised, falls back to DimensionName and offers
            // the other two types.
            var read = RoundTrip(new TextNoteFormula(), out _);
            read.SynchronizeSelectedWithAvailabale();

            Assert.Equal(new[] { DimensionMarkMajorItemType.DimensionName }, read.SelectedItems.Select(i => i.Parameter).ToArray());
            Assert.Equal(2, read.AvailableItems.Count);
        }

        [Fact]
        public void Settings_ReadBack_KeepPositionOffsetSwitchAndType()
        {
            var settings = new TextNoteGeneralSettings
            {
                TextNotePositionType = TextNotePosition.AboveLine,
                Offset = 0.0125,
                CreateTextNotes = false,
                TextNoteType = new DisplayModel("type-uid", "2.5mm Arial")
            };

            var read = RoundTrip(settings, out var xml);

            Assert.Equal(TextNotePosition.AboveLine, read.TextNotePositionType);
            // IsTextNoteUnderlined is not written, yet it is true after reading, so it is derived
            // from the stored values.
            Assert.True(read.IsTextNoteUnderlined);
            Assert.Equal(0.0125, read.Offset);
            Assert.False(read.CreateTextNotes);
            // The DisplayModel comes back with the id and name given to its constructor.
            Assert.Equal("type-uid", read.TextNoteType.Id);
            Assert.Equal("2.5mm Arial", read.TextNoteType.Name);
            Assert.DoesNotContain("IsTextNoteUnderlined", xml);
        }
    }
}
