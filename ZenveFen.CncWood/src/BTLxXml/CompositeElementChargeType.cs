using System.Xml.Serialization;

namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public class CompositeElementChargeType : CompositeElementType {
        
        private CompositeElementChargeTypeElementRefs _elementRefs;
        
        public CompositeElementChargeType() {
            this._elementRefs = new CompositeElementChargeTypeElementRefs();
        }
        
        [XmlElement(Order=0)]
        public CompositeElementChargeTypeElementRefs ElementRefs {
            get => this._elementRefs;
            set => this._elementRefs = value;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class CompositeElementChargeTypeElementRefs {
        
        private System.Collections.Generic.List<ReferenceType> _elementRef;
        
        public CompositeElementChargeTypeElementRefs() {
            this._elementRef = new System.Collections.Generic.List<ReferenceType>();
        }

        [XmlElement("ElementRef", Order=0)]
        public System.Collections.Generic.List<ReferenceType> ElementRef {
            get => this._elementRef;
            set => this._elementRef = value;
        }
    }
}
