using HundeggerScValueObject;
using Xunit;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Tests.CncWood
{
    public class HundeggerXmlTests
    {
        [Fact]
        public void ContourWrittenAndReadBackKeepsItsPointAndItemsInOrder()
        {
            var contour = new ContourType
            {
                ReferenceSide = 2,
                LengthMeas = 150,
                DisplayWorkingPlane = HHBooleanType.False,
                ContourPoint = new ContourPointType { PointX = 10, PointY = 20, PointZ = 5, PointZSpecified = false },
                Items = new object[]
                {
                    new ParameterSpeedType { Speed = 20 },
                    new ParameterDepthType { Depth = 12.5 },
                    new ParameterRadiusCorrectionType { RadiusOffset = RadiusCorrectionEnumerationType.Mill },
                    new ContourLineType { EndPointX = 100, EndPointY = 20 },
                    new ContourLineType { EndPointX = 100, EndPointY = 60 },
                }
            };

            string xml = Serializer.SerializeXml(contour);
            var read = (ContourType)Serializer.DeserializeXml(xml, typeof(ContourType), false);

            Assert.DoesNotContain("PointZ", xml);
            Assert.Equal(20, read.ContourPoint.PointY);
            Assert.Equal(5, read.Items.Length);
            Assert.Equal(20, Assert.IsType<ParameterSpeedType>(read.Items[0]).Speed);
            Assert.Equal(12.5, Assert.IsType<ParameterDepthType>(read.Items[1]).Depth);
            Assert.Equal(RadiusCorrectionEnumerationType.Mill, Assert.IsType<ParameterRadiusCorrectionType>(read.Items[2]).RadiusOffset);
            Assert.Equal(60, Assert.IsType<ContourLineType>(read.Items[4]).EndPointY);
        }
    }
}
