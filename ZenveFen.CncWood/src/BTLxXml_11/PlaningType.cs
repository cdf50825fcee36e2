namespace BTLxXml_11 {
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class PlaningType : ProcessingBaseType {
        
        private double startXField;
        
        private double lengthField;
        
        private double depthField;
        
        private BooleanType startLimitedField;
        
        private BooleanType endLimitedField;
        
        private BooleanType planeSide1Field;
        
        private BooleanType planeSide2Field;
        
        private BooleanType planeSide3Field;
        
        private BooleanType planeSide4Field;
        
        public PlaningType() {
            this.startXField = 0;
            this.lengthField = 0;
            this.depthField = 1;
            this.startLimitedField = BooleanType.no;
            this.endLimitedField = BooleanType.no;
            this.planeSide1Field = BooleanType.yes;
            this.planeSide2Field = BooleanType.yes;
            this.planeSide3Field = BooleanType.yes;
            this.planeSide4Field = BooleanType.yes;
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
        [System.ComponentModel.DefaultValueAttribute(0.0D)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(1.0D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StartLimited {
            get {
                return this.startLimitedField;
            }
            set {
                this.startLimitedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType EndLimited {
            get {
                return this.endLimitedField;
            }
            set {
                this.endLimitedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide1 {
            get {
                return this.planeSide1Field;
            }
            set {
                this.planeSide1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide2 {
            get {
                return this.planeSide2Field;
            }
            set {
                this.planeSide2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide3 {
            get {
                return this.planeSide3Field;
            }
            set {
                this.planeSide3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType PlaneSide4 {
            get {
                return this.planeSide4Field;
            }
            set {
                this.planeSide4Field = value;
            }
        }
    }
}
