/*
 * Checks whether the element types of one host category (walls, floors or roofs) carry the "CNC
 * Export Configuration" parameter, and whether it is filled in. The constructor collects those
 * types once by category. Both checks work on that cached list and return false when it is null or
 * empty, or when a lookup throws.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.BuisnessLogic.PreExportDataCollection
{
    public class FrameHostCncConfigParameterManager
    {
        private DocumentContainer _docH;
        private List<Element> _hostElements;

        public FrameHostCncConfigParameterManager(DocumentContainer docH,
            ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType)
        {
            _docH = docH;

            // A host type other than these three leaves _hostElements null, so both checks return
            // false.
            switch (hostType)
            {
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall:
                    _hostElements =
                        CollectorUtils.GetElementTypesOfCategory(_docH.Doc, BuiltInCategory.OST_Walls);
                    break;
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Floor:
                    _hostElements = CollectorUtils.GetElementTypesOfCategory(_docH.Doc, BuiltInCategory.OST_Floors);
                    break;
                case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Roof:
                    _hostElements =
                        CollectorUtils.GetElementTypesOfCategory(_docH.Doc, BuiltInCategory.OST_Roofs);
                    break;
            }
        }


        /// <summary>
        /// True when at least one type has the parameter, found as an instance or type parameter,
        /// whether or not it holds a value.
        /// </summary>
        public bool CheckIfCncConfigParameterIsAvailable()
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(_hostElements))
                {
                    return
                        _hostElements.Any(he => ParameterUtils.GetParameter_InstanceOrType(he, "CNC Export Configuration") != null);
                }
            }
            catch {}

            return false;
        }

        /// <summary>
        /// True only when every type has a non-blank value. A missing or empty parameter reads as
        /// the "" fallback and fails the check. The empty-list guard matters here, since All
        /// returns true for an empty sequence.
        /// </summary>
        public bool CheckIfCncConfigParameterIsInAllElements()
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(_hostElements))
                {
                    return
                        _hostElements.All(he => 
                            !string.IsNullOrWhiteSpace(ParameterUtils.GetParameterValueAsStringNotNullable(
                                ParameterUtils.GetParameter_InstanceOrType(he, "CNC Export Configuration"), "")));
                }
            }
            catch {}

            return false;
        }
    }
}
