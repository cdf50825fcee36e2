namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class StepJointNotchType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _strutInclination;
        
        private BooleanType _notchLimited;
        
        private double _notchWidth;
        
        private double _stepDepth;
        
        private double _heelDepth;
        
        private double _strutHeight;
        
        private StepShapeType _stepShape;
        
        private BooleanType _mortise;
        
        private double _mortiseWidth;
        
        private double _mortiseHeight;
        
        public StepJointNotchType() {
            _startX = 0D;
            _startY = 0D;
            _notchLimited = BooleanType.no;
            _notchWidth = 20D;
            _stepDepth = 20D;
            _heelDepth = 20D;
            _strutHeight = 200D;
            _stepShape = StepShapeType.@double;
            _mortise = BooleanType.no;
            _mortiseWidth = 40D;
            _mortiseHeight = 40D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public double StrutInclination {
            get {
                return this._strutInclination;
            }
            set {
                this._strutInclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType NotchLimited {
            get {
                return this._notchLimited;
            }
            set {
                this._notchLimited = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double NotchWidth {
            get {
                return this._notchWidth;
            }
            set {
                this._notchWidth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StepDepth {
            get {
                return this._stepDepth;
            }
            set {
                this._stepDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double HeelDepth {
            get {
                return this._heelDepth;
            }
            set {
                this._heelDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double StrutHeight {
            get {
                return this._strutHeight;
            }
            set {
                this._strutHeight = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(StepShapeType.@double)]
        public StepShapeType StepShape {
            get {
                return this._stepShape;
            }
            set {
                this._stepShape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Mortise {
            get {
                return this._mortise;
            }
            set {
                this._mortise = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double MortiseWidth {
            get {
                return this._mortiseWidth;
            }
            set {
                this._mortiseWidth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double MortiseHeight {
            get {
                return this._mortiseHeight;
            }
            set {
                this._mortiseHeight = value;
            }
        }
    }
}
