using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort;
using ZenveFen.Tests.SortAndCope;
using ZenveFen.Tests.Utilities;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// The framing jobs on a frame's data, marks, template project and parts, as FramingCore runs
    /// them once the licence is granted.
    /// </summary>
    public class FramingDataJobsTests : AppDataTestBase
    {
        /// <summary>A library folder of this test only, under its AppData folder.</summary>
        private string Library()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Product, "Library");
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static Result InTransaction(Document doc, System.Func<Result> job)
        {
            using (var t = new Transaction(doc, "job"))
            {
                t.Start();
                Result result = job();
                t.Commit();
                return result;
            }
        }

        /// <summary>
        /// A framed wall marked W1, its members with the sort-mark parameters, and a library that
        /// numbers framing by cut length in the configuration file of the given name.
        /// </summary>
        private FamilyInstance[] MarkableFrame(Document doc, string configFile, out string library)
        {
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, "W1"));
            var members = new[] { stud, plate, brace };
            foreach (FamilyInstance member in members)
            {
                member.AddParameter(new Parameter("FM HostMemberSortMark", StorageType.String, ""));
                member.AddParameter(new Parameter("Framing Member Cut Length", StorageType.Double, 0.0));
                member.AddParameter(new Parameter("FM SortMark", StorageType.String, ""));
            }
            var byLength = new List<SMParameter> { new SMParameter("Framing Member Cut Length") };
            library = Library();
            Serializer.SerializeXml(new SMConfig { Prefix = "F", Digits = 2, CompareParameters = byLength, SortParameters = byLength },
                Path.Combine(library, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-" + configFile));
            return members;
        }

        /// <summary>Each member has the wall's mark and is numbered by its length: stud 8 ft, plate 10 ft, brace 8.9 ft.</summary>
        private static void AssertMarkedByLength(FamilyInstance[] members)
        {
            Assert.All(members, m => Assert.Equal("W1", m.LookupParameter("FM HostMemberSortMark").AsString()));
            Assert.Equal(new[] { "F01", "F03", "F02" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
        }

        [Fact]
        public void SortMarkFramingAndPart_GivesTheFrameMembersTheWallsMark_AndNumbersThem()
        {
            var doc = new Document();
            FamilyInstance[] members = MarkableFrame(doc, "FM SortMark-ByID.xml", out string library);

            Result result = InTransaction(doc, () => FramingSortMarkUtils.SortMarkFramingAndPart(doc, library, FramingSortMarkUtils.FrameSortType.ById, false, "Mark", ValidFrameHostTypes.GetValidFrameHostTypes()));

            Assert.Equal(Result.Succeeded, result);
            AssertMarkedByLength(members);
        }

        [Fact]
        public void MarkAllFramesByNumberingSetup_TheDefaultSetupMarksAndNumbersTheFramesByWallMark()
        {
            var doc = new Document();
            FamilyInstance[] members = MarkableFrame(doc, "FM SortMark.xml", out string library);

            Result result = InTransaction(doc, () => new SortMarkAllFramesByNumberingSetup(doc, library).SortMark("Mark"));

            Assert.Equal(Result.Succeeded, result);
            AssertMarkedByLength(members);
        }
    }
}
