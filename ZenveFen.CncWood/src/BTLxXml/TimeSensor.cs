namespace BTLxXml {
    /// <summary>
    ///  TimeSensor node generates time events as a function of time.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TimeSensor : X3DTimeDependentNode {
        private double _cycleInterval;
        private bool _enabled;
        private string _containerField;

        public TimeSensor()
        {
            this._cycleInterval = 1d;
            this._enabled = true;
            this._containerField = "children";
        }
        /// <summary>
        /// cycleInterval field specifies the length of time in seconds.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1d)]
        public double cycleInterval
        {
            get {
                return this._cycleInterval;
            }
            set {
                this._cycleInterval = value;
            }
        }
        /// <summary>
        /// enabled contains enabled/disabled state.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool enabled {
            get {
                return this._enabled;
            }
            set {
                this._enabled = value;
            }
        }
        /// <summary>
        /// Override the current containerField for this node.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute("children")]
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        public string containerField
        {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
}
