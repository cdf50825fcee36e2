using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.Geometry;

namespace ZenveFen.Tests.CncUtils
{
    /// <summary>
    /// A stand-in wall frame for the CNC exporters: a wall 3 m long on X with its sort mark, and
    /// steel members of a given flange thickness with theirs.
    /// </summary>
    internal static class StandInCncFrame
    {
        public const double Mm = 1 / 304.8;

        public static Document Project(string projectNumber)
        {
            Document document = new Document();
            document.ProjectInformation.Number = projectNumber;
            return document;
        }

        public static Wall Wall(Document document, string sortMark)
        {
            Wall wall = new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(3000 * Mm, 0, 0))) };
            wall.AddParameter(new Parameter("FM SortMark", StorageType.String, sortMark));
            document.AddElement(wall);
            return wall;
        }

        /// <summary>A steel section of the name with the flange thickness tf (mm), and what its members are used as.</summary>
        public static FamilySymbol Section(Document document, string name, double tfMm, string usage = null)
        {
            Family family = new Family { Name = "C-Section" };
            document.AddElement(family);
            FamilySymbol symbol = new FamilySymbol(family) { Name = name, Category = new Category(BuiltInCategory.OST_StructuralFraming) };
            symbol.AddParameter(new Parameter("b", StorageType.Double, 41 * Mm));
            symbol.AddParameter(new Parameter("h", StorageType.Double, 89 * Mm));
            symbol.AddParameter(new Parameter("tf", StorageType.Double, tfMm * Mm));
            symbol.AddParameter(new Parameter("Usage", StorageType.String, usage));
            document.AddElement(symbol);
            return symbol;
        }

        /// <summary>A member from a to b (mm) with its sort mark and framing member type.</summary>
        public static FamilyInstance Member(Document document, FamilySymbol section, XYZ aMm, XYZ bMm, string sortMark, string memberType)
        {
            using (Transaction transaction = new Transaction(document, "member"))
            {
                transaction.Start();
                FamilyInstance member = document.Create.NewFamilyInstance(Line.CreateBound(aMm * Mm, bMm * Mm), section, null, StructuralType.Beam);
                if (sortMark != null)
                {
                    member.AddParameter(new Parameter("FM SortMark", StorageType.String, sortMark));
                }
                member.AddParameter(new Parameter("Framing Member Type", StorageType.String, memberType));
                transaction.Commit();
                return member;
            }
        }

        /// <summary>The member as the exporters take it, with its operations at the distances (mm).</summary>
        public static CNCElement CncMember(Element frameHost, FamilyInstance member, params (double distanceMm, string command)[] commands)
        {
            CNCElement cncElement = new CNCElement(member, member.GetLocationCurveCurve()) { ParentElement = frameHost };
            cncElement.RawCommandsAndDistances = new List<Tuple<double, string>>();
            foreach (var (distanceMm, command) in commands)
            {
                cncElement.RawCommandsAndDistances.Add(new Tuple<double, string>(distanceMm * Mm, command));
            }
            return cncElement;
        }

        /// <summary>The frame of the host, in a session with its document open.</summary>
        public static CNCElementCollection Frame(Element frameHost, CncExportFileFormat format)
        {
            UIApplication uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(frameHost.Document) };
            return new CNCElementCollection(frameHost) { _docHolder = new DocumentContainer(uiApp), exportFileFormat = format };
        }

        public static string NewExportFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ZenveFenCnc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
