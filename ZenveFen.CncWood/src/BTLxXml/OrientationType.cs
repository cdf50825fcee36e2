using System;
using System.Xml.Serialization;

namespace BTLxXml
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public enum OrientationType
    {

        start,

        end,
    }
}
