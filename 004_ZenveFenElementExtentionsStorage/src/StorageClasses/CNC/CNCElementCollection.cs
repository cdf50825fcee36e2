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

        /// <summary>
        /// The direction in which the host's members are read, left to right: that of its location
        /// line; null for a host without one.
        /// </summary>
        public static XYZ GetLeftToRightVectorOfParentElement(Element parentElement)
        {
            return parentElement?.GetVectorOfElementLocationCurve();
        }

        /// <summary>The sort mark given to the element (its "FM SortMark").</summary>
        public static string GetFM_SortMark(Element element)
        {
            return element.GetParameterValueString("FM SortMark");
        }
    }
}
