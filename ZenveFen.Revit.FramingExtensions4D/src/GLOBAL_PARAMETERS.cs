/*
 * Holds the add-in's shared constants and mutable settings, and resolves the folders where
 * workshop drawing, dimensioning, sheathing, part and detail configurations are stored. The path
 * methods read the static flags IsWallPlus and CONF_PREFIX declared below, so those should be set
 * before any path is requested, and a later change alters the next result. Workshop and
 * dimensioning folders come first from the framing-tools path configuration and otherwise fall
 * back to application-data folders. The sheathing, part and detail folders sit under the common
 * tool folder and are created on demand. The remaining members are plain public static strings
 * used as parameter names, parameter values and tags, plus category lists.
 */
using System.IO;
using Autodesk.Revit.DB;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities.AppDomainUtils;


namespace ZenveFen.Revit.FramingExtensions4D
{
    /// <summary>
    /// Every field is public, static and not readonly, so any code can overwrite a name or flag at
    /// runtime and every later reader sees the new value.
    /// </summary>
    public static class GLOBAL_PARAMETERS
    {
        /// <summary>
        /// Resolution order: Wall+ mode returns the shop drawing repository folder at once.
        /// Otherwise a configured framing-tools root R gives R combined with
        /// VIEW_CONFS_FOLDER_NAME, e.g. R\WorkshopDrawingConfigurations. A null config, a null path
        /// or any exception falls through to the application-data defaults below.
        /// </summary>
        public static string GetWorkshopDrawingConfigurationPath()
        {
            if (IsWallPlus)
                return ConfigurationRepositoryPathUtils.GetPathToShopDrawingConfigurationsMainFolder();
            // An exception while reading the configuration is swallowed and treated like a missing
            // configured path, so the defaults below are used instead.
            try
            {
                var config = Forms.SmartAssemblies.ConfigurationPathConfig.GetSettingsFramingTools();

                var p = config?.GetPath();

                if (p != null)
                {
                    return Path.Combine(p, VIEW_CONFS_FOLDER_NAME);
                }
            }
            catch
            {
            }
            if (!IsWallPlus)
            {
                // The SmartViews sub-product gets its own folder name under the default
                // application-data tool folder instead of VIEW_CONFS_FOLDER_NAME. Any other value
                // uses GetApplicationDataAndToolFolder("SmartAssemblies1401", false) combined with
                // VIEW_CONFS_FOLDER_NAME.
                if (ConfigAppDomain.GetValue("ApplicationData_SubProductC6", "") == "SmartViews")
                {

                    return Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "Smart Views Setup Configurations");
                }
                else
                {
                    return Path.Combine(ApplicationData.GetApplicationDataAndToolFolder("SmartAssemblies1401", false), VIEW_CONFS_FOLDER_NAME);
                }
            }

            return ConfigurationRepositoryPathUtils.GetPathToShopDrawingConfigurationsMainFolder();
        }

        /// <summary>
        /// Shares the root resolution of GetRootFolderOfWorkshopAndDimensioning. A configured root
        /// R yields R\DimensioningConfigurations; without one, outside Wall+ mode, the result is
        /// the SmartAssemblies1401 tool folder plus that name.
        /// </summary>
        public static string GetDimensioningConfigPath()
        {
            return Path.Combine(GetRootFolderOfWorkshopAndDimensioning(), DIM_CONFS_FOLDER_NAME);
        }

        /// <summary>
        /// Returns the configured framing-tools path unchanged when it can be read and is non-null.
        /// Unlike GetWorkshopDrawingConfigurationPath, it consults that configuration in Wall+ mode
        /// too. Only when the configuration fails or is null does IsWallPlus choose between the
        /// default tool folder and the SmartAssemblies1401 one.
        /// </summary>
        public static string GetRootFolderOfWorkshopAndDimensioning()
        {
            try
            {
                var config = Forms.SmartAssemblies.ConfigurationPathConfig.GetSettingsFramingTools();

                var p = config?.GetPath();

                if (p != null)
                {
                    return p;
                }
            }
            catch
            {
            }
            if (!IsWallPlus)
            {
                return ApplicationData.GetApplicationDataAndToolFolder("SmartAssemblies1401", false);
            }
            else
                return ApplicationData.GetApplicationDataAndToolFolder();
        }

