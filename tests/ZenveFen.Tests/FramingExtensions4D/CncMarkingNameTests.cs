/*
 * Checks the names that naming rules give frame members for the CNC export, and how such rules
 * survive an XML round trip. A NamingRule moves picked items from its available list into
 * RuleItems and builds a name from them. A NamingRuleByParameter names a member by a parameter
 * found through MaterialsProvider, and for a material parameter it gives the material's name.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.BimCore.Models.NamingPartInfo;
using ZenveFen.CncWood.BuisnessLogic.Providers;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// The name that the CNC export marks a frame member with: the naming items picked in the marking
    /// settings, each with its prefix and suffix, joined in order.
    /// </summary>
    public class CncMarkingNameTests
    {
        /// <summary>
        /// Creates a structural framing member with a cut length. It adds a CNC Part Name text
        /// parameter only when a name is given.
        /// </summary>
        private static FamilyInstance Member(Document document, string partName, double cutLength)
        {
            var member = new FamilyInstance(null) { Category = new Category(BuiltInCategory.OST_StructuralFraming) };
            document.AddElement(member);
            if (partName != null) member.AddParameter(new Parameter("CNC Part Name", StorageType.String, partName));
            member.AddParameter(new Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH, StorageType.Double, cutLength));
            return member;
        }

        /// <summary>
        /// Picks the part name item and then the cut length item, each by marking it selected and
        /// moving it over. RuleItems then holds them in that order, so index 1 is the cut length
        /// that gets the " L=" prefix.
        /// </summary>
        private static NamingRule PartNameThenCutLength()
        {
            var rule = new NamingRule();
            foreach (var item in new INamingItem[] { rule.AvailableItems.OfType<CNCPartNameNI>().Single(), rule.AvailableItems.OfType<CutLengthNI>().Single() })
            {
                item.IsSelected = true;
                rule.AddItemToSelected();
            }
            ((CutLengthNI)rule.RuleItems[1]).Prefix = " L=";
            return rule;
        }

        [Fact]
        public void AMembersName_JoinsThePickedItemsInOrder_AndTakesItsIdWhenItHasNoPartName()
        {
            var document = new Document();
            var rule = PartNameThenCutLength();
            var named = Member(document, "STUD", 7.5);
            var unnamed = Member(document, null, 2.25);

            // Part name STUD, then the prefix, then cut length 7.5 give "STUD L=7.5".
            Assert.Equal("STUD L=7.5", rule.GenerateName(named));
            // Without a part name, the member's integer id takes its place. The picked items are
            // no longer offered as available, and a rule with no items yields an empty name.
            Assert.Equal(unnamed.Id.IntegerValue + " L=2.25", rule.GenerateName(unnamed));
            Assert.DoesNotContain(rule.AvailableItems, x => x is CNCPartNameNI || x is CutLengthNI);
            Assert.Equal("", new NamingRule().GenerateName(named));
        }

        [Fact]
        public void ARuleKeptInTheMarkingSettingsFile_NamesMembersAsBeforeWhenReadBack()
        {
            var document = new Document();
            var rule = PartNameThenCutLength();
            var member = Member(document, "PLATE", 3);

            // Serializes the rule to XML and reads it back, as a settings file would.
            string xml = ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(rule);
            var read = (NamingRule)ZenveFen.Utilities.SerializationUtils.Serializer.DeserializeXml(xml, typeof(NamingRule), false);

            Assert.Equal(rule.GenerateName(member), read.GenerateName(member));
            // After reading, the available list is synchronized so the picked items are again left
            // out of it.
            read.SynchronizeSelectedWithAvailabale();
            Assert.DoesNotContain(read.AvailableItems, x => x is CNCPartNameNI || x is CutLengthNI);
        }

        [Fact]
        public void AMemberNamedByAMaterialParameter_GetsTheMaterialsName()
        {
            var document = new Document();
            var member = Member(document, null, 1);
            // Creates the Oak material inside a transaction and stores its id in an element-id
            // parameter on the member.
            ElementId oak = FramingElementJobsTests.InTransaction(document, () => Material.Create(document, "Oak"));
            member.AddParameter(new Parameter("Finish Material", StorageType.ElementId, oak));

            // Collects the framing text and material parameters of the document and picks the one
            // named Finish Material for the rule.
            var material = MaterialsProvider.CollectStructuralFramingTextAndMaterialParameters(new DocumentContainer(StandInFraming.Open(document)))
                .Single(x => x.Name == "Finish Material");
            var rule = new NamingRuleByParameter { PartsWithParam = { new NamingPartParamInfo(material) } };

            Assert.Equal("Oak", rule.GenerateName(member));
        }

        [Fact]
        public void AMemberNamedByAMaterialParameterOfItsType_GetsTheMaterialsName()
        {
            var document = new Document();
            var symbol = new FamilySymbol(new Family()) { Category = new Category(BuiltInCategory.OST_StructuralFraming) };
            document.AddElement(symbol);
            ElementId oak = FramingElementJobsTests.InTransaction(document, () => Material.Create(document, "Oak"));
            symbol.AddParameter(new Parameter("Finish Material", StorageType.ElementId, oak));
            var member = Member(document, null, 1);
            // Here the material parameter sits on the type only, and setting Symbol lets the rule
            // find it through the member's type.
            member.Symbol = symbol;

            var material = MaterialsProvider.CollectStructuralFramingTextAndMaterialParameters(new DocumentContainer(StandInFraming.Open(document)))
                .Single(x => x.Name == "Finish Material");
            var rule = new NamingRuleByParameter { PartsWithParam = { new NamingPartParamInfo(material) } };

            Assert.Equal("Oak", rule.GenerateName(member));
        }
    }
}
