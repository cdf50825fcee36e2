/*
 * Checks that CNCPartNumberNI reads a member's part number from its type's "CNC Part Number"
 * parameter, wrapped in the prefix and suffix. A member without a number falls back to its id,
 * which counts as empty. Also checks that InsertedElementData.Delete removes only the record of
 * the inserted element it is given.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;

namespace ZenveFen.Tests.ElementExtentions
{
    /// <summary>
    /// The stored element data that the marking and the insert rules rest on: the CNC part number
    /// of an element (its own, its type's, else its id) and the record of inserted details.
    /// </summary>
    public class CncNamingAndInsertedDataTests
    {
        private readonly Document _doc = new Document();

        /// <summary>
        /// Each call creates a new symbol, so no two members share a type and a parameter added to
        /// one type never reaches another member.
        /// </summary>
        private FamilyInstance Member()
        {
            var symbol = new FamilySymbol(new Family { Name = "Timber" });
            _doc.AddElement(symbol);
            var member = new FamilyInstance(symbol) { TypeId = symbol.Id };
            _doc.AddElement(member);
            return member;
        }

        [Fact]
        public void PartNumberName_TakesTheTypesNumber_ElseTheId_WhichCountsAsEmpty()
        {
            var numbered = Member();
            // The number is set on the type only, not on the instance.
            _doc.GetElement(numbered.GetTypeId()).AddParameter(new Parameter("CNC Part Number", StorageType.String, "PN7"));
            var unnumbered = Member();
            var item = new CNCPartNumberNI { Prefix = "<", Suffix = ">" };

            Assert.Equal("<PN7>", item.GetValue(numbered));
            Assert.False(item.IsValueEmpty(numbered));
            // The id fallback still produces text, yet IsValueEmpty reports it as empty, so
            // callers can tell it apart from a real number.
            Assert.Equal("<" + unnumbered.Id.IntegerValue + ">", item.GetValue(unnumbered));
            Assert.True(item.IsValueEmpty(unnumbered));
        }

        [Fact]
        public void Delete_DropsOnlyTheRecordOfThatInsertedDetail_NotTheOthersOnItsHost()
        {
            Element host = Member(), first = Member(), second = Member();
            var data = new InsertedElementData();
            data.AddItem(host, first);
            data.AddItem(host, second);

            // Deleting second removes only its own record. Deleting host, which appears only as a
            // host, leaves the record of first in place.
            data.Delete(second);
            data.Delete(host);

            Assert.Same(first, Assert.Single(data.Items).InsertedElement);
        }
    }
}
