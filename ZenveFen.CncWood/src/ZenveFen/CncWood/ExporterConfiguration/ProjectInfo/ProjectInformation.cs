/*
 * Stores which text parameters of the document's project information supply the project name and
 * object number, plus how header booleans are written. FillAvailableParametersFromProjectInfo
 * reads those parameters from a Revit document. It re-points the saved selections at matching
 * instances and publishes the sorted list for the UI.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Utilities.Comparers;
using Autodesk.Revit.DB;
using CollectionUtils = ZenveFen.Utilities.CollectionUtils;

namespace ZenveFen.CncWood.ExporterConfiguration.ProjectInfo
{
    public class ProjectInformation : BindableBase
    {
        private ParameterInfoBase _projectNameParameter;

        public ParameterInfoBase ProjectNameParameter
        {
            get { return _projectNameParameter; }
            set
            {
                SetProperty(ref _projectNameParameter, value);
            }
        }

        private ParameterInfoBase _objectNumberParameter;

        public ParameterInfoBase ObjectNumberParameter
        {
            get { return _objectNumberParameter; }
            set
            {
                SetProperty(ref _objectNumberParameter, value);
            }
        }

        [XmlIgnore]
        private List<ParameterInfoBase> _availableParameters;

        /// <summary>
        /// This stays null until a fill finds at least one parameter. It is not serialized, so it
        /// is rebuilt from the document.
        /// </summary>
        [XmlIgnore]
        public List<ParameterInfoBase> AvailableParameters
        {
            get { return _availableParameters; }
            set { _availableParameters = value; }
        }

        private HeaderBooleanValuesType _headerBooleanValue;

        public HeaderBooleanValuesType HeaderBooleanValue
        {
            get { return _headerBooleanValue; }
            set
            {
                SetProperty(ref _headerBooleanValue, value);
            }
        }

        [XmlIgnore]
        public bool HeaderBooleanValuesVisible
        {
            // The value is evaluated from Core on every read, with no change notification.
            get => Core.SawType == CncType.Bolt;
        }

        [XmlIgnore]
        public List<HeaderBooleanValuesType> AvailableHeaderBooleanValues
        {
            // Every read builds a new two-item list, Numeric first, then String.
            get => new List<HeaderBooleanValuesType>
            {
                HeaderBooleanValuesType.Numeric,
                HeaderBooleanValuesType.String
            };
        }

        internal void FillAvailableParametersFromProjectInfo(Document doc)
        {
            // Any exception is swallowed. A failure after a selection is reassigned leaves that
            // change in place and AvailableParameters unchanged.
            try
            {
                // Only Text-typed parameters of the document's ProjectInformation element are
                // collected.
                var parameters = ParameterInfoBase.GetAllParametersFromElement(doc.ProjectInformation, false,
                    ParameterType.Text);
                // If the list is null or empty, the method leaves both selections and
                // AvailableParameters as they were.
                if (!CollectionUtils.IsNullOrEmptyIList(parameters))
                {
                    // The saved selection is replaced by the equal instance from the fresh list,
                    // so the UI sees an item of AvailableParameters. When no equal parameter
                    // exists, Find returns null and the selection is cleared.
                    if (ProjectNameParameter != null)
                    {
                        ProjectNameParameter = parameters.Find(x =>
                            ParameterInfoBase.AreEqual(x, ProjectNameParameter));
                    }
                    if (ObjectNumberParameter != null)
                    {
                        ObjectNumberParameter = parameters.Find(x =>
                            ParameterInfoBase.AreEqual(x, ObjectNumberParameter));
                    }

                    // Sorting runs after matching and reorders the same objects, so the selections
                    // still point at entries of the list assigned next.
                    parameters = parameters.OrderBy(x=>x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();

                    AvailableParameters = parameters;
                }
            }
            catch
            {
                //ignored
            }
        }
    }
}
