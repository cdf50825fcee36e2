using System.Xml.Serialization;

namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class LongitudinalCutType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _inclination;
        
        private BooleanType _startLimited;
        
        private BooleanType _endLimited;
        
        private double _length;
        
        private BooleanType _depthLimited;
        
        private double _depth;
        
        private double _angleStart;
        
        private double _angleEnd;
        
        private ToolPositionType _toolPosition;
        
        public LongitudinalCutType() {
            this._startX = 0D;
            this._startY = 20D;
            this._inclination = 45D;
            this._startLimited = BooleanType.no;
            this._endLimited = BooleanType.no;
            this._length = 0D;
            this._depthLimited = BooleanType.no;
            this._depth = 0D;
            this._angleStart = 90D;
            this._angleEnd = 90D;
        }

        [XmlElement(Order = 0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get => this._startX;
            set => this._startX = value;
        }
        
        [XmlElement(Order = 1)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StartY {
            get => this._startY;
            set => this._startY = value;
        }

        [XmlElement(Order = 2)]
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Inclination {
            get => this._inclination;
            set => this._inclination = value;
        }

        [XmlElement(Order = 3)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get => this._startLimited;
            set => this._startLimited = value;
        }
        
        [XmlElement(Order = 4)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get => this._endLimited;
            set => this._endLimited = value;
        }
        
        [XmlElement(Order = 5)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get => this._length;
            set => this._length = value;
        }
        
        [XmlElement(Order = 6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType DepthLimited {
            get => this._depthLimited;
            set => this._depthLimited = value;
        }
        
        [XmlElement(Order = 7)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get => this._depth;
            set => this._depth = value;
        }
        
        [XmlElement(Order = 8)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleStart {
            get => this._angleStart;
            set => this._angleStart = value;
        }

        [XmlElement(Order = 9)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleEnd {
            get => this._angleEnd;
            set => this._angleEnd = value;
        }

        [XmlAttribute()]
        public ToolPositionType ToolPosition {
            get => this._toolPosition;
            set => this._toolPosition = value;
        }
    }
}
