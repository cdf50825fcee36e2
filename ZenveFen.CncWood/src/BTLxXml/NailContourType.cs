using System;
using System.Xml.Serialization;

namespace BTLxXml {
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class NailContourType : ProcessingType {
        /// <remarks/>
		private SimpleContourType contourField;

        /// <remarks/>
		private uint toolIDField;

        /// <remarks/>
		private bool toolIDFieldSpecified;
		
		/// <remarks/>
		public SimpleContourType Contour {
			get {
				return this.contourField;
			}
			set {
				this.contourField = value;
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
	}
}
