namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class StepJointType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _strutInclination;
        
        private double _stepDepth;
        
        private double _heelDepth;
        
        private StepShapeType _stepShape;
        
        private BooleanType _tenon;
        
        private double _tenonWidth;
        
        private double _tenonHeight;
        
        public StepJointType() {
            _startX = 0D;
            _stepDepth = 20D;
            _heelDepth = 20D;
            _stepShape = StepShapeType.@double;
            _tenon = BooleanType.no;
            _tenonWidth = 40D;
            _tenonHeight = 40D;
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
        public double StrutInclination {
            get {
                return this._strutInclination;
            }
            set {
                this._strutInclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StepDepth {
            get {
                return this._stepDepth;
            }
            set {
                this._stepDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double HeelDepth {
            get {
                return this._heelDepth;
            }
            set {
                this._heelDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(StepShapeType.@double)]
        public StepShapeType StepShape {
            get {
                return this._stepShape;
            }
            set {
                this._stepShape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Tenon {
            get {
                return this._tenon;
            }
            set {
                this._tenon = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double TenonWidth {
            get {
                return this._tenonWidth;
            }
            set {
                this._tenonWidth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double TenonHeight {
            get {
                return this._tenonHeight;
            }
            set {
                this._tenonHeight = value;
            }
        }
    }
}
