using System;
using System.Xml.Serialization;

namespace BTLxXml {
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DualContourType {
        /// <remarks/>
		private SimpleContourType principalContourField;

        /// <remarks/>
		private SimpleContourType associatedContourField;
		
		/// <remarks/>
		public SimpleContourType PrincipalContour {
			get {
				return this.principalContourField;
			}
			set {
				this.principalContourField = value;
			}
		}
		
		/// <remarks/>
		public SimpleContourType AssociatedContour {
			get {
				return this.associatedContourField;
			}
			set {
				this.associatedContourField = value;
			}
		}
	}
}
