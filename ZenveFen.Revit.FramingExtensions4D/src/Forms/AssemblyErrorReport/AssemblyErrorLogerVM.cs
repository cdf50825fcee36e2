/*
 * Summarises the shared assembly error log for display. On construction it snapshots
 * AssemblyErrorLoger's items, picks one SDC name or "-Various-", and labels the project from the
 * first item that has a project name. It then counts created assemblies, distinct assemblies with
 * other entries, and their difference. If the shared log is null, the field defaults stay as they
 * are.
 */
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    public class AssemblyErrorLogerVM
    {
        public string ProjectName { get => projectName; set => projectName = value; }
        public string SDCName { get => sdcName; set => sdcName = value; }
        public int CreatedUpdatedCount { get => createdUpdatedCount; set => createdUpdatedCount = value; }
        public int WarningCount { get => warningCount; set => warningCount = value; }
        public int OkCount { get => okCount; set => okCount = value; }

        /// <summary>
        /// Field initializers run before the constructor body, so this copy of the shared log
        /// exists by the time the constructor checks it for null.
        /// </summary>
        public List<AssemblyErrorLogItem> LogItems = AssemblyErrorLoger.LogItems?.ToList();
        private string projectName = "";
        private string sdcName = "-Various-";
        private int createdUpdatedCount = 6;
        private int warningCount = 3;
        private int okCount = 1;

        public AssemblyErrorLogerVM()
        {
            if (LogItems != null)
            {
                SDCName = AssemblyErrorLoger.SDCName;

                if (AssemblyErrorLoger.SDCNames.Count > 1)
                {
                    // This replaces the shared list with a deduplicated one, so other readers see
                    // it too; ["A","A"] becomes ["A"] and the single SDCName is kept.
                    AssemblyErrorLoger.SDCNames = AssemblyErrorLoger.SDCNames.Distinct().ToList();

                    if (AssemblyErrorLoger.SDCNames.Count > 1)
                    {
                        SDCName = "-Various-";
                    }
                }

                var firstLogItemWithAProjectName = LogItems.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.GetProjectName()));
                if (firstLogItemWithAProjectName != null)
                    ProjectName = $"{Localization.GetString("labelCurrentProject", "Current Project") } - {firstLogItemWithAProjectName.GetProjectName()}";

                //Calculate createdUpdatedCount, warningCount, okCount
                CreatedUpdatedCount = LogItems.Count(x => x.TypeOfLogItem == ReportItemType.AssemblyCreated);
                // LogItems is a copy of AssemblyErrorLoger.LogItems, so this leaves the shared log
                // untouched. The count above has to run before
                // this line.
                LogItems.RemoveAll(x => x.TypeOfLogItem == ReportItemType.AssemblyCreated);
                // Only distinct assembly names are counted, so three entries for one assembly add
                // 1.
                WarningCount = LogItems.Select(x => x.AssemblyName).Distinct().Count();
                // For example, 6 created assemblies and 2 distinct assemblies with remaining
                // entries give 4.
                OkCount = CreatedUpdatedCount - WarningCount;
            }
        }

    }
}
