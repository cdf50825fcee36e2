/*
 * Picks the CNC export format object for a machine type and builds localized text used in export
 * file names. CreateMachineCncDataFormat creates one file-name-and-folder provider from the
 * document and host type, and passes that same instance to whichever format it builds.
 * GetFileNameStartString names a single host element, while GetExportedHostTypeString names the
 * kind of host being exported. Both take their text from Localization, so the results follow the
 * current UI language.
 */
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using Ac.Mui;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class CncFormatUtils
    {
        /// <summary>
        /// Each call returns a new format object. Some machine types share one implementation:
        /// WEINMANN_BTL and WEINMANN_BTL_CLT both give BtlFormat, and WEINMANN_WUP and
        /// WEINMANN_WUP_ST both give WupFormat. Any CncType without a case throws
        /// NotImplementedException.
        /// </summary>
        public static ICncFormat CreateMachineCncDataFormat(CncType sawType, HostType hostExporterType, DocumentContainer docH, bool allFrames)
        {
            var fileNameAndFolderProvider = new FileNameAndFolderCachedProvider(docH, hostExporterType); // кэшированная версия нужна для того, чтобы не создавать папки и не обращаться к документу лишний раз
            switch (sawType)
            {
                case CncType.Hundegger_BVX:
                    return new HundeggerSc1Format(docH, fileNameAndFolderProvider);
                case CncType.Hundegger_BVX2_Paneling:
                    return new BvxCltPanelsFormat(docH, fileNameAndFolderProvider);
                case CncType.WEINMANN_BTLx:
                    // BTLx gets separate beam and sheathing part providers, and each one is given
                    // its own BtlxCutsManager instance.
                    return new BtlxFormat(docH, new BeamAsPartProvider(docH, new BtlxCutsManager(docH)), new SheatingAsPartProvider(docH, new BtlxCutsManager(docH)), fileNameAndFolderProvider);
                case CncType.WEINMANN_BTL:
                case CncType.WEINMANN_BTL_CLT:
                    return new BtlFormat(docH, new CutTypeNamingCachedFactory(), fileNameAndFolderProvider);
                case CncType.Randek:
                    return new RandekRCSFormat(docH, fileNameAndFolderProvider);
                case CncType.WEINMANN_WUP:
                case CncType.WEINMANN_WUP_ST:
                    return new WupFormat(docH, fileNameAndFolderProvider);
                case CncType.RandekCDT4:
                    return new Cdt4Format(docH, fileNameAndFolderProvider);
                case CncType.EasyFrame:
                    return new EasyFrameFormat(docH, fileNameAndFolderProvider);
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary> Создать имя-приставку файла, в зависимости от типа категории </summary>
        public static string GetFileNameStartString(Element hostElement)
        {
            // The wall text is only the final fallback. It is returned when no type check below
            // matches and the element has no category.
            string res = Localization.GetString("globalConstantWall");
            // Type checks run before the category fallback, so a Floor yields the floor constant
            // instead of its category name. A Wall is not checked by type, so it gets its category
            // name from the category check below.
            if (hostElement is Floor) return Localization.GetString("globalConstantFloor");
            if (hostElement is RoofBase) return Localization.GetString("globalConstantRoof");
            if (hostElement is Autodesk.Revit.DB.Structure.Truss) return Localization.GetString("globalConstantTruss");
            if (hostElement is BeamSystem) return Localization.GetString("globalConstantRafter");
            if (hostElement is View) return Localization.GetString("globalConstantScheduleView");
            if (hostElement.Category != null) return hostElement.Category.Name; //Локализованная строка
            return res;
        }

        /// <summary> Создать строку представляющую экспортируемую на производство сущность в имени файла </summary>
        public static string GetExportedHostTypeString(HostType exportedHostType)
        {
            // Any HostType value without a case below keeps this walls text.
            string result = Localization.GetString("globalConstantWalls");
            switch (exportedHostType)
            {
                case HostType.CURVEBASEDFRAMINGWITHROOFTRUSS:
                    result = Localization.GetString("globalConstantTrussesChords");
                    break;
                case HostType.WALL:
                    result = Localization.GetString("globalConstantWalls");
                    break;
                case HostType.FLOOR:
                    result = Localization.GetString("globalConstantFloors");
                    break;
                case HostType.ROOF:
                    result = Localization.GetString("globalConstantRoofs");
                    break;
                // Both schedule view kinds map to the same localized text.
                case HostType.SCHEDULEVIEW:
                    result = Localization.GetString("globalConstantScheduleView");
                    break;
                case HostType.STRUCTURALSCHEDULEVIEW:
                    result = Localization.GetString("globalConstantScheduleView");
                    break;
                case HostType.INSTANCE:
                    result = Localization.GetString("globalConstantSelectedBeams");
                    break;
                case HostType.SHEATHING_NODE:
                    result = Localization.GetString("globalConstantSelectedParts");
                    break;
            }
            return result;
        }
    }
}
