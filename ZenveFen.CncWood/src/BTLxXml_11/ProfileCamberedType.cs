namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ProfileCamberedType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _length;
        
        private double _startDepth;
        
        private double _maxDepth;
        
        private double _minDepth;
        
        private double _endDepth;
        
        private PremillType _premill;
        
        public ProfileCamberedType() {
            _startX = 0D;
            _length = 0D;
            _startDepth = 40D;
            _maxDepth = 60D;
            _minDepth = 10D;
            _endDepth = 40D;
            _premill = PremillType.angular;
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
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double MaxDepth {
            get {
                return this._maxDepth;
            }
            set {
                this._maxDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double MinDepth {
            get {
                return this._minDepth;
            }
            set {
                this._minDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double EndDepth {
            get {
                return this._endDepth;
            }
            set {
                this._endDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(PremillType.angular)]
        public PremillType Premill {
            get {
                return this._premill;
            }
            set {
                this._premill = value;
            }
        }
    }
}
