/*
 * Holds a list of paired FM_Type/FM_Gauge values for the XML configuration. The list is exposed to
 * code as a List and to XmlSerializer only as an array property, because the List property is
 * XmlIgnore. Reading AvailableTypesXml builds an array from the list, and assigning it replaces
 * the whole list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class AvailableFmTypes
    {
        /// <summary>
        /// Two default entries; XML deserialization replaces them through the array property
        /// AvailableTypesXml.
        /// </summary>
        private List<AvailableFmType> availableTypes = new List<AvailableFmType>()
        {
            new AvailableFmType(33,30),
            new AvailableFmType(44,40)
        };
        [XmlIgnore]
        public List<AvailableFmType> AvailableTypes
        {
            get { return availableTypes; }
            set { availableTypes = value; }
        }

        [XmlArray("AvailableTypes")]
        [XmlArrayItem("AvailableFmType")]
        public AvailableFmType[] AvailableTypesXml
        {
            // ToArray makes a shallow copy, so adding to or removing from the returned array
            // leaves the list unchanged, but its elements are the same objects as in the list.
            get { return availableTypes == null ? null : availableTypes.ToArray(); }
            // A null array gives a null list, and the AvailableTypes getter then returns null.
            set { availableTypes = value == null ? null : new List<AvailableFmType>(value); }
        }
    }
    
    public class AvailableFmType
    {
        public double FM_Type;
        public double FM_Gauge;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create each AvailableFmType
        /// while reading the array.
        /// </summary>
        public AvailableFmType()
        {
        }

        public AvailableFmType(double fmType, double fmGauge)
        {
            FM_Type = fmType;
            FM_Gauge = fmGauge;
        }
    }
}
