/*
 * Holds one BTLx position-line marking element, a text element and a MarkingInfo, all set once by
 * the constructor; afterwards only the TextMoved flag can be changed.
 */
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.DTOs {
    public class MarkingAndPositionLines {
        public BTLxXml.MarkingType PositionLines { get; private set; }
        public BTLxXml.TextType Mark { get; private set; }
        public MarkingInfo Mi { get; private set; }
        public bool TextMoved { get; set; }

        public MarkingAndPositionLines(BTLxXml.MarkingType positionLines, BTLxXml.TextType mark, MarkingInfo mi) {
            PositionLines = positionLines;
            Mark = mark;
            Mi = mi;
        }
    }
}
