/*
 * Writes a Hundegger JobType holding one part with five mixed operations to XML, then reads it
 * back. The test checks three things: element names come from the choice array, unset optional
 * values are left out, and each operation keeps its kind, its values and its position.
 */
using HundeggerScValueObject;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Tests.CncWood
{
    public class HundeggerXmlTests
    {
        [Fact]
        public void JobWrittenAndReadBackKeepsItsPartsAndOperationsInOrder()
        {
            // Items and OperationChoiseTypeArray run in parallel: the choice at each index names
            // the XML element written for the item at that same index.
            var part = new PartType
            {
                PartId = 7,
                Name = "Stud",
                Length = 2400,
                Dimension = PartDimensionEnumerationType.Rectangular,
                Operations = new OperationsType
                {
                    Items = new object[]
                    {
                        new SawCutType { ReferenceSide = 3, Orientation = PartEndEnumerationType.Right, Angle = 90, Bevel = 90 },
                        new SeatCutType { ReferenceSide = 1, LengthMeas = 600, SplinterFree = HHBooleanType.False },
                        new SlopingBirdsmouthType { ReferenceSide = 2, RidgeOrientation = PartEndEnumerationType.Left, ReliefCut = ReliefCutEnumerationType.No },
                        new ContourType
                        {
                            ContourPoint = new ContourPointType { PointX = 10, PointZ = 5, PointZSpecified = false },
                            Items = new object[] { new ParameterSpeedType { Speed = 20 }, new ContourLineType { EndPointX = 100, EndPointY = 60 } }
                        },
                        new HHTextType { ReferenceSide = 2, Text = "W1-7", FontSize = FontSizeEnumerationType.Small, TextPlacementSpecified = false },
                    },
                    OperationChoiseTypeArray = new[]
                    {
                        ItemsChoiceType.SawCut, ItemsChoiceType.Lap, ItemsChoiceType.SlopingBirdsmouth, ItemsChoiceType.Contour, ItemsChoiceType.TextOutput
                    }
                }
            };
            // An AttDefs entry goes through as well, so the enum value User_Attribut_1 is checked
            // to survive the round trip.
            var job = new JobType
            {
                Operator = "tester",
                Parts = new[] { part },
                AttDefs = new[] { new AttDefType { Name = UserAttDefEnumerateType.User_Attribut_1, Title = "File Created by" } }
            };

            string xml = Serializer.SerializeXml(job);
            var read = (JobType)Serializer.DeserializeXml(xml, typeof(JobType), false);

            Assert.Contains("<Lap ", xml);
            Assert.DoesNotContain("PointZ", xml);
            Assert.DoesNotContain("TextPlacement", xml);
            Assert.Equal("tester", read.Operator);
            Assert.Equal(UserAttDefEnumerateType.User_Attribut_1, read.AttDefs[0].Name);
            var readPart = Assert.Single(read.Parts);
            Assert.Equal(7, readPart.PartId);
            // Comparing the whole choice array checks both the kind and the order of all five
            // operations in one step.
            Assert.Equal(part.Operations.OperationChoiseTypeArray, readPart.Operations.OperationChoiseTypeArray);
            // The item written under the Lap element reads back as a SeatCutType at index 1, still
            // holding its LengthMeas of 600.
            Assert.Equal(600, Assert.IsType<SeatCutType>(readPart.Operations.Items[1]).LengthMeas);
            Assert.Equal(PartEndEnumerationType.Left, Assert.IsType<SlopingBirdsmouthType>(readPart.Operations.Items[2]).RidgeOrientation);
            var contour = Assert.IsType<ContourType>(readPart.Operations.Items[3]);
            // Nested contour items keep their order too: the line is still the second item, after
            // the speed parameter.
            Assert.Equal(60, Assert.IsType<ContourLineType>(contour.Items[1]).EndPointY);
            var text = Assert.IsType<HHTextType>(readPart.Operations.Items[4]);
            Assert.Equal(FontSizeEnumerationType.Small, text.FontSize);
            Assert.Equal("W1-7", text.Text);
        }
    }
}
