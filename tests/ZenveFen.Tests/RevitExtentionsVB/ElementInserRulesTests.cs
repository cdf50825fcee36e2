/*
 * Tests two ElementInserRules rules: the face rule, which places a detail at each end face of a
 * beam, and the column rule, which places one where a beam ends in a column. Each test builds
 * members in the document held by the test instance, hands the chosen hosts to a new rules object,
 * and runs the rule inside a transaction. It then reads the InsertedElementData, whose items pair
 * each placed detail with the host it was placed for. xUnit makes a new instance for each test, so
 * nothing added in one test reaches another.
 */
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters;
using ElementInserRules = ZenveFen.Revit.Extentions.VB.ElementInserRules;

namespace ZenveFen.Tests.RevitExtentionsVB
{
    public class ElementInserRulesTests
    {
        private readonly Document _doc = new Document();
        private readonly UIApplication _uiApp;
        /// <summary>
        /// Every detail type the tests add belongs to this one family; a beam naming a type it
        /// lacks gets no details.
        /// </summary>
        private readonly Family _detailFamily = new Family { Name = "Detail" };
        /// <summary>
        /// The type "T1", passed to both rules as their default detail type.
        /// </summary>
        private readonly FamilySymbol _detail;

        public ElementInserRulesTests()
        {
            _uiApp = new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(_doc) };
            _doc.AddElement(_detailFamily);
            _detail = AddDetailType("T1");
        }

        /// <summary>
        /// Registers the new type in the document, where a rule finds it by name even when it is
        /// added after the constructor, as in the face and column tests below.
        /// </summary>
        private FamilySymbol AddDetailType(string name)
        {
            var symbol = new FamilySymbol(_detailFamily) { Name = name, Category = new Category(BuiltInCategory.OST_StructConnections) };
            _doc.AddElement(symbol);
            return symbol;
        }

        /// <summary>
        /// A straight beam from start to end with box size (0, 0.5, 1); without detailType it
        /// carries no "Beam Detail Type" parameter at all.
        /// </summary>
        private FamilyInstance AddBeam(XYZ start, XYZ end, string detailType = null)
        {
            var beam = new FamilyInstance(null)
            {
                Location = new LocationCurve(Line.CreateBound(start, end)),
                BoxSize = new XYZ(0, 0.5, 1),
                StructuralType = StructuralType.Beam,
                Category = new Category(BuiltInCategory.OST_StructuralFraming),
            };
            if (detailType != null) beam.AddParameter(new Parameter("Beam Detail Type", StorageType.String, detailType));
            _doc.AddElement(beam);
            return beam;
        }

        private FamilyInstance AddColumn(XYZ point)
        {
            var column = new FamilyInstance(null)
            {
                Location = new LocationPoint(point),
                BoxSize = new XYZ(1, 1, 3),
                StructuralType = StructuralType.Column,
                Category = new Category(BuiltInCategory.OST_StructuralColumns),
            };
            _doc.AddElement(column);
            return column;
        }

        /// <summary>
        /// A new rules object and a new InsertedElementData on each run keep an earlier run in the
        /// same test from leaking related elements or results into this one.
        /// </summary>
        private InsertedElementData RunFaceRule(params Element[] hosts)
        {
            var rules = new ElementInserRules();
            rules.SetRelatedElements(_uiApp, hosts);
            var inserted = new InsertedElementData();
            FramingExtensions4D.FramingElementJobsTests.InTransaction(_doc, () => { rules.InsetElementsFaceLocationCurveIntersection_new(_uiApp, _detail, inserted, new RuleParameterSet()); return Autodesk.Revit.UI.Result.Succeeded; });
            return inserted;
        }

        /// <summary>
        /// Only the columns are passed as related elements; the beams never are, so the rule itself
        /// must find them in the document.
        /// </summary>
        private InsertedElementData RunColumnRule(params Element[] columns)
        {
            var rules = new ElementInserRules();
            rules.SetRelatedElements(_uiApp, columns);
            var inserted = new InsertedElementData();
            FramingExtensions4D.FramingElementJobsTests.InTransaction(_doc, () => { rules.InsetElementsColumnConnection_new(_uiApp, _detail, inserted, new RuleParameterSet()); return Autodesk.Revit.UI.Result.Succeeded; });
            return inserted;
        }