        /// <summary>
        /// Always built on the default application-data tool folder, whatever IsWallPlus or the
        /// configured path say. The folder is neither checked nor created here.
        /// </summary>
        public static string GetConfigurationsFolderPath()
        {

            return Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), Folder_Configurations);

        }

        /// <summary>
        /// The path is common tool folder, then Sheathing Configurations, then CONF_PREFIX, e.g.
        /// ...\Sheathing Configurations\Imperial with the initial prefix. Changing CONF_PREFIX
        /// switches the folder on the next call.
        /// </summary>
        public static string GetSplitSheathingPartsConfigPath()
        {
            string path = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Sheathing Configurations");
            path = Path.Combine(path, CONF_PREFIX);

            // Creation failures are swallowed, so the returned path may not exist. Code that
            // writes there has to cope with a missing folder.
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
            }

            return path;
        }

        /// <summary>
        /// Same pattern as GetSplitSheathingPartsConfigPath with the Part Configurations subfolder:
        /// built from CONF_PREFIX, created if absent, and returned even when creation fails.
        /// </summary>
        public static string GetSplitPartsConfigPath()
        {
            string path = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Part Configurations");
            path = Path.Combine(path, CONF_PREFIX);

            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
            }

            return path;
        }

        /// <summary>
        /// Same pattern with the Details Configurations subfolder. The three methods differ only in
        /// the subfolder name, so a change to the folder layout has to be made in each of them.
        /// </summary>
        public static string GetFrameDetailsConfigPath()
        {
            string path = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Details Configurations");
            path = Path.Combine(path, CONF_PREFIX);

            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
            }

            return path;
        }

        /// <summary>
        /// IsSteelTool is true for both Steel and Concrete, so both get the metal name
        /// LengthenStart. Wood and the initial WoodAndSteel setting get Lengthen_Start.
        /// </summary>
        public static string GetBeamLenghthenStartParameterName()
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                return BEAM_LENGTHEN_START_METAL;
            }
            return BEAM_LENGTHEN_START;
        }

        /// <summary>
        /// Mirror of the start variant: LengthenEnd for Steel or Concrete, Lengthen_End otherwise.
        /// </summary>
        public static string GetBeamLenghthenEndParameterName()
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                return BEAM_LENGTHEN_END_METAL;
            }
            return BEAM_LENGTHEN_END;
        }

        #region Parameter Names

        /// <summary>
        /// These names are static fields, not const, so callers read their current value at runtime
        /// rather than a value fixed at build time.
        /// </summary>
        public static string External = "External";
        public static string Internal = "Internal";
        public static string SplitPart = "Split Part";

        public static string ExtendStartDistance = "Extend Start Distance X";
        public static string ExtendEndDistance = "Extend End Distance X";
        public static string ExtendStart = "Extend_Start_Configuration";
        public static string ExtendEnd = "Extend_End_Configuration";

        public static string IsHeader = "Header";
        public static string IsSill = "Sill";
        public static string IsTopSupportHeader = "Top_Header";

        public static string ReverseStartEndConnections = "Reverse Start/End Connections";

        public static string ROTATED = "Rotated";
        public static string ROTATED180 = "Rotated 180";

        public static string IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY = "Assembly_IsMain";
        public static string SIDING_FROM_END = "From End";
        public static string SIDING_NUMBER = "FM Number";
        public static string ROW = "Row";

        public static string BUILD_IN_PLACE = "Build in Place";
        public static string LINK_TO_WALL = "Link to Connected Wall";

        /// <summary>
        /// These hold the same strings as BUILD_IN_PLACE and LINK_TO_WALL. They are separate
        /// fields, so reassigning one pair leaves the other pair unchanged.
        /// </summary>
        public static string EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE = "Build in Place";
        public static string EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2 = "Link to Connected Wall";

        public static string CENTERED = "Centered";

        public static string START_V = "Start_V";
        public static string END_V = "End_V";

        public static string TOP_FLANGE = "Top Flange";
        public static string BOTTOM_FLANGE = "Bottom Flange";
        public static string BUTT_CONNECTION = "Butt Connection";

        public static string START_EXTENSION = "Start Extension";
        public static string END_EXTENSION = "End Extension";
        public static string START_CUT_OFFSET = "Start Cut Offset";
        public static string END_CUT_OFFSET = "End Cut Offset";

        public static string OFFSET = "Offset";
        public static string START_OFFSET = "Start Offset";
        public static string END_OFFSET = "End Offset";

        public static string START_C = "Start C";
        public static string END_C = "End C";

        public static string START = "Start";
        public static string END = "End";

        public static string START_FLANGE = "Start Flange";
        public static string END_FLANGE = "End Flange";

        public static string LEFT_SIDE = "Left";
        public static string RIGHT_SIDE = "Right";

        public static string IS_T_CONNECTION_START = "Start_TB";
        public static string IS_T_CONNECTION_END = "End_TB";

        public static string CUT_OFFSET = "Cut Offset";
        public static string FACE_OFFSET = "Face Offset";
        public static string LOCK_POSITION = "Lock Position";

        public static string ANALYTICAL_START = "Analytical_Start";
        public static string ANALYTICAL_END = "Analytical_End";
        public static string B_START = "B_Start";
        public static string B_END = "B_End";
        #endregion

        #region Parameter Values

        /// <summary>
        /// CONF_PREFIX is the last folder level in the split-sheathing, split-part and
        /// frame-details paths above.
        /// </summary>
        public static DisplayUnit DUT = DisplayUnit.METRIC;
        public static string CONF_PREFIX = "Imperial";
        public static string CONF_PREFIX_SHORT = "I";

        public static string TOP_BOTTOM_PLATE = "Top&Bottom Plate";
        public static string FM_START = "FM Start";
        public static string FM_END = "FM End";

        public static string SLOPE_TOP = "Top Slope";
        public static string SLOPE_BOTTOM = "Bottom Slope";
        public static string SLOPE_START_ON_Z_PLANE = "Start Slope_SF";
        public static string SLOPE_END_ON_Z_PLANE = "End Slope_SF";

        public static string SLOPE_START2 = "Start Slope";
        public static string SLOPE_END2 = "End Slope";

        public static string SLOPE_START = "Slope_Angle_Start";
        public static string SLOPE_END = "Slope_Angle_End";

        public static string SLOPE_START_T = "Slope_Angle_Start_T";
        public static string SLOPE_END_T = "Slope_Angle_End_T";
        public static string ROOF_SLOPE = "Slope";
        public static string ROTATED_BY_SLOPE = "Rotated by Slope";
        public static string SLOPE_ANGLE_START = "Slope Angle Start";
        public static string SLOPE_ANGLE_END = "Slope Angle End";
        public static string START_RIM_SLOPE = "Start Rim Slope";
        public static string END_RIM_SLOPE = "End Rim Slope";
        public static string NOGGING_CUT_START_TOP = "Cut_Start_Top";
        public static string NOGGING_CUT_START_BOT = "Cut_Start_Bot";
        public static string NOGGING_CUT_START_HEIGHT = "Cut_Start_Height";

        public static string NOGGING_CUT_END_TOP = "Cut_End_Top";
        public static string NOGGING_CUT_END_BOT = "Cut_End_Bot";
        public static string NOGGING_CUT_END_HEIGHT = "Cut_End_Height";
        public static string ROOF_SLOPE2 = "Roof Slope";

        public static string V_JOIN_ANGLE_START = "Join_Angle_Start";
        public static string V_JOIN_ANGLE_END = "Join_Angle_End";
        public static string V_JOIN_POSITION = "Position";

        public static string SPLIT_LENGTHEN_START = "Split_Lengthen_Start";
        public static string SPLIT_LENGTHEN_END = "Split_Lengthen_End";

        public static string BRACE_INSERT_RIGHT = "Insert_Right";
        public static string BRACE_INSERT_LEFT = "Insert_Left";
        public static string BRACE_SIDE_OFFSET = "Side Offset";
        public static string SLOPE_ANGLE_START_ON_Z_Plane = "Slope_Angle_Start_SF";
        public static string SLOPE_ANGLE_END_ON_Z_PLANE = "Slope_Angle_End_SF";

        public static string BRACE_TOP_BOTTOM_PLATES = "Cut Top_Bottom Plates";
        /// <summary>
        /// The brace slope names hold the same text as SLOPE_START and SLOPE_END. They are separate
        /// fields, so each can be reassigned on its own.
        /// </summary>
        public static string BRACE_SLOPE_ANGLE_START = "Slope_Angle_Start";
        public static string BRACE_SLOPE_ANGLE_END = "Slope_Angle_End";
        public static string BRACE_LENGTHEN_START = "Lengthen_Start";
        public static string BRACE_LENGTHEN_END = "Lengthen_End";

        /// <summary>
        /// The wood beam names match the brace lengthen names. The _METAL pair drops the underscore
        /// and is what the GetBeamLenghthen*ParameterName methods return for steel and concrete
        /// tools.
        /// </summary>
        public static string BEAM_LENGTHEN_START = "Lengthen_Start";
        public static string BEAM_LENGTHEN_END = "Lengthen_End";
        public static string BEAM_LENGTHEN_START_METAL = "LengthenStart";
        public static string BEAM_LENGTHEN_END_METAL = "LengthenEnd";

        public static string LAST = "Last";
        public static string SPACING = "Spacing";
        #endregion


        #region Tags

        /// <summary>
        /// TMP_TJOIN_TAG is a prefix of TMP_TJOIN_BETWEEN_VERTICALS_TAG, so a prefix or contains
        /// test on tag text would match both.
        /// </summary>
        public static string BLOCKING_BEAM_TAG = "BLOCKING";
        public static string NOGGING_BEAM_TAG = "NOGGING";
        public static string TMP_KING_TAG = "KING";
        public static string TMP_TRIMMER_TAG = "TRIMMER";
        public static string TMP_TJOIN_BETWEEN_VERTICALS_TAG = "TJOIN_BETWEEN_VERTICALS";
        public static string TMP_TJOIN_TAG = "TJOIN";
        public static string TMP_BOTTOM_CRIPPLE_TAG = "BOTTOM_CRIPPLE";
        public static string TMP_TOP_CRIPPLE_TAG = "TOP_CRIPPLE";
        public static string TMP_TOP_TRIMMER_TAG = "TOP_TRIMMER";
        public static string TMP_BOTTOM_TRIMMER_TAG = "BOTTOM_TRIMMER";
        public static string TMP_SIDE_TAG = "SIDE";
        #endregion
                    
        public static string IsSplittingElementOnSlopedFrameSplitVertically = "IsSplittingElementOnSlopedFrameSplitVertically";
        public static string IsSplittingElementOnSlopedFrameSplitVerticallyStart = "IsSplittingElementOnSlopedFrameSplitVerticallyStart";
        public static string IsSplittingElementOnSlopedFrameSplitVerticallyEnd = "IsSplittingElementOnSlopedFrameSplitVerticallyEnd";
        public static string IsSplittingElementDoNotSetFalanges = "IsSplittingElementDoNotSetFalanges";
        /// <summary>
        /// PlacementIsFromEnd holds the same text as SIDING_FROM_END.
        /// </summary>
        public static string PlacementIsFromStart = "From Start";
        public static string PlacementIsFromEnd = "From End";

        /// <summary>
        /// allowedCategories and allowedCategoriesInt list the same two categories, once as enum
        /// values and once as their integer ids. An edit to one needs the same edit to the other to
        /// keep them in step.
        /// </summary>
        public static System.Collections.Generic.List<BuiltInCategory> allowedCategories = new System.Collections.Generic.List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_GenericModel };
        public static System.Collections.Generic.List<int> allowedCategoriesInt = new System.Collections.Generic.List<int>() { (int)BuiltInCategory.OST_StructuralFraming, (int)BuiltInCategory.OST_GenericModel };
        public static BuiltInCategory TagCategory = BuiltInCategory.OST_StructuralFramingTags;
        /// <summary>
        /// TagCategories starts with the same category as TagCategory and adds two categories cast
        /// from raw integer ids.
        /// </summary>
        public static System.Collections.Generic.IList<BuiltInCategory> TagCategories = new System.Collections.Generic.List<BuiltInCategory>(){BuiltInCategory.OST_StructuralFramingTags, (BuiltInCategory)(-2009020), (BuiltInCategory)(-2009040)};

        public static string DIM_CONFS_FOLDER_NAME = "DimensioningConfigurations";
        public static string Folder_Configurations = "Configurations";

        /// <summary>
        /// Used by GetWorkshopDrawingConfigurationPath. DIM_CONFS_FOLDER_NAME is used by
        /// GetDimensioningConfigPath, and Folder_Configurations by GetConfigurationsFolderPath.
        /// </summary>
        public static string VIEW_CONFS_FOLDER_NAME = "WorkshopDrawingConfigurations";
        #region Initializers


        public static bool IsFramingTool = false;
        /// <summary>
        /// IsWallPlus steers both workshop and root-folder resolution above. All three flags start
        /// false.
        /// </summary>
        public static bool IsWallPlus = false;
        public static bool IsTruss = false;

        #endregion

        public static bool UseSepartateMetricAndImperialWorkshops = false;

        public static string IsUniqueFrame = "Unique Frame";

        /// <summary>
        /// The value contains a typographic apostrophe (’), not the ASCII one, so text compared
        /// against it has to use the same character.
        /// </summary>
        public static string IsUniqueFrameInGroup = "Unique Frame in Identical Wall’s Group";
    }
}
