namespace BTLxXml_11 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class TriangleCutType : ProcessingType {
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _normal1X;
        
        private double _normal1Y;
        
        private double _normal1Z;
        
        private double _normal2X;
        
        private double _normal2Y;
        
        private double _normal2Z;
        
        public TriangleCutType() {
            _startX = 0D;
            _startY = 60D;
            _startDepth = 60D;
            _normal1X = 1D;
            _normal1Y = 0D;
            _normal1Z = 0D;
            _normal2X = 1D;
            _normal2Y = 0D;
            _normal2Z = 0D;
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
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double StartY {
            get {
                return this._startY;
            }
            set {
                this._startY = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double StartDepth {
            get {
                return this._startDepth;
            }
            set {
                this._startDepth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double Normal1X {
            get {
                return this._normal1X;
            }
            set {
                this._normal1X = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Normal1Y {
            get {
                return this._normal1Y;
            }
            set {
                this._normal1Y = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Normal1Z {
            get {
                return this._normal1Z;
            }
            set {
                this._normal1Z = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double Normal2X {
            get {
                return this._normal2X;
            }
            set {
                this._normal2X = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Normal2Y {
            get {
                return this._normal2Y;
            }
            set {
                this._normal2Y = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Normal2Z {
            get {
                return this._normal2Z;
            }
            set {
                this._normal2Z = value;
            }
        }
    }
}
