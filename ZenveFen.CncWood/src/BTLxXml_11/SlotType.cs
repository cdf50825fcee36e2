using System.Xml.Serialization;

namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class SlotType : ProcessingType {
        
        private OrientationType _orientation;
        
        private double _startX;
        
        private double _startY;
        
        private double _startDepth;
        
        private double _angle;
        
        private double _inclination;
        
        private double _length;
        
        private double _depth;
        
        private double _thickness;
        
        private double _angleRefPoint;
        
        private double _angleOppPoint;
        
        private double _addAngleOppPoint;
        
        private MachiningLimitType _machiningLimits;
        
        public SlotType() {
            this._machiningLimits = new MachiningLimitType();
            this._startX = 0D;
            this._startY = 0D;
            this._startDepth = 0D;
            this._angle = 0D;
            this._inclination = 90D;
            this._length = 200D;
            this._depth = 100D;
            this._thickness = 10D;
            this._angleRefPoint = 90D;
            this._angleOppPoint = 90D;
            this._addAngleOppPoint = 0D;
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
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY {
            get => this._startY;
            set => this._startY = value;
        }

        [XmlElement(Order = 3)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartDepth {
            get => this._startDepth;
            set => this._startDepth = value;
        }

        [XmlElement(Order = 4)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle {
            get => this._angle;
            set => this._angle = value;
        }

        [XmlElement(Order = 5)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Inclination {
            get => this._inclination;
            set => this._inclination = value;
        }

        [XmlElement(Order = 6)]
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double Length {
            get => this._length;
            set => this._length = value;
        }

        [XmlElement(Order = 7)]
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double Depth {
            get => this._depth;
            set => this._depth = value;
        }

        [XmlElement(Order = 8)]
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double Thickness {
            get => this._thickness;
            set => this._thickness = value;
        }

        [XmlElement(Order = 9)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleRefPoint {
            get => this._angleRefPoint;
            set => this._angleRefPoint = value;
        }

        [XmlElement(Order = 10)]
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double AngleOppPoint {
            get => this._angleOppPoint;
            set => this._angleOppPoint = value;
        }

        [XmlElement(Order = 11)]
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double AddAngleOppPoint {
            get => this._addAngleOppPoint;
            set => this._addAngleOppPoint = value;
        }

        [XmlElement(Order = 12)]
        public MachiningLimitType MachiningLimits {
            get => this._machiningLimits;
            set => this._machiningLimits = value;
        }
    }
}
