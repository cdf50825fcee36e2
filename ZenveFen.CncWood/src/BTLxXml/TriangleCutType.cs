using System;
using System.Xml.Serialization;

namespace BTLxXml {
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TriangleCutType : ProcessingType {
        /// <remarks/>
		private double startXField;
		/// <remarks/>
		private double startYField;
        /// <remarks/>
		private double startDepthField;
        /// <remarks/>
		private double normal1XField;
		/// <remarks/>
		private double normal1YField;
		/// <remarks/>
		private double normal1ZField;
		/// <remarks/>
		private double normal2XField;
		/// <remarks/>
		private double normal2YField;
		/// <remarks/>
		private double normal2ZField;
		
		public TriangleCutType() {
			this.startXField = 0D;
			this.startYField = 60D;
			this.startDepthField = 60D;
			this.normal1XField = 1D;
			this.normal1YField = 0D;
			this.normal1ZField = 0D;
			this.normal2XField = 1D;
			this.normal2YField = 0D;
			this.normal2ZField = 0D;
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
		[System.ComponentModel.DefaultValueAttribute(1D)]
		public double Normal1X {
			get {
				return this.normal1XField;
			}
			set {
				this.normal1XField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double Normal1Y {
			get {
				return this.normal1YField;
			}
			set {
				this.normal1YField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double Normal1Z {
			get {
				return this.normal1ZField;
			}
			set {
				this.normal1ZField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(1D)]
		public double Normal2X {
			get {
				return this.normal2XField;
			}
			set {
				this.normal2XField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double Normal2Y {
			get {
				return this.normal2YField;
			}
			set {
				this.normal2YField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double Normal2Z {
			get {
				return this.normal2ZField;
			}
			set {
				this.normal2ZField = value;
			}
		}
	}
}
