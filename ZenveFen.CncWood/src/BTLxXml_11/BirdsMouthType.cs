namespace BTLxXml_11 {
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class BirdsMouthType : ProcessingType {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclination1Field;
        
        private double inclination2Field;
        
        private double depthField;
        
        private double widthField;
        
        private BooleanType widthCounterPartLimitedField;
        
        private double widthCounterPartField;
        
        private BooleanType heightCounterPartLimitedField;
        
        private double heightCounterPartField;
        
        private BooleanType faceLimitedFrontField;
        
        private BooleanType faceLimitedBackField;
        
        private BooleanType leadAngleParallelField;
        
        private double leadAngleField;
        
        private BooleanType leadInclinationParallelField;
        
        private double leadInclinationField;
        
        private BooleanType rafterNailHoleField;
        
        public BirdsMouthType() {
            this.startXField = 0;
            this.startYField = 0;
            this.startDepthField = 20;
            this.angleField = 90;
            this.inclination1Field = 45;
            this.inclination2Field = 135;
            this.depthField = 20;
            this.widthField = 0;
            this.widthCounterPartLimitedField = BooleanType.no;
            this.widthCounterPartField = 120;
            this.heightCounterPartLimitedField = BooleanType.no;
            this.heightCounterPartField = 120;
            this.faceLimitedFrontField = BooleanType.no;
            this.faceLimitedBackField = BooleanType.no;
            this.leadAngleParallelField = BooleanType.yes;
            this.leadAngleField = 90;
            this.leadInclinationParallelField = BooleanType.yes;
            this.leadInclinationField = 90;
            this.rafterNailHoleField = BooleanType.no;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OrientationType Orientation {
            get {
                return this.orientationField;
            }
            set {
                this.orientationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute(0.0D)]
        public double StartX {
            get {
                return this.startXField;
            }
            set {
                this.startXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(0.0D)]
        public double StartY {
            get {
                return this.startYField;
            }
            set {
                this.startYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute(20.0D)]
        public double StartDepth {
            get {
                return this.startDepthField;
            }
            set {
                this.startDepthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute(90.0D)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute(45.0D)]
        public double Inclination1 {
            get {
                return this.inclination1Field;
            }
            set {
                this.inclination1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute(135.0D)]
        public double Inclination2 {
            get {
                return this.inclination2Field;
            }
            set {
                this.inclination2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute(20.0D)]
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute(0.0D)]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType WidthCounterPartLimited {
            get {
                return this.widthCounterPartLimitedField;
            }
            set {
                this.widthCounterPartLimitedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute(120.0D)]
        public double WidthCounterPart {
            get {
                return this.widthCounterPartField;
            }
            set {
                this.widthCounterPartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType HeightCounterPartLimited {
            get {
                return this.heightCounterPartLimitedField;
            }
            set {
                this.heightCounterPartLimitedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        [System.ComponentModel.DefaultValueAttribute(120.0D)]
        public double HeightCounterPart {
            get {
                return this.heightCounterPartField;
            }
            set {
                this.heightCounterPartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType FaceLimitedFront {
            get {
                return this.faceLimitedFrontField;
            }
            set {
                this.faceLimitedFrontField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType FaceLimitedBack {
            get {
                return this.faceLimitedBackField;
            }
            set {
                this.faceLimitedBackField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LeadAngleParallel {
            get {
                return this.leadAngleParallelField;
            }
            set {
                this.leadAngleParallelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        [System.ComponentModel.DefaultValueAttribute(90.0D)]
        public double LeadAngle {
            get {
                return this.leadAngleField;
            }
            set {
                this.leadAngleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType LeadInclinationParallel {
            get {
                return this.leadInclinationParallelField;
            }
            set {
                this.leadInclinationParallelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        [System.ComponentModel.DefaultValueAttribute(90.0D)]
        public double LeadInclination {
            get {
                return this.leadInclinationField;
            }
            set {
                this.leadInclinationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType RafterNailHole {
            get {
                return this.rafterNailHoleField;
            }
            set {
                this.rafterNailHoleField = value;
            }
        }
    }
}
