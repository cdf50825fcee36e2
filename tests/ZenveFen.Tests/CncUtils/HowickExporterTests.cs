/*
 * Builds a wall frame of members, runs the exporter that HowickExporterFactory.Create returns, and
 * reads the job file back. ExportData receives the starting path by ref and hands back the path it
 * actually wrote. That path gains a suffix from the members' flange thickness, and its extension
 * follows the frame's file format. The frame's GetCncCommandInfo delegate has to be set before the
 * export, because it supplies the text written for each operation. The tests pin the line layout,
 * the ordering and clamping of operations, and the decimal format whatever the locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CncUtils.HowickV2;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using static ZenveFen.Tests.CncUtils.StandInCncFrame;

namespace ZenveFen.Tests.CncUtils
{
    /// <summary>
    /// The Howick job file: UNIT, PROFILE and FRAMESET lines, then a COMPONENT line a member with
    /// its sort mark, label, quantity, length and its operations in order, one file a flange thickness.
    /// </summary>
    public class HowickExporterTests
    {
        [Fact]
        public void ExportData_WritesTheFrameMembersWithTheirOperationsInOrder()
        {
            // "P-7" is the project number that the FRAMESET line writes after the frame's sort
            // mark W1.
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            // The section's 0.95 thickness is the suffix the exporter adds to the file name,
            // turning Wall_W1 into Wall_W1-0.95.
            FamilySymbol c89 = Section(document, "C89", 0.95);
            // P1's operations are given out of order, one of them at -5 and one labelled "none".
            // The expected line shows them sorted by distance, the -5 dimple written at 0.00 and
            // the "none" entry left out. The horizontal plate is written NORMAL at 3000.00, and
            // the vertical stud from z 0 to 2400 is written INVERTED at 2400.00.
            var members = new List<CNCElement>
            {
                CncMember(wall, Member(document, c89, XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Bottom Plate"),
                    (2990, "DIMPLE"), (1500, "none"), (-5, "DIMPLE"), (1500, "SWAGE")),
                CncMember(wall, Member(document, c89, new XYZ(500, 0, 0), new XYZ(500, 0, 2400), "S1", "Stud"), (45, "LIP_CUT")),
            };
            CNCElementCollection frame = Frame(wall, CncExportFileFormat.CreateNew);
            // The delegate decides each operation's text: DimpleOrIndentOrHoleXy is written as
            // "DIMPLE" and every other command under its enum name.
            frame.GetCncCommandInfo = command => new CncCommandInfo(command, command == CncCommand.DimpleOrIndentOrHoleXy ? "DIMPLE" : command.ToString(), 0, 0, 0);
            string folder = NewExportFolder();
            // The .txt name is only a starting point; the exporter rewrites it through the ref
            // argument.
            string filePath = Path.Combine(folder, "Wall_W1.txt");

            // filePath is passed by ref so the assertion below can check the name the exporter
            // settled on.
            HowickExporterFactory.Create(frame, CncType.Howick, document, null, false, false).ExportData(members, ref filePath, folder, CncType.Howick);

            // CreateNew keeps the .txt extension and adds only the thickness suffix.
            Assert.Equal(Path.Combine(folder, "Wall_W1-0.95.txt"), filePath);
            Assert.Equal(new[]
            {
                "UNIT,MILLIMETRE",
                "PROFILE,DEFAULT_PROFILE",
                "FRAMESET,W1,P-7",
                "COMPONENT,P1,NORMAL,1,3000.00,DIMPLE,0.00,SWAGE,1500.00,DIMPLE,2990.00",
                "COMPONENT,S1,INVERTED,1,2400.00,LIP_CUT,45.00",
            }, File.ReadAllLines(filePath));
        }

        // A configuration that names no file format (its default) writes the CSV file of the saw.
        [Fact]
        public void ExportData_WithNoFileFormatSet_WritesACsvFile()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            var members = new List<CNCElement> { CncMember(wall, Member(document, Section(document, "C89", 0.95), XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Bottom Plate")) };
            // default(CncExportFileFormat) is the enum's zero value, which is what an unset
            // configuration holds.
            CNCElementCollection frame = Frame(wall, default(CncExportFileFormat));
            frame.GetCncCommandInfo = command => new CncCommandInfo(command, command.ToString(), 0, 0, 0);
            string folder = NewExportFolder();
            string filePath = Path.Combine(folder, "Wall_W1.txt");

            HowickExporterFactory.Create(frame, CncType.Howick, document, null, false, false).ExportData(members, ref filePath, folder, CncType.Howick);

            // The same starting name comes back with .csv in place of .txt.
            Assert.Equal(Path.Combine(folder, "Wall_W1-0.95.csv"), filePath);
        }

        // On a machine whose locale writes a decimal comma the values keep their point, since the comma parts the fields.
        [Fact]
        public void ExportData_OnADecimalCommaLocale_WritesTheValuesWithADecimalPoint()
        {
            Document document = Project("P-7");
            Wall wall = Wall(document, "W1");
            var members = new List<CNCElement> { CncMember(wall, Member(document, Section(document, "C89", 0.95), XYZ.Zero, new XYZ(3000, 0, 0), "P1", "Bottom Plate"), (1500, "SWAGE")) };
            CNCElementCollection frame = Frame(wall, CncExportFileFormat.CreateNew);
            frame.GetCncCommandInfo = command => new CncCommandInfo(command, command.ToString(), 0, 0, 0);
            string folder = NewExportFolder();
            string filePath = Path.Combine(folder, "Wall_W1.txt");
            // The current culture is saved so it can be restored even if the export throws;
            // otherwise de-DE would stay on the thread for the tests that run after.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes 1500,00, which would add a field to the comma-separated line.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                HowickExporterFactory.Create(frame, CncType.Howick, document, null, false, false).ExportData(members, ref filePath, folder, CncType.Howick);
            }
            finally
            {
                // Restored in finally, before the assertion, so a failing assertion also leaves
                // the culture as it was.
                CultureInfo.CurrentCulture = culture;
            }

            // Index 3 is the first COMPONENT line, after UNIT, PROFILE and FRAMESET; 3000.00 and
            // 1500.00 keep their points.
            Assert.Equal("COMPONENT,P1,NORMAL,1,3000.00,SWAGE,1500.00", File.ReadAllLines(filePath)[3]);
        }
    }
}
