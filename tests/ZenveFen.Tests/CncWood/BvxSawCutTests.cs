/*
 * Builds BVX saw cuts from MachineOperation values with the two CreateOperation factories. The
 * tests check that radians become degrees and feet become millimetres: PI/6 gives 30, and 2.5 ft
 * gives 2.5 × 304.8 = 762. Version 2.1.0 is checked for its orientation rule and for surviving an
 * XmlSerializer round trip. Version 2.1.2 is checked for where the angle, bevel and distance end
 * up, and for returning null when given null.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace ZenveFen.Tests.CncWood
{
    public class BvxSawCutTests
    {
        [Fact]
        public void SawCut210_IsVerticalOnlyAtTheStart_InDegreesAndMillimetres_AndReadsBackFromItsXml()
        {
            var doc = new Document("BVX");
            // Angle PI/6 gives 30°, Bevel PI/2 gives 90°, and DistanceFromStart1 of 2.5 ft gives
            // LengthMeas 762 mm.
            var startCut = new MachineOperation { Position = CutPosition.Start, Angle = Math.PI / 6, Bevel = Math.PI / 2, DistanceFromStart1 = 2.5 };

            SawCut210 atStart = SawCut210.CreateOperation(doc, startCut);
            // The end cut keeps the default angles; only its orientation, Horizontal, is checked.
            SawCut210 atEnd = SawCut210.CreateOperation(doc, new MachineOperation { Position = CutPosition.End, DistanceFromStart1 = 2.5 });

            Assert.Equal(SawCutOrientation.Vertical, atStart.Orientation);
            Assert.Equal(SawCutOrientation.Horizontal, atEnd.Orientation);
            Assert.Equal(30, atStart.Angle);
            Assert.Equal(90, atStart.Bevel);
            Assert.Equal(762, atStart.LengthMeas);
            Assert.Equal(3, atStart.ReferenceSide);

            // A plain XmlSerializer round trip shows that the orientation is written as an
            // attribute and that Version and LengthMeas come back.
            var serializer = new XmlSerializer(typeof(SawCut210));
            var writer = new StringWriter();
            serializer.Serialize(writer, atStart);
            var read = (SawCut210)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Contains("Orientation=\"Vertical\"", writer.ToString());
            Assert.Equal("2.1.0", read.Version);
            Assert.Equal(SawCutOrientation.Vertical, read.Orientation);
            Assert.Equal(762, read.LengthMeas);
        }

        [Fact]
        public void SawCut212_TakesTheAngleAsRotationZ_TheBevelAsRotationY_AndTheDistanceAsX()
        {
            // Angle PI/4 becomes RotationZ 45, Bevel PI/3 becomes RotationY 60, and 1 ft becomes X
            // 304.8 mm; RotationX stays 0.
            var cut = new MachineOperation { Position = CutPosition.End, Angle = Math.PI / 4, Bevel = Math.PI / 3, DistanceFromStart1 = 1 };

            SawCut212 sawCut = SawCut212.CreateOperation(new Document("BVX"), cut);

            Assert.Equal(45, sawCut.RotationZ);
            Assert.Equal(60, sawCut.RotationY);
            Assert.Equal(0, sawCut.RotationX);
            Assert.Equal(304.8, sawCut.X);
            Assert.Equal(3, sawCut.FrameId);
            // A null operation gives a null cut rather than throwing.
            Assert.Null(SawCut212.CreateOperation(new Document("BVX"), null));
        }
    }
}
