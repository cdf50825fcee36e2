using System;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;

namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// A frame as a CNC export takes it: its host, the document, the export's settings and the
    /// commands that the configuration gives for each operation.
    /// </summary>
    public class CNCElementCollection
    {
        public Element ParentElement;

        public DocumentContainer _docHolder;

        public CncExportFileFormat exportFileFormat;

        /// <summary>The configured command for an operation; null when none is configured.</summary>
        public Func<CncCommand, CncCommandInfo> GetCncCommandInfo;

        /// <summary>The machine the export is for.</summary>
        public CncType CncExportType;

        public TypeOfCncExport CncExportDestination;

        /// <summary>How many screws a connection counts for.</summary>
        public double ScrewCountCoeficient = 1;

        /// <summary>Whether members meeting end to end on one line count as connected.</summary>
        public Func<bool> IncludeEndToEndOnSameLineConnection;

        /// <summary>The frame's up direction, against which members are labelled.</summary>
        public XYZ UpDirection = XYZ.BasisZ;

        protected Func<CNCElement, string, string> _elementIdentityFormater;

        protected Func<Element, string, string, string> _fileNameFormater;

        public CNCElementCollection()
        {
        }

        public CNCElementCollection(Element parentElement)
        {
            ParentElement = parentElement;
        }

        public CNCElementCollection(Element parentElement, Func<CNCElement, string, string> elementIdentityFormater, Func<Element, string, string, string> fileNameFormater)
            : this(parentElement)
        {
            _elementIdentityFormater = elementIdentityFormater;
            _fileNameFormater = fileNameFormater;
        }

        public string FM_SortMark => GetFM_SortMark(ParentElement);

        /// <summary>The export's machine as the members' "CNC Type" parameter names it.</summary>
        public string GetCncExportTypeAsString()
        {
            return CncExportType.ToString();
        }

        /// <summary>
        /// The direction in which the host's members are read, left to right: that of its location
        /// line; null for a host without one.
        /// </summary>
        public static XYZ GetLeftToRightVectorOfParentElement(Element parentElement)
        {
            return parentElement?.GetVectorOfElementLocationCurve();
        }

        /// <summary>
        /// The sort mark given to the element (its "FM SortMark"); with instanceOrType, its type's
        /// when the element itself has no such parameter.
        /// </summary>
        public static string GetFM_SortMark(Element element, bool instanceOrType = false)
        {
            return instanceOrType ? ParameterValue(element, "FM SortMark") : element.GetParameterValueString("FM SortMark");
        }

        public static string Get_FMSortMark(Element element)
        {
            return GetFM_SortMark(element);
        }

        /// <summary>The element's "CNC Part Name", instance or type.</summary>
        public static string GetCNCPartName(Element element)
        {
            return ParameterValue(element, "CNC Part Name");
        }

        /// <summary>The element's CNC part name; its id when it has none.</summary>
        public static string GetCNCPartNameOrId(Element element)
        {
            return OrId(GetCNCPartName(element), element);
        }

        /// <summary>The element's "CNC Part Number", instance or type.</summary>
        public static string GetCNCPartNumber(Element element)
        {
            return ParameterValue(element, "CNC Part Number");
        }

        /// <summary>The element's CNC part number; its id when it has none.</summary>
        public static string GetCNCPartNumberOrId(Element element)
        {
            return OrId(GetCNCPartNumber(element), element);
        }

        /// <summary>The element's mark; its id when it has none.</summary>
        public static string GetMarkOrId(Element element)
        {
            return OrId(element.GetMark(), element);
        }

        private static string ParameterValue(Element element, string name)
        {
            var parameter = element.GetParameter_InstanceOrType(name);
            if (parameter == null)
            {
                return null;
            }
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }

        private static string OrId(string value, Element element)
        {
            return string.IsNullOrWhiteSpace(value) ? element.Id.IntegerValue.ToString() : value;
        }
    }
}
