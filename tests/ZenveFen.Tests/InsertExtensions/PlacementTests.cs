/*
 * Checks three placement pieces: the face normal a hanger needs, taken from its
 * connection-rotation parameter; the length line of a framing host; and how
 * FabricationParameterSetter copies rod lengths, rod coordinates and ancillary rod lengths into
 * named parameters of a fabrication part.
 */
using System;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.Extentions.MEP.Common;
using ZenveFen.Revit.InsertExtensions.Insertion.Fabrication;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.InsertExtensions
{
    public class PlacementTests
    {
        private static FamilySymbol Hanger(params Parameter[] parameters)
        {
            var symbol = new FamilySymbol(new Family());
            foreach (var parameter in parameters) symbol.AddParameter(parameter);
            return symbol;
        }

        /// <summary>
        /// Stored as a double; the type defaults to Angle, so a test can build one of another type
        /// and see it ignored.
        /// </summary>
        private static Parameter Angle(string name, double value, ParameterType type = ParameterType.Angle)
        {
            var parameter = new Parameter(name, StorageType.Double, value);
            parameter.Definition.ParameterType = type;
            return parameter;
        }

        [Fact]
        public void GetNeededFaceNormal_TurnsTheFacingByTheHangersConnectionAngle_LessAQuarterTurn()
        {
            XYZ facing = XYZ.BasisY, hand = XYZ.BasisX;

            var square = new FamilyPlacementDatumModelInstance(Hanger(Angle(HangersManager.ConnectionRotated_ParameterName, Math.PI / 2)));
            var unset = new FamilyPlacementDatumModelInstance(Hanger());
            var notAnAngle = new FamilyPlacementDatumModelInstance(Hanger(Angle(HangersManager.ConnectionRotated_ParameterName, Math.PI / 2, ParameterType.Invalid)));

            // Turning the facing Y a quarter turn about the hand X gives Z. A π/2 connection angle
            // gives the same as the static base method, while a missing parameter or one whose
            // type is not Angle leaves the facing Y unchanged.
            Assert.True(square.GetNeededFaceNormal(facing, hand).IsAlmostEqualTo(XYZ.BasisZ));
            Assert.True(FamilyPlacementDatumModel.GetNeededFaceNormal(facing, hand).IsAlmostEqualTo(XYZ.BasisZ));
            Assert.True(unset.GetNeededFaceNormal(facing, hand).IsAlmostEqualTo(XYZ.BasisY));
            Assert.True(notAnAngle.GetNeededFaceNormal(facing, hand).IsAlmostEqualTo(XYZ.BasisY));
        }

        [Fact]
        public void AFramingHostsLengthLine_LiesInThePlaneOfItsJustifiedLine_AsWithTopByProject()
        {
            // A 200x300 member along X, its location line through its centre (Y and Z justification Center).
            var document = new Document();
            FamilyInstance beam = StandInFraming.Member(document, StandInFraming.FramingType(document, 200, 300), XYZ.Zero, new XYZ(20, 0, 0));
            beam.AddParameter(new Parameter(BuiltInParameter.Y_JUSTIFICATION, StorageType.Integer, 1));
            beam.AddParameter(new Parameter(BuiltInParameter.Z_JUSTIFICATION, StorageType.Integer, 1));

            // Called once with true and once without it. Both lines must have the same Y at each
            // end, and -100 mm is half of the 200 passed to FramingType, on the negative Y side.
            Line byProject = ElementHost.GetObjectHost(beam, true).LengthCurve;
            Line byInstance = ElementHost.GetObjectHost(beam).LengthCurve;

            // Both flatten it onto the plane through the line moved by the justification, half the width aside.
            Assert.Equal(-100 * StandInFraming.Mm, byProject.GetEndPoint(0).Y, 6);
            Assert.Equal(byProject.GetEndPoint(0).Y, byInstance.GetEndPoint(0).Y, 6);
            Assert.Equal(byProject.GetEndPoint(1).Y, byInstance.GetEndPoint(1).Y, 6);
        }

        [Fact]
        public void FabricationParameterSetter_WritesThePlacedFixityRodBeforeTheOutlineRod_AndEachRodFromOne()
        {
            var hanger = new FabricationPart { RodInfo = new FabricationRodInfo() };
            // Rod 1 sits at (1,2,3) with length 4 and rod 2 at (5,2,3) with length 6; the
            // numbering in the parameter names starts from 1.
            hanger.RodInfo.AddRod(new XYZ(1, 2, 3), 4);
            hanger.RodInfo.AddRod(new XYZ(5, 2, 3), 6);
            // The outline rod carries 2 and the fixity rod 3. Total Length must get the fixity
            // rod's 3 and Unistrut Length the outline rod's 2, even though the outline rod is
            // added first.
            hanger.AddAncillaryUsage(new FabricationAncillaryUsage(FabricationAncillaryType.EQOutlineRod, FabricationAncillaryUsageType.HasBeenPlaced, 2));
            hanger.AddAncillaryUsage(new FabricationAncillaryUsage(FabricationAncillaryType.EQFixityRod, FabricationAncillaryUsageType.HasBeenPlaced, 3));
            // Each target parameter is added beforehand with 0, so the values read back below can
            // only come from the setter.
            foreach (var name in new[] { "Total Length", "Unistrut Length", "1 Rod Length", "2 Rod Length" })
                hanger.AddParameter(new Parameter(name, StorageType.Double, 0d));
            hanger.AddParameter(new Parameter("2 Rod Coordinates", StorageType.String, ""));

            new FabricationParameterSetter().SetParameters(hanger);

            Assert.Equal(3, hanger.LookupParameter("Total Length").AsDouble());
            Assert.Equal(2, hanger.LookupParameter("Unistrut Length").AsDouble());
            Assert.Equal(4, hanger.LookupParameter("1 Rod Length").AsDouble());
            Assert.Equal(6, hanger.LookupParameter("2 Rod Length").AsDouble());
            // The expected text is the point's ToString with its surrounding parentheses trimmed
            // off.
            Assert.Equal(new XYZ(5, 2, 3).ToString().Trim('(', ')'), hanger.LookupParameter("2 Rod Coordinates").AsString());
        }
    }
}
