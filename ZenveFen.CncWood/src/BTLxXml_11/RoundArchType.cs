namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class RoundArchType : ProcessingType {
        
        private double _startX;
        
        private double _length;
        
        private double _camber;
        
        private ArcShapeType _arcShape;
        
        private PremillType _premill;
        
        public RoundArchType() {
            _startX = 0D;
            _length = 500D;
            _camber = 30D;
            _arcShape = ArcShapeType.concave;
            _premill = PremillType.angular;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get {
                return this._startX;
            }
            set {
                this._startX = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(500D)]
        public double Length {
            get {
                return this._length;
            }
            set {
                this._length = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(30D)]
        public double Camber {
            get {
                return this._camber;
            }
            set {
                this._camber = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.concave)]
        public ArcShapeType ArcShape {
            get {
                return this._arcShape;
            }
            set {
                this._arcShape = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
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
