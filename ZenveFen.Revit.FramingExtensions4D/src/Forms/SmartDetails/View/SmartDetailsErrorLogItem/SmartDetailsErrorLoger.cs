using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using static ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem.SmartDetailsErrorManager;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem
{
    /// <summary>
    /// Collects, while smart details are placed, an entry per element and rule: what happened,
    /// under which configuration, and the report row of the element (SmartDetailsErrorManager's).
    /// </summary>
    public static class SmartDetailsErrorLoger
    {
        public static List<Tuple<SDReportItemType, string, DataTable>> LogItems { get; private set; } = new List<Tuple<SDReportItemType, string, DataTable>>();

        /// <summary>Starts a run: the entries of the last one are dropped.</summary>
        public static void Init()
        {
            LogItems = new List<Tuple<SDReportItemType, string, DataTable>>();
        }

        public static void Log(SDReportItemType type, Tuple<ElementId, Element, SmartDetailsErrorReason> element, Element mainElement, string configurationName, SDRule rule)
        {
            Log(type, element, mainElement, configurationName, string.Empty, rule);
        }

        public static void Log(SDReportItemType type, Tuple<ElementId, Element, SmartDetailsErrorReason> element, Element mainElement, string configurationName, string message, SDRule rule)
        {
            LogItems.Add(Tuple.Create(type, configurationName, CreateDataTableErrorMessages(element, message, mainElement, rule)));
        }
    }
}
