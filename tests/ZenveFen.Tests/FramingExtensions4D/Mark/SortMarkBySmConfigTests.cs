/*
 * Checks FrameElementsSortMarkerBySmConfig on three framing members with cut lengths 12, 8 and 8.
 * Members equal in the compare parameter must share one mark. The groups are numbered in the order
 * of the sort parameter, using the prefix and digit count from SMConfig. SortMark writes each mark
 * into the configuration parameter inside a transaction, and the result is read back per member.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort;

namespace ZenveFen.Tests.FramingExtensions4D.Mark
{
    public class SortMarkBySmConfigTests
    {
        [Fact]
        public void IdenticalMembersShareOneSortMark_AndTheGroupsAreNumberedInTheOrderOfTheSortParameter()
        {
            var doc = new Document();
            var members = new[] { 12.0, 8.0, 8.0 }.Select(length =>
            {
                var member = new FamilyInstance(null) { Category = new Category(BuiltInCategory.OST_StructuralFraming) };
                member.AddParameter(new Parameter("Cut Length", StorageType.Double, length));
                // Each member starts with an empty "Sort Mark" string parameter for the marker to
                // write into.
                member.AddParameter(new Parameter("Sort Mark", StorageType.String, string.Empty));
                doc.AddElement(member);
                return (Element)member;
            }).ToList();
            var config = new SMConfig
            {
                ConfigurationParameter = new SMParameter("Sort Mark"), Prefix = "F", Digits = 2,
                CompareParameters = new List<SMParameter> { new SMParameter("Cut Length") },
                SortParameters = new List<SMParameter> { new SMParameter("Cut Length") },
            };

            FramingElementJobsTests.InTransaction(doc, () => { new FrameElementsSortMarkerBySmConfig(config, BuiltInCategory.OST_StructuralFraming, doc, "").SortMark(members); return Autodesk.Revit.UI.Result.Succeeded; });

            // Sorted ascending by Cut Length, the group with length 8 comes first and is numbered
            // 1, padded to two digits as F01; the 12 member gets F02. The results are read in
            // input order.
            Assert.Equal(new[] { "F02", "F01", "F01" }, members.Select(x => x.LookupParameter("Sort Mark").AsString()));
        }
    }
}
