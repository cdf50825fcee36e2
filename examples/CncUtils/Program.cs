/*
 * Builds a Revit document in memory holding one truss of five C89 members, exports that truss for
 * a HowickV2 machine, then echoes every file found under the output folder. Main calls C89 once
 * for the section and AddMember once per member, each member in its own transaction, and runs the
 * export only after all five are added. The exit code is 1 when ExportTruss returns false, with
 * nothing listed, and 0 otherwise.
 */
using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.CncUtils;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;

namespace CncUtilsExample
{
    /// <summary>
    /// CncUtils [FOLDER]
    /// Makes a stand-in project holding a truss T1, 4000 x 1000 mm, of a bottom chord, two top chords
    /// and two 500 mm webs (C89 steel sections), exports it through CncExporter to a HowickV2 machine
    /// into FOLDER (a new folder under the temp folder by default), and prints each file it wrote
    /// with its lines.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Feet per millimetre, as Revit lengths are in feet: 4000 * Mm = 4000 / 304.8 ≈ 13.12 ft.
        /// </summary>
        private const double Mm = 1 / 304.8;

        public static int Main(string[] args)
        {
            // Without an argument the name carries the time to the second, so each run gets a new
            // folder; a given folder may already exist, and CreateDirectory then leaves it and its
            // files in place.
            string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "CncUtils_" + DateTime.Now.ToString("yyyyMMddHHmmss"));
            Directory.CreateDirectory(folder);

            Document document = new Document();
            document.ProjectInformation.Number = "P-1";
            Truss truss = new Truss { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(4000 * Mm, 0, 0))) };
            truss.AddParameter(new Parameter("FM SortMark", StorageType.String, "T1"));
            document.AddElement(truss);
            FamilySymbol c89 = C89(document);
            AddMember(document, truss, c89, "B1", TrussMemberType.BottomChord, "Bottom Chord", 0, 0, 4000, 0);
            // The top chords meet at (2000, 1000), and each web's top at z = 500 lies on a top
            // chord, e.g. T1 at x = 1000 rises 1000 * 1000 / 2000 = 500.
            AddMember(document, truss, c89, "T1", TrussMemberType.TopChord, "Top Chord", 0, 0, 2000, 1000);
            AddMember(document, truss, c89, "T2", TrussMemberType.TopChord, "Top Chord", 2000, 1000, 4000, 0);
            AddMember(document, truss, c89, "W1", TrussMemberType.Web, "Web", 1000, 0, 1000, 500);
            AddMember(document, truss, c89, "W2", TrussMemberType.Web, "Web", 3000, 0, 3000, 500);

            var config = new CncConfig { CNC_Type = CncType.HowickV2 };
            config.CncCommands.Add(new CncCommandInfo(CncCommand.DimpleOrIndentOrHoleXy, "DIMPLE", 0, 0, 0));
            // The active UI document wraps the document that holds the truss.
            var uiApp = new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(document) };
            if (!new CncExporter(uiApp, customExportPath: folder).ExportTruss(truss, config, CncType.HowickV2))
            {
                Console.Error.WriteLine("The truss was not exported.");
                return 1;
            }
            // AllDirectories lists files in subfolders too, along with any that were in a given
            // folder before the export.
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                Console.WriteLine(file);
                foreach (string line in File.ReadAllLines(file))
                {
                    Console.WriteLine("    " + line);
                }
            }
            return 0;
        }

        /// <summary>A C89 steel section: 89 mm high, 41 mm wide, 0.95 mm thick.</summary>
        private static FamilySymbol C89(Document document)
        {
            Family family = new Family { Name = "C-Section" };
            document.AddElement(family);
            FamilySymbol symbol = new FamilySymbol(family) { Name = "C89", Category = new Category(BuiltInCategory.OST_StructuralFraming) };
            // Section sizes are stored in feet: 89 * Mm ≈ 0.292 ft.
            symbol.AddParameter(new Parameter("h", StorageType.Double, 89 * Mm));
            symbol.AddParameter(new Parameter("b", StorageType.Double, 41 * Mm));
            symbol.AddParameter(new Parameter("tf", StorageType.Double, 0.95 * Mm));
            document.AddElement(symbol);
            return symbol;
        }

        /// <summary>A member of the truss from (x1, z1) to (x2, z2) in its plane (mm), with its sort mark.</summary>
        private static void AddMember(Document document, Truss truss, FamilySymbol section, string sortMark, TrussMemberType memberType,
            string framingMemberType, double x1, double z1, double x2, double z2)
        {
            using (Transaction transaction = new Transaction(document, "member"))
            {
                transaction.Start();
                // The mm points are scaled to feet, e.g. (2000, 0, 1000) * Mm ≈ (6.56, 0, 3.28);
                // the level is null and the member is a beam.
                FamilyInstance member = document.Create.NewFamilyInstance(
                    Line.CreateBound(new XYZ(x1, 0, z1) * Mm, new XYZ(x2, 0, z2) * Mm), section, null, StructuralType.Beam);
                member.AddParameter(new Parameter("FM SortMark", StorageType.String, sortMark));
                // Every member names "T1", the truss's own sort mark set in Main, as its host; the
                // top chord T1 also has "T1" as its own mark.
                member.AddParameter(new Parameter("FM HostMemberSortMark", StorageType.String, "T1"));
                member.AddParameter(new Parameter("Framing Member Type", StorageType.String, framingMemberType));
                truss.AddMember(member.Id, memberType);
                transaction.Commit();
            }
        }
    }
}
