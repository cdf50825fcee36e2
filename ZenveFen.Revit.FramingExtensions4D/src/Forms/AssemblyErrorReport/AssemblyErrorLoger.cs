using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.GravityPoint;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    /// <summary>
    /// Collects, while assemblies are made or updated, an entry per assembly made and per problem
    /// met, each under the assembly being worked on; the report shows them at the end.
    /// </summary>
    public static class AssemblyErrorLoger
    {
        public static List<AssemblyErrorLogItem> LogItems { get; private set; } = new List<AssemblyErrorLogItem>();

        /// <summary>The configuration name of the assembly being worked on.</summary>
        public static string SDCName { get; set; } = string.Empty;

        /// <summary>The configuration names of all the assemblies of the run.</summary>
        public static List<string> SDCNames { get; set; } = new List<string>();

        private static AssemblyInstance _current;

        /// <summary>Starts a run: the entries of the last one are dropped.</summary>
        public static void Init()
        {
            LogItems = new List<AssemblyErrorLogItem>();
            SDCName = string.Empty;
            SDCNames = new List<string>();
            _current = null;
        }

        /// <summary>
        /// The assembly that the next entries belong to; it is logged as made, under its
        /// configuration name (its "SDC" parameter) when it has one.
        /// </summary>
        public static void InitCurrent(AssemblyInstance assembly)
        {
            _current = assembly;
            var sdc = assembly?.LookupParameter(GLOBAL_SETTINGS.SDC)?.AsString();
            if (!string.IsNullOrWhiteSpace(sdc))
            {
                SDCName = sdc;
                SDCNames.Add(sdc);
            }
            Add(ReportItemType.AssemblyCreated, assembly, string.Empty);
        }

        /// <summary>An entry about an element (a view, a sheet, a list of views...) of the current assembly.</summary>
        public static void Log(ReportItemType type, object source, string message)
        {
            Add(type, source, message);
        }

        /// <summary>An entry per member of the assembly that could not be weighed, with the reason.</summary>
        public static void Log(ReportItemType type, Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>> massErrors)
        {
            if (massErrors?.Item2 == null)
            {
                return;
            }
            var before = _current;
            _current = massErrors.Item1 ?? _current;
            foreach (var error in massErrors.Item2)
            {
                Add(type, error.Item2, error.Item4?.Text ?? error.Item3.ToString());
            }
            _current = before;
        }

        /// <summary>Shows the report when the run logged anything.</summary>
        public static void ShowReportIfHasAnyItems()
        {
            if (LogItems == null || LogItems.Count == 0)
            {
                return;
            }
            var vm = new AssemblyErrorLogerVM();
            var text = new StringBuilder();
            text.AppendLine(vm.ProjectName);
            text.AppendLine("SDC: " + vm.SDCName);
            text.AppendLine($"{vm.CreatedUpdatedCount} / {vm.WarningCount} / {vm.OkCount}");
            foreach (var item in vm.LogItems)
            {
                text.AppendLine($"{item.AssemblyName}: {item.TypeOfLogItem} {item.Message}");
            }
            TaskDialog.Show(GLOBAL_SETTINGS.ASSEMBLY_CREATED, text.ToString());
        }

        private static void Add(ReportItemType type, object source, string message)
        {
            var element = source as Element ?? (source as IEnumerable)?.OfType<Element>().FirstOrDefault();
            var doc = _current?.Document ?? element?.Document;
            LogItems.Add(new AssemblyErrorLogItem
            {
                TypeOfLogItem = type,
                AssemblyName = _current?.AssemblyTypeName ?? string.Empty,
                Message = message ?? string.Empty,
                ProjectName = doc?.Title ?? string.Empty,
            });
        }
    }
}
