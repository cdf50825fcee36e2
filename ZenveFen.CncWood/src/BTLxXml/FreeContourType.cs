using System;
using System.Xml.Serialization;

namespace BTLxXml {
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class FreeContourType : ProcessingType {
        /// <remarks/>
		private object itemField;

        /// <remarks/>
		private uint toolIDField;

        /// <remarks/>
		private bool toolIDFieldSpecified;

        /// <remarks/>
		private BooleanType counterSinkField;

        /// <remarks/>
		private ToolPositionType toolPositionField;
		
		public FreeContourType() {
			this.counterSinkField = BooleanType.no;
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Contour", typeof(FreeContourTypeContour))]
		[System.Xml.Serialization.XmlElementAttribute("DualContour", typeof(DualContourType))]
		public object Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public uint ToolID {
			get {
				return this.toolIDField;
			}
			set {
				this.toolIDField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ToolIDSpecified {
			get {
				return this.toolIDFieldSpecified;
			}
			set {
				this.toolIDFieldSpecified = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
		public BooleanType CounterSink {
			get {
				return this.counterSinkField;
			}
			set {
				this.counterSinkField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public ToolPositionType ToolPosition {
			get {
				return this.toolPositionField;
			}
			set {
				this.toolPositionField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
	public class FreeContourTypeContour : SimpleContourType {
        /// <remarks/>
		private BooleanType depthBoundedField;

		/// <remarks/>
		private double depthField;

        /// <remarks/>
		private double inclinationField;

		public FreeContourTypeContour() {
			this.depthBoundedField = BooleanType.no;
			this.depthField = 0D;
			this.inclinationField = 0D;
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
		public BooleanType DepthBounded {
			get {
				return this.depthBoundedField;
			}
			set {
				this.depthBoundedField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double Depth {
			get {
				return this.depthField;
			}
			set {
				this.depthField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double Inclination {
			get {
				return this.inclinationField;
			}
			set {
				this.inclinationField = value;
			}
		}
	}
}
