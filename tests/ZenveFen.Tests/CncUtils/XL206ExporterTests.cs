/*
 * Drives XL206Exporter and RoyalAmsXL206Exporter over small frames built with the StandInCncFrame
 * helpers, then reads back the CSV files they write. Each test makes a document with project
 * number P-7, a host carrying its sort mark, and members given in millimetres. It wraps the
 * members with CncMember and passes them to ExportData, together with a file path by ref and the
 * export folder. The checks cover what ExportData leaves in that path and in the folder. The
 * written file's name takes the flange thickness in place of the .txt extension, and the frame's
 * file format decides whether a later export replaces the file or extends it.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;
using ZenveFen.CncUtils.Royal_AMS_XL206;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using static ZenveFen.Tests.CncUtils.StandInCncFrame;

namespace ZenveFen.Tests.CncUtils
{
    /// <summary>
    /// The Royal AMS XL206 file: a DETAILS line with the frame's sort mark and the project number,
    /// then a COMPONENT line a member with its sort mark, section, member type, label, quantity,
    /// length and its operations at their distances, one file a flange thickness.
    /// </summary>
    public class XL206ExporterTests
    {
        [Fact]
        public void ExportData_WritesTheFrameMembersWithTheirLengthsAndOperations_OneFileAFlangeThickness()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            FamilySymbol c89 = Section(document, "C89", 0.95);
            FamilySymbol c89Heavy = Section(document, "C89H", 1.15);
            // P1's five operations come back sorted by distance, and the repeated (10, DIMPLE) is
            // written once. At 1500, SWAGE comes before NOTCH in the output, although NOTCH was
            // given first. The fourth stud has no sort mark, and it appears in neither file.
            var members = new List<CNCElement>
            {
                CncMember(wall, Member(document, c89, XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Bottom Plate"),
                    (2990, "DIMPLE"), (1500, "NOTCH"), (10, "DIMPLE"), (1500, "SWAGE"), (10, "DIMPLE")),
                CncMember(wall, Member(document, c89, new XYZ(500, 0, 0), new XYZ(500, 0, 2400), "S1", "Stud"), (45, "LIP_CUT")),
                CncMember(wall, Member(document, c89Heavy, new XYZ(1500, 0, 0), new XYZ(1500, 0, 2400), "S2", "Stud"), (1200, "SERVICE")),
                CncMember(wall, Member(document, c89, new XYZ(2500, 0, 0), new XYZ(2500, 0, 2400), null, "Stud"), (100, "DIMPLE")),
            };
            string folder = NewExportFolder();
            // This .txt path serves only as a base: ExportData replaces its extension with
            // "-<tf>.csv", where tf is the flange thickness in mm, giving one file per thickness.
            string filePath = Path.Combine(folder, "Wall_W1.txt");

            new XL206Exporter(Frame(wall, CncExportFileFormat.CreateNew)).ExportData(members, ref filePath, folder, CncType.AMS_XL206);

            // After the call, the ref path names the 1.15 file, which belongs to the heavier C89H
            // section and holds only S2.
            Assert.Equal(Path.Combine(folder, "Wall_W1-1.15.csv"), filePath);
            // The plate is written NORMAL and the studs INVERTED. Lengths come from the member
            // lines (3000 and 2400 mm) and are written with two decimals.
            Assert.Equal(new[]
            {
                "DETAILS,W1,P-7",
                "COMPONENT,P1,C89,Bottom Plate,NORMAL,1,3000.00,DIMPLE,10.00,SWAGE,1500.00,NOTCH,1500.00,DIMPLE,2990.00",
                "COMPONENT,S1,C89,Stud,INVERTED,1,2400.00,LIP_CUT,45.00",
            }, File.ReadAllLines(Path.Combine(folder, "Wall_W1-0.95.csv")));
            Assert.Equal(new[]
            {
                "DETAILS,W1,P-7",
                "COMPONENT,S2,C89H,Stud,INVERTED,1,2400.00,SERVICE,1200.00",
            }, File.ReadAllLines(filePath));
        }

        [Fact]
        public void ExportData_InAppendMode_AddsTheNextFrameToTheFile_UnderItsFirstHeader()
        {
            Document document = Project("P-7");
            FamilySymbol c89 = Section(document, "C89", 0.95);
            Wall first = Wall(document, "W1");
            Wall second = Wall(document, "W2");
            string folder = NewExportFolder();
            string filePath = Path.Combine(folder, "Walls.txt");
            // Both calls start from the same base path, so both exports resolve to the same
            // Walls-0.95.csv.
            string secondFilePath = filePath;

            new XL206Exporter(Frame(first, CncExportFileFormat.Append)).ExportData(
                new List<CNCElement> { CncMember(first, Member(document, c89, XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Top Plate"), (10, "DIMPLE")) },
                ref filePath, folder, CncType.AMS_XL206);
            new XL206Exporter(Frame(second, CncExportFileFormat.Append)).ExportData(
                new List<CNCElement> { CncMember(second, Member(document, c89, XYZ.Zero, new XYZ(1200, 0, 0), "P2", "Top Plate"), (20, "DIMPLE")) },
                ref secondFilePath, folder, CncType.AMS_XL206);

            Assert.Equal(filePath, secondFilePath);
            // Only the first frame's DETAILS line heads the file; W2 adds its COMPONENT line
            // without a header of its own.
            Assert.Equal(new[]
            {
                "DETAILS,W1,P-7",
                "COMPONENT,P1,C89,Top Plate,NORMAL,1,3000.00,DIMPLE,10.00",
                "COMPONENT,P2,C89,Top Plate,NORMAL,1,1200.00,DIMPLE,20.00",
            }, File.ReadAllLines(Path.Combine(folder, "Walls-0.95.csv")));
        }

        // Exporting again in create-new mode replaces the file whole, its DETAILS header too.
        [Fact]
        public void ExportData_InCreateNewModeOverAnEarlierFile_WritesTheFileWithItsHeader()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            FamilySymbol c89 = Section(document, "C89", 0.95);
            string folder = NewExportFolder();
            string filePath = Path.Combine(folder, "Wall_W1.txt");
            string secondFilePath = filePath;

            new XL206Exporter(Frame(wall, CncExportFileFormat.CreateNew)).ExportData(
                new List<CNCElement> { CncMember(wall, Member(document, c89, XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Top Plate"), (10, "DIMPLE")) },
                ref filePath, folder, CncType.AMS_XL206);
            // Same wall and same base path: the second export's P2 replaces P1 rather than joining
            // it.
            new XL206Exporter(Frame(wall, CncExportFileFormat.CreateNew)).ExportData(
                new List<CNCElement> { CncMember(wall, Member(document, c89, XYZ.Zero, new XYZ(1200, 0, 0), "P2", "Top Plate"), (20, "DIMPLE")) },
                ref secondFilePath, folder, CncType.AMS_XL206);

            Assert.Equal(new[]
            {
                "DETAILS,W1,P-7",
                "COMPONENT,P2,C89,Top Plate,NORMAL,1,1200.00,DIMPLE,20.00",
            }, File.ReadAllLines(secondFilePath));
        }

        [Fact]
        public void ExportData_OfAFrameWithoutMembers_WritesNoFile()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            string folder = NewExportFolder();
            string filePath = Path.Combine(folder, "Wall_W1.txt");

            // With an empty member list, the ref path stays as given and nothing is created in the
            // folder.
            new XL206Exporter(Frame(wall, CncExportFileFormat.CreateNew)).ExportData(new List<CNCElement>(), ref filePath, folder, CncType.AMS_XL206);

            Assert.Equal(Path.Combine(folder, "Wall_W1.txt"), filePath);
            Assert.Empty(Directory.GetFiles(folder));
        }

        // A configuration that names no file format (its default) writes a new CSV file.
        [Fact]
        public void ExportData_WithNoFileFormatSet_WritesANewCsvFile()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            var members = new List<CNCElement> { CncMember(wall, Member(document, Section(document, "C89", 0.95), XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Bottom Plate")) };
            string folder = NewExportFolder();
            string filePath = Path.Combine(folder, "Wall_W1.txt");

            // The enum's default value is passed here, and the path still gets the thickness and
            // .csv ending of a new file.
            new XL206Exporter(Frame(wall, default(CncExportFileFormat))).ExportData(members, ref filePath, folder, CncType.AMS_XL206);

            Assert.Equal(Path.Combine(folder, "Wall_W1-0.95.csv"), filePath);
        }

        // The Royal AMS line's start and end coordinates are in the unit of its length and width: inches in an imperial document.
        [Fact]
        public void RoyalAmsExportData_OfATrussInAnImperialDocument_WritesTheCoordinatesInInches()
        {
            Document document = Project("P-7");
            // With imperial display units, the figures come out in inches with three decimals,
            // against the two decimals of the millimetre files above.
            document.DisplayUnitSystem = DisplayUnit.IMPERIAL;
            Truss truss = new Truss { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(2540 * Mm, 0, 0))) };
            truss.AddParameter(new Parameter("FM SortMark", StorageType.String, "T1"));
            document.AddElement(truss);
            // B1 runs from 254 to 2540 mm, which is 10 to 100 inches, so its length is 2286 mm, or
            // 90 inches. Its DIMPLE at 254 mm becomes 10.000.
            var members = new List<CNCElement> { CncMember(truss, Member(document, Section(document, "C89", 0.95), new XYZ(254, 0, 0), new XYZ(2540, 0, 0), "B1", "Bottom Chord"), (254, "DIMPLE")) };
            string folder = NewExportFolder();
            string filePath = Path.Combine(folder, "Truss_T1.txt");

            // Besides the frame, this exporter takes the truss itself. The ref path is read back
            // directly below, so after the call it names the written file.
            new RoyalAmsXL206Exporter(Frame(truss, CncExportFileFormat.CreateNew), truss).ExportData(members, ref filePath, folder, CncType.AMS_XL206);

            // After the quantity, the fields read: length 90, start 10,0, end 100,0, and then
            // 1.614, which is the section's 41 mm b in inches (41 / 25.4).
            Assert.Equal(new[]
            {
                "DETAILS,T1,P-7",
                "COMPONENT,B1,C89,Bottom Chord,NORMAL,1,90.000,10.000,0.000,100.000,0.000,1.614,DIMPLE,10.000",
            }, File.ReadAllLines(filePath));
        }
    }
}
