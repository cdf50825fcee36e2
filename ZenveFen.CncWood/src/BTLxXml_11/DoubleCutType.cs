using System.Xml.Serialization;

namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class DoubleCutType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _angle1;
        
        private double _inclination1;
        
        private double _angle2;
        
        private double _inclination2;
        
        public DoubleCutType() {
            this._startX = 0D;
            this._startY = 50D;
            this._angle1 = 45D;
            this._inclination1 = 90D;
            this._angle2 = 90D;
            this._inclination2 = 90D;
        }

        [XmlElement(Order = 0)]
        public OrientationType Orientation {
            get => this._orientation;
            set => this._orientation = value;
        }

        [XmlElement(Order = 1)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX {
            get => this._startX;
            set => this._startX = value;
        }
        
        [XmlElement(Order = 2)]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double StartY {
            get => this._startY;
            set => this._startY = value;
        }
        
        [XmlElement(Order = 3)]
        [System.ComponentModel.DefaultValueAttribute(45D)]
        public double Angle1 {
            get => this._angle1;
            set => this._angle1 = value;
        }
        
        [XmlElement(Order = 4)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination1 {
            get => this._inclination1;
            set => this._inclination1 = value;
        }

        [XmlElement(Order = 5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Angle2 {
            get => this._angle2;
            set => this._angle2 = value;
        }
        
        [XmlElement(Order = 6)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination2 {
            get => this._inclination2;
            set => this._inclination2 = value;
        }
    }
}
