using System;
using System.Xml.Serialization;

namespace BTLxXml {
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class SphereType : ProcessingType {
        /// <remarks/>
		private OrientationType orientationField;
		/// <remarks/>
		private double startXField;
		/// <remarks/>
		private double startYField;
		/// <remarks/>
		private double startDepthField;

		/// <remarks/>
		private double lengthField;

		/// <remarks/>
		private double radiusField;

		/// <remarks/>
		private double startOffsetField;
		
		public SphereType() {
			this.startXField = 0D;
			this.startYField = 60D;
			this.startDepthField = 60D;
			this.lengthField = 50D;
			this.radiusField = 50D;
			this.startOffsetField = 0D;
		}

        /// <remarks/>
		public OrientationType Orientation {
			get {
				return this.orientationField;
			}
			set {
				this.orientationField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double StartX {
			get {
				return this.startXField;
			}
			set {
				this.startXField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(60D)]
		public double StartY {
			get {
				return this.startYField;
			}
			set {
				this.startYField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(60D)]
		public double StartDepth {
			get {
				return this.startDepthField;
			}
			set {
				this.startDepthField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(50D)]
		public double Length {
			get {
				return this.lengthField;
			}
			set {
				this.lengthField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(50D)]
		public double Radius {
			get {
				return this.radiusField;
			}
			set {
				this.radiusField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double StartOffset {
			get {
				return this.startOffsetField;
			}
			set {
				this.startOffsetField = value;
			}
		}
	}
}
