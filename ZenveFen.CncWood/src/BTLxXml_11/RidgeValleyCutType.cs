using System.Xml.Serialization;

namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class RidgeValleyCutType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _inclinationRefSide;
        
        private double _inclinationOppSide;
        
        private BooleanType _startLimited;
        
        private BooleanType _endLimited;
        
        private double _length;
        
        private double _angleRefStart;
        
        private double _angleRefEnd;
        
        private double _angleOppStart;
        
        private double _angleOppEnd;
        
        public RidgeValleyCutType() {
            this._startX = 0D;
            this._startY = 50D;
            this._startDepth = 0D;
            this._inclinationRefSide = 45D;
            this._inclinationOppSide = 45D;
            this._startLimited = BooleanType.no;
            this._endLimited = BooleanType.no;
            this._length = 0D;
            this._angleRefStart = 90D;
            this._angleRefEnd = 90D;
            this._angleOppStart = 90D;
            this._angleOppEnd = 90D;
        }

        [XmlElement(Order = 0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get => this._startX;
            set => this._startX = value;
        }
        
        [XmlElement(Order = 1)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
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
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double InclinationRefSide {
            get => this._inclinationRefSide;
            set => this._inclinationRefSide = value;
        }
        
        [XmlElement(Order = 4)]
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double InclinationOppSide {
            get => this._inclinationOppSide;
            set => this._inclinationOppSide = value;
        }
        
        [XmlElement(Order = 5)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get => this._startLimited;
            set => this._startLimited = value;
        }

        [XmlElement(Order = 6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get => this._endLimited;
            set => this._endLimited = value;
        }

        [XmlElement(Order = 7)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length {
            get => this._length;
            set => this._length = value;
        }
        
        [XmlElement(Order = 8)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefStart {
            get => this._angleRefStart;
            set => this._angleRefStart = value;
        }
        
        [XmlElement(Order = 9)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefEnd {
            get => this._angleRefEnd;
            set => this._angleRefEnd = value;
        }

        [XmlElement(Order = 10)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppStart {
            get => this._angleOppStart;
            set => this._angleOppStart = value;
        }

        [XmlElement(Order = 11)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppEnd {
            get => this._angleOppEnd;
            set => this._angleOppEnd = value;
        }
    }
}
