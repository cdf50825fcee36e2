using System.Xml.Serialization;

namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    public class CompositeElementType : CompositeLayerType {
        
        private CompositeElementTypeLayerRefs _layerRefs;
        
        public CompositeElementType() {
            this._layerRefs = new CompositeElementTypeLayerRefs();
        }
        
        [XmlElement(Order=0)]
        public CompositeElementTypeLayerRefs LayerRefs {
            get => this._layerRefs;
            set => this._layerRefs = value;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class CompositeElementTypeLayerRefs {
        
        private System.Collections.Generic.List<ReferenceType> _layerRef;
        
        public CompositeElementTypeLayerRefs() {
            this._layerRef = new System.Collections.Generic.List<ReferenceType>();
        }

        [XmlElement("LayerRef", Order=0)]
        public System.Collections.Generic.List<ReferenceType> LayerRef {
            get => this._layerRef;
            set => this._layerRef = value;
        }
    }
}
