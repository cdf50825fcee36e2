/*
 * Checks that BTLx types survive the project's XML Serializer: a processing group of mixed
 * subtypes is written, read back and compared field by field, and a TransformSensor document in
 * the design namespace is read to see that its child reaches Item.
 */
using System.Collections.Generic;
using BTLxXml;
using Xunit;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Tests.CncWood
{
    public class BtlxXmlTests
    {
        [Fact]
        public void ProcessingGroupWrittenAndReadBackKeepsItsProcessings()
        {
            // Three different ProcessingBaseType subclasses, so the read-back must restore each
            // concrete type in order, not just the count.
            var group = new ProcessingGroupType
            {
                Name = "group",
                Processings = new List<ProcessingBaseType>
                {
                    new TenonType { Shape = TenonShapeType.radius, Width = 40 },
                    new SawCutType { ToolPosition = ToolPositionType.right, Depth = 30 },
                    new LapType { Depth = 12 },
                }
            };

            string xml = Serializer.SerializeXml(group);
            var read = (ProcessingGroupType)Serializer.DeserializeXml(xml, typeof(ProcessingGroupType), false);

            // The tenon is written under the element name Tenon, with attributes after it, not as
            // TenonType.
            Assert.Contains("<Tenon ", xml);
            Assert.Equal(3, read.Processings.Count);
            var tenon = Assert.IsType<TenonType>(read.Processings[0]);
            Assert.Equal(TenonShapeType.radius, tenon.Shape);
            Assert.Equal(40, tenon.Width);
            var saw = Assert.IsType<SawCutType>(read.Processings[1]);
            Assert.Equal(ToolPositionType.right, saw.ToolPosition);
            Assert.Equal(30, saw.Depth);
            Assert.Equal(12, Assert.IsType<LapType>(read.Processings[2]).Depth);
        }

        [Fact]
        public void TransformSensorReadInTheDesignNamespaceKeepsItsChildNode()
        {
            // The default namespace also covers Shape.
            string xml = "<TransformSensor xmlns=\"http://www.design2machine.com\"><Shape /></TransformSensor>";

            var read = (TransformSensor)Serializer.DeserializeXml(xml, typeof(TransformSensor), false);

            Assert.IsType<Shape>(read.Item);
        }
    }
}
