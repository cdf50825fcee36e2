namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ProfileFrontType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private ArcShapeType _arcShape;
        
        private double _depth;
        
        private double _startRotation;
        
        private double _rotation1;
        
        private double _radius1;
        
        private double _rotation2;
        
        private double _radius2;
        
        public ProfileFrontType() {
            _startX = 0D;
            _arcShape = ArcShapeType.convex;
            _depth = 0D;
            _startRotation = 0D;
            _rotation1 = 90D;
            _radius1 = 250D;
            _rotation2 = 90D;
            _radius2 = 250D;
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
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.convex)]
        public ArcShapeType ArcShape {
            get {
                return this._arcShape;
            }
            set {
                this._arcShape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth {
            get {
                return this._depth;
            }
            set {
                this._depth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartRotation {
            get {
                return this._startRotation;
            }
            set {
                this._startRotation = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation1 {
            get {
                return this._rotation1;
            }
            set {
                this._rotation1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(250D)]
        public double Radius1 {
            get {
                return this._radius1;
            }
            set {
                this._radius1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation2 {
            get {
                return this._rotation2;
            }
            set {
                this._rotation2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(250D)]
        public double Radius2 {
            get {
                return this._radius2;
            }
            set {
                this._radius2 = value;
            }
        }
    }
}
