namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ProfileHeadType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private ProfileHeadTypeArc1 _arc1;
        
        private ProfileArcType _arc2;
        
        private double _lapLength;
        
        private double _lapHeight;
        
        public ProfileHeadType() {
            _arc2 = new ProfileArcType();
            _arc1 = new ProfileHeadTypeArc1();
            _startX = 0D;
            _lapLength = 10D;
            _lapHeight = 10D;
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
        public ProfileHeadTypeArc1 Arc1 {
            get {
                return this._arc1;
            }
            set {
                this._arc1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ProfileArcType Arc2 {
            get {
                return this._arc2;
            }
            set {
                this._arc2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double LapLength {
            get {
                return this._lapLength;
            }
            set {
                this._lapLength = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double LapHeight {
            get {
                return this._lapHeight;
            }
            set {
                this._lapHeight = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProfileHeadTypeArc1 : ProfileArcType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ProfileArcType {
        
        private object _item;
        
        private ArcShapeType _arcShape;
        
        private double _lapLength;
        
        private double _lapHeight;
        
        private double _displacement;
        
        public ProfileArcType() {
            _arcShape = ArcShapeType.convex;
            _lapLength = 10D;
            _lapHeight = 10D;
            _displacement = 10D;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Segment", typeof(ProfileArcTypeSegment), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("QuarterArc", typeof(ProfileArcTypeQuarterArc), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.convex)]
        public ArcShapeType ArcShape {
            get {
                return this._arcShape;
            }
            set {
                this._arcShape = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double LapLength {
            get {
                return this._lapLength;
            }
            set {
                this._lapLength = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double LapHeight {
            get {
                return this._lapHeight;
            }
            set {
                this._lapHeight = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double Displacement {
            get {
                return this._displacement;
            }
            set {
                this._displacement = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProfileArcTypeQuarterArc {
        
        private double _radius;
        
        public ProfileArcTypeQuarterArc() {
            _radius = 50D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Radius {
            get {
                return this._radius;
            }
            set {
                this._radius = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProfileArcTypeSegment {
        
        private double _length;
        
        private double _height;
        
        private double _camber;
        
        public ProfileArcTypeSegment() {
            _length = 50D;
            _height = 50D;
            _camber = 50D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Height {
            get {
                return this._height;
            }
            set {
                this._height = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Camber {
            get {
                return this._camber;
            }
            set {
                this._camber = value;
            }
        }
    }
}
