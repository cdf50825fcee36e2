namespace BTLxXml_11 {
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class ChamferType : ProcessingBaseType {
        
        private double startXField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private double lengthField;
        
        private double depthField;
        
        private BooleanType chamferEdge12Field;
        
        private BooleanType chamferEdge23Field;
        
        private BooleanType chamferEdge34Field;
        
        private BooleanType chamferEdge41Field;
        
        private ChamferExitType chamferExitField;
        
        public ChamferType() {
            this.startXField = 0;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.lengthField = 0;
            this.depthField = 1;
            this.chamferEdge12Field = BooleanType.yes;
            this.chamferEdge23Field = BooleanType.yes;
            this.chamferEdge34Field = BooleanType.yes;
            this.chamferEdge41Field = BooleanType.yes;
            this.chamferExitField = ChamferExitType.orthogonal;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.ComponentModel.DefaultValueAttribute(0.0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this.startLimitedField;
            }
            set {
                this.startLimitedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this.endLimitedField;
            }
            set {
                this.endLimitedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(0.0D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(1.0D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge12 {
            get {
                return this.chamferEdge12Field;
            }
            set {
                this.chamferEdge12Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge23 {
            get {
                return this.chamferEdge23Field;
            }
            set {
                this.chamferEdge23Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge34 {
            get {
                return this.chamferEdge34Field;
            }
            set {
                this.chamferEdge34Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType ChamferEdge41 {
            get {
                return this.chamferEdge41Field;
            }
            set {
                this.chamferEdge41Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(ChamferExitType.orthogonal)]
        public ChamferExitType ChamferExit {
            get {
                return this.chamferExitField;
            }
            set {
                this.chamferExitField = value;
            }
        }
    }
}