        [Fact]
        public void FaceRule_PutsADetailOnEachEndFaceOfTheBeam_TurnedToFaceUp()
        {
            var beam = AddBeam(new XYZ(0, 0, 0), new XYZ(10, 0, 0));

            var inserted = RunFaceRule(beam);

            Assert.Equal(2, inserted.Items.Count);
            var details = inserted.Items.Select(i => (FamilyInstance)i.InsertedElement).ToList();
            Assert.All(inserted.Items, i => Assert.Same(beam, i.RelatedElement));
            Assert.All(details, d => Assert.True(d.FacingOrientation.IsAlmostEqualTo(XYZ.BasisZ, 1e-6)));
            Assert.All(details, d => Assert.True(d.IsValidObject));
            var points = details.Select(d => ((LocationPoint)d.Location).Point.X).OrderBy(x => x).ToList();
            // Rounding to six places absorbs floating-point error, so the sorted x values match
            // the beam's ends at 0 and 10.
            Assert.Equal(new[] { 0.0, 10.0 }, points.Select(x => System.Math.Round(x, 6)));
        }

        [Fact]
        public void FaceRule_TakesTheTypeTheBeamNames_AndSkipsABeamNamingATypeTheFamilyLacks()
        {
            var t2 = AddDetailType("T2");
            var named = AddBeam(new XYZ(0, 0, 0), new XYZ(10, 0, 0), "T2");
            var missing = AddBeam(new XYZ(0, 5, 0), new XYZ(10, 5, 0), "Nope");

            var inserted = RunFaceRule(named, missing);

            // The beam naming "Nope" adds nothing, and it does not stop the other beam from
            // getting its two T2 details.
            Assert.Equal(2, inserted.Items.Count);
            Assert.All(inserted.Items, i => Assert.Same(named, i.RelatedElement));
            Assert.All(inserted.Items, i => Assert.Same(t2, ((FamilyInstance)i.InsertedElement).Symbol));
        }

        [Fact]
        public void ColumnRule_PutsADetailWhereABeamEndsInTheColumn_NotWhereABeamPassesThrough()
        {
            var column = AddColumn(new XYZ(10, 0, 0));
            // This beam ends at x = 10, the column's point; the next crosses x = 10 and runs on,
            // so only this one earns a detail.
            AddBeam(new XYZ(5, 0, 2), new XYZ(10, 0, 2));
            AddBeam(new XYZ(10, -5, 1), new XYZ(10, 5, 1));

            var inserted = RunColumnRule(column);

            var item = Assert.Single(inserted.Items);
            Assert.Same(column, item.RelatedElement);
            var detail = (FamilyInstance)item.InsertedElement;
            // Numerically x = 10 − 0.5, half the column's box width of 1, and z = 2 + 0.5, the
            // beam's level plus half its box height of 1.
            Assert.True(((LocationPoint)detail.Location).Point.IsAlmostEqualTo(new XYZ(9.5, 0, 2.5), 1e-6));
            Assert.Same(_detail, detail.Symbol);
        }

        [Fact]
        public void ColumnRule_ABeamThatFails_DoesNotKeepTheBeamsAfterItFromTheirDetails()
        {
            var column = AddColumn(new XYZ(10, 0, 0));
            var curved = AddBeam(new XYZ(0, 20, 2), new XYZ(5, 20, 2));
            // Swapping in an arc makes the first-added beam curved; the straight beam added after
            // it must still get its single detail.
            curved.Location = new LocationCurve(Arc.Create(new XYZ(0, 20, 2), new XYZ(5, 20, 2), new XYZ(2.5, 21, 2)));
            AddBeam(new XYZ(5, 0, 2), new XYZ(10, 0, 2));

            var item = Assert.Single(RunColumnRule(column).Items);
            Assert.Same(column, item.RelatedElement);
        }

        [Fact]
        public void ColumnRule_AboveTheColumnTop_TakesTheUpType_OrPlacesNothingWithoutOne()
        {
            // With H3 = 1.0 on the default type the first run places nothing; once "T1 UP", the
            // default's name plus " UP", exists, the second run places one detail of that type.
            _detail.AddParameter(new Parameter("H3", StorageType.Double, 1.0));
            var column = AddColumn(new XYZ(10, 0, 0));
            AddBeam(new XYZ(5, 0, 2), new XYZ(10, 0, 2));

            Assert.Empty(RunColumnRule(column).Items);

            var up = AddDetailType("T1 UP");
            var item = Assert.Single(RunColumnRule(column).Items);
            Assert.Same(up, ((FamilyInstance)item.InsertedElement).Symbol);
        }
    }
}
