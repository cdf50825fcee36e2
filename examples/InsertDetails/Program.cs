/*
 * Builds a Revit document with two walls in a T, each with a timber bottom plate, and a
 * PointEndFaces rule that places the bracket symbol at end joins of structural framing. For each
 * plate it wires a ConnectionFinderByRule and an IntersectionsFinder into a DetailsLayouter, wraps
 * that in a DetailInserter, and prints every insertion it yields. The walls are made in one
 * transaction and all insertions in a second one, committed after the last plate.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Insertion.Inserters;
using ZenveFen.Revit.InsertExtensions.Intersections;
using ZenveFen.Revit.InsertExtensions.Model;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Searching.ElementSearchers;

namespace InsertDetails
{
    /// <summary>
    /// InsertDetails: does the caller's part of the detail insertion (010), which nothing in the
    /// project starts. On a stand-in project of two framed walls meeting in a T, each framed by a
    /// bottom plate, it builds a DetailInserter for a smart-detail rule (a bracket at the end joins of
    /// framing members) over a DetailsLayouter with the IntersectionsFinder and the
    /// ConnectionFinderByRule, runs it on each plate and prints the details that it inserted.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Document document = new Document("Stand-in project");
            FamilySymbol timber = Symbol(document, "Timber", "45x145", BuiltInCategory.OST_StructuralFraming);
            // Timber sizes are in feet, 45 / 304.8 ≈ 0.148 ft; the bracket symbol gets no
            // parameters.
            timber.AddParameter(new Parameter("b", StorageType.Double, 45 / 304.8));
            timber.AddParameter(new Parameter("h", StorageType.Double, 145 / 304.8));
            FamilySymbol bracket = Symbol(document, "Bracket", "Angle", BuiltInCategory.OST_StructConnections);
            var plates = new List<FamilyInstance>();
            using (Transaction transaction = new Transaction(document, "Stand-in walls"))
            {
                transaction.Start();
                plates.Add(FramedWall(document, timber, XYZ.Zero, new XYZ(10, 0, 0)));
                // The second wall starts at (5, 0, 0), the midpoint of the first, so the end of
                // its plate lies on the first plate's line.
                plates.Add(FramedWall(document, timber, new XYZ(5, 0, 0), new XYZ(5, 8, 0)));
                transaction.Commit();
            }

            var rule = new PointEndFaces();
            rule.ConnTypeSettings.ConnectionType = ConnectionType.StrFramingJoins;
            rule.ConnTypeSettings.ConnectionDirection = ConnectionDirection.EndConnection;
            rule.ConnTypeSettings.Category = BuiltInCategory.OST_StructuralFraming;
            rule.ConnTypeSettings.MaximalSearchingDistance = 0.5;
            rule.XAxis.LayoutDirection = LayoutDirection.ConnectionEnds;
            // The rule inserts the bracket symbol made above, named by its integer element id.
            rule.DetailSettings.FamilySymbolID = bracket.Id.IntegerValue;

            using (Transaction transaction = new Transaction(document, "Insert details"))
            {
                transaction.Start();
                foreach (FamilyInstance plate in plates)
                {
                    ElementHost host = ElementHost.GetObjectHost(plate);
                    // The first callback gives the unit vector from mainHost.Center to the point,
                    // e.g. (0, 1, 0) for a point 3 ft from it along +Y; of the others, one ignores
                    // its arguments and two return their input unchanged.
                    var connectionFinder = new ConnectionFinderByRule(host, rule,
                        (mainLine, otherLine, point, mainHost) => (point - mainHost.Center).Normalize(),
                        (ends, sideConnections, searchingDirections) => { },
                        (ends, settings) => ends, (connections, settings) => connections);
                    var intersectionsFinder = new IntersectionsFinder(host, rule,
                        new ElementByBoundingBoxSearcher(host, document, rule.ConnTypeSettings, Transform.Identity, document));
                    var inserter = new DetailInserter(host, new DetailsLayouter(host, rule, intersectionsFinder, connectionFinder));
                    // The header prints before the insertions, so a plate with no detail shows
                    // only its header.
                    Console.WriteLine("Plate " + plate.Id.IntegerValue + ":");
                    foreach (var insertion in inserter.InsertDetails(rule))
                        Console.WriteLine("  " + insertion.Detail.Name + " " + insertion.Detail.Id.IntegerValue + " on " + insertion.HostElementId.IntegerValue);
                }
                transaction.Commit();
            }
            return 0;
        }

        /// <summary>
        /// Adds a family and one symbol of it with the given category; any parameters are added by
        /// the caller afterwards, as for the timber.
        /// </summary>
        private static FamilySymbol Symbol(Document document, string familyName, string name, BuiltInCategory category)
        {
            Family family = new Family { Name = familyName };
            document.AddElement(family);
            FamilySymbol symbol = new FamilySymbol(family) { Name = name, Category = new Category(category) };
            document.AddElement(symbol);
            return symbol;
        }

        /// <summary>A wall 8 ft high from a to b, and its bottom plate along it.</summary>
        private static FamilyInstance FramedWall(Document document, FamilySymbol timber, XYZ a, XYZ b)
        {
            // The wall is added to the document but not returned; the plate, made on the same line
            // with a null level as a beam, is what the caller keeps.
            document.AddElement(new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(a, b)), Width = 0.5, Height = 8 });
            return document.Create.NewFamilyInstance(Line.CreateBound(a, b), timber, null, StructuralType.Beam);
        }
    }
}
