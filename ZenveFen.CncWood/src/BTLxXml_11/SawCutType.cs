using System.Xml.Serialization;

namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class SawCutType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _bevel;
        
        private double _length;
        
        private double _depth;
        
        private ToolPositionType _toolPosition;
        
        public SawCutType() {
            this._startX = 0D;
            this._startY = 0D;
            this._startDepth = 0D;
            this._angle = 90D;
            this._inclination = 90D;
            this._bevel = 0D;
            this._length = 100D;
            this._depth = 50D;
        }

        [XmlElement(Order = 0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get => this._startX;
            set => this._startX = value;
        }
        
        [XmlElement(Order = 1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get => this._startY;
            set => this._startY = value;
        }
        
        [XmlElement(Order = 2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get => this._startDepth;
            set => this._startDepth = value;
        }
        
        [XmlElement(Order = 3)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle {
            get => this._angle;
            set => this._angle = value;
        }

        [XmlElement(Order = 4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get => this._inclination;
            set => this._inclination = value;
        }

        [XmlElement(Order = 5)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Bevel {
            get => this._bevel;
            set => this._bevel = value;
        }

        [XmlElement(Order = 6)]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double Length {
            get => this._length;
            set => this._length = value;
        }
        
        [XmlElement(Order = 7)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Depth {
            get => this._depth;
            set => this._depth = value;
        }

        [XmlAttribute()]
        public ToolPositionType ToolPosition {
            get => this._toolPosition;
            set => this._toolPosition = value;
        }
    }
}
