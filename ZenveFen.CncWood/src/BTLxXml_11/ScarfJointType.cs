namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ScarfJointType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _inclination;
        
        private double _lapLength;
        
        private double _lapDepth;
        
        private double _length;
        
        private double _depthOppSide;
        
        private ScarfShapeType _scarfShape;
        
        private sbyte _numDrillHole;
        
        private double _drillHoleDiam1;
        
        private double _drillHoleDiam2;
        
        public ScarfJointType() {
            _startX = 0D;
            _lapLength = 100D;
            _lapDepth = 20D;
            _length = 200D;
            _depthOppSide = 20D;
            _scarfShape = ScarfShapeType.refside;
            _numDrillHole = ((sbyte)(0));
            _drillHoleDiam1 = 20D;
            _drillHoleDiam2 = 20D;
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
        public double Inclination {
            get {
                return this._inclination;
            }
            set {
                this._inclination = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LapLength {
            get {
                return this._lapLength;
            }
            set {
                this._lapLength = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double LapDepth {
            get {
                return this._lapDepth;
            }
            set {
                this._lapDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthOppSide {
            get {
                return this._depthOppSide;
            }
            set {
                this._depthOppSide = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(ScarfShapeType.refside)]
        public ScarfShapeType ScarfShape {
            get {
                return this._scarfShape;
            }
            set {
                this._scarfShape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(typeof(sbyte), "0")]
        public sbyte NumDrillHole {
            get {
                return this._numDrillHole;
            }
            set {
                this._numDrillHole = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam1 {
            get {
                return this._drillHoleDiam1;
            }
            set {
                this._drillHoleDiam1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam2 {
            get {
                return this._drillHoleDiam2;
            }
            set {
                this._drillHoleDiam2 = value;
            }
        }
    }
}
