/*
 * Keeps framing options for the whole add-in as mutable static fields that any code can read and
 * write, plus helpers that turn the current tool state into lists of disabled layer and
 * configuration types. The beam-type caches are built lazily from the document stored by
 * SetStaticDocument, so that call must come before the first read of GlobalBeamsCache or
 * GlobalDetailsStatic; until a document or a cache is assigned, they return null. IsAnyBeamPresent
 * inspects the beam cache for types with a framing usage. The two prompt variants build on it:
 * they offer to load families from the library, rebuild the cache and start the shared
 * GlobalTransaction again. Most helpers catch every exception and fall back to a fixed result.
 */
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.InsertElements;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using Ac.Mui;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails;
using ZenveFen.Revit.Extentions.Utilities;
using Autodesk.Revit.UI.Events;
using Ac.ProgressBar;
using System.Windows.Forms;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Library;
using ZenveFen.Revit.FramingExtensions4D.Classes.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;

namespace ZenveFen.Revit.FramingExtensions4D
{
    /// <summary>
    /// Every member is static, so no instance exists and each value is shared by all callers in the
    /// process; a change made by one command is seen by the next.
    /// </summary>
    public static class GLOBAL_SETTINGS
    {
        public static bool SeparateCustomJoinConfigsByFrameType = false;
        public static bool EnableLinkToConfiguration = false;
        public static bool AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings;
        public static bool CustomStudsOnlyTwoRowsTwoCount = false;
        public static bool CustomNoggingsOnlyOneRow = false;
        /// <summary>
        /// These flags have no initializer, so they start as false until something assigns them.
        /// </summary>
        public static bool AutomaticallyLoadTypesByNameFromLibrary;
        public static bool AutomaticallyCreateNewTypes;
        public static bool ActivateTypesFilter;
        public static bool CheckForWallSweepsAndReveals;
        public static bool ExcludeBuildInPlaceElementsForCncMarking;
        public static bool DeleteCantMakeTypeErrors;
        public static bool Rotate180StudVisibleInWoodTools = false;
        public static double PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage = 0.70;
        public static bool BraceOperationsAlwaysForceShortUpdate = true;
        //***************** Command Settings Start ********************
        public static bool SplitTopBottomPlatesWithFrameCommand = false;
        public static bool CreatePartsWithFrameCommand = true;
        public static bool SplitPartsWithFrameCommand = false;
        public static bool ExcludePartWithFrameWallCommand = false;
        public static bool AddDetailsWithFrameCommand = true;
        public static bool UseShortUpdateWerePossible = true;
        //***************** Command Settings End ********************
        public static ResolveFramingQuestionsOptions ResolveFramingQuestions = new ResolveFramingQuestionsOptions();

        //***************** Performance optimization flags Start ********************
        public static bool OPTIMIZATION_ENABLE_ARRAYS = false;
        public static bool OPTIMIZATION_REGENERATE = false;
        public static bool OPTIMIZATION_DISABLE_REFRESH = false;
        public static bool OPTIMIZATION_DISABLE_CENTER_PARAMETRS = false;
        public static bool OPTIMIZATION_DISABLE_SECTION_ROTATION_PARAMETER = false;
        public static bool OPTIMIZATION_DISABLE_SET_EXTENDED = false;
        public static bool OPTIMIZATION_DISABLE_DISSALLOW_JOINS = false;
        //***************** Performance optimization flags End ********************

        public static double ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio = 10;
        public static bool USE_SHEET_NUMBER_POSTFIX = false;
        public static bool ModelGroupTypeAffectFrameHostIdentity = false;
        public static bool ModelGroupInstanceAffectFrameHostIdentity = false;
        public static bool AllHostAreUniqueInGroup = false;
        public static bool TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE = true;
        public static bool CUT_NOGGINGS_WITH_OPENIGN = false;
        /// <summary>
        /// Private backing field; outside code reaches it only through
        /// EnableMainAssemblyAndCopiesMode.
        /// </summary>
        private static bool ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = false;
        public static bool START_FRAME_COPY_TRIGGER = false;
        public static bool CALCULATE_INSERTS_MASS = false;
        public static bool ADD_INSERTS_TO_ASSEMBLY = false;
        public static bool ADD_CORE_LAYERS_TO_ASSEMBLY = false;
        public static bool ADD_PART_HOSTED_ELEMENTS_TO_ASSEMBLY = true;
        public static bool ADD_FRAMEHOST_HOSTED_ELEMENTS_TO_ASSEMBLY = true;
        public static bool CALCULATE_ASSEMBLY_MASS = true;
        public static bool RECALCULATE_FIRST_LAST_STUD_SPACING = true;
        public static bool AUTO_ALLIGN_CRIPPLES_WITH_STUDS = true;
        public static bool ENABLE_PARAMETER_CACHE = true;
        public static bool DISALLOW_JOINS = false;
        public static bool ADD_TOP_OPENING_CRIPLES_IF_INTERSECTING_OTHER_OPENING = true;
        public static bool MITTER_TOP_BOTTOM_PLATES = false;
        public static bool MITTER_SIDE_STUDS_WITH_PLATES = false;
        public static bool SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR = true;
        public static bool USE_WEAK_EVENTS = true;
        public static bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE = false;
        public static bool TEMPORARY_FIND_TYPES_BY_ID = false;
        public static bool ALLOW_ALL_MATERIAL_TYPES_IN_TYPE_LIST = false;
        public static bool OPEN_ALL_TREE = false;
        public static bool DETAILS_FLIP_HAND = false;
        public static bool DETAILS_FILTER_TYPES_BY_MATERIAL = true;
        public static bool CREATE_SAME_ASSEMBLIES = true;
        public static bool INCLUDE_FRAME_HOST_TO_ASSEMBLY = false;
        public static bool LENGTHEN_ANALYTICAL_LINES = true;
        public static bool CutTopBottomPlatesForSteel = false;
        public static double NewRangeStepI = 2;
        public static double NewRangeStepM = 2;
        public static double NOGGING_BOTTOM_TOP_OVERLAP_DELTA = 0.03;
        public static bool CUT_OPENINGS_FIRST = false;
        public static bool USE_ZERO_LENGTH_SIDING_FOR_ALL = false;
        public static bool USE_KIRIL_INSERT_METHOD = true;
        public static StructuralType STRUCTURAL_TYPE = StructuralType.Beam;
        public static bool USE_KIRILL_INSERT_METHOD_TOP_BOTTOM = true;
        public static bool USE_FRACTIONAL = true;
        public static bool REPLACE_ZERO_WITH_DOT_IN_DIMENSION = true;
        public static bool ROTATE90_TOP_BOTTOM_PLATE_VISIBLE = false;
        public static bool ROTATE180_BY_WALL_DRAW_DIRECTION = true;
        public static double MAX_WALL_CONNECTIONS_OFFSET = 0.5;
        public static bool DEPTH_OF_BEAM_IS_ALWAYS_READONLY = true;
        public static bool IS_DEPTH_BY_CORE_READONLY = false;
        public static bool AGA_BUILD = false;
        public static bool ALLOW_GENERIC_MODEL = false;
        public static bool DISABLE_SELECT_CONFIGURATION_CONFIG = true;
        public static bool DEPTH_BY_CORE_IS_VISBLE_FOR_OPENINGS = true;
        public static bool ROTATE180_READONLY_WOOD = false;
        public static bool CONFIGURATION_FAMILY_BY_SELECTED_SYMBOL_WOOD = false;
        public static bool LOCK_ONLY_AGA_WOOD_FAMILY = true;
        public static bool LOCK_MATERIAL = false;
        public static bool MATERIAL_VISIBLE = false;
        public static bool DBG_ROTATE_BEAMS = true;
        public static bool ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED = true;
        public static RightSideRotateType RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Rotate;
        public static bool ROTATE_WOOD_JOIN_TYPES_TO_INSIDE = false;
        public static bool DEPTH_BY_CORE_IS_NOT_READONLY_FORALL = true;
        public static bool SPLIT_WHEN_NON_MAIN_WALL_TB_1 = true;
        public static double SPLIT_TOPBOTTOM_TRESHOLD = 0.01;
        public static bool IsSmartAssemblies = true;
        public static bool IsSmartAssembliesTool = false;
        /// <summary>
        /// Default header stud kind; IsConnectHeadersToInternalKing handles it with the general
        /// connect setting because it is not TopSupportHeaderStud.
        /// </summary>
        public static StudType StandartHeaderStudType = StudType.HeaderStud;
        public static bool UseFramingDimensioningSystem = false;
        /// <summary>
        /// Identifiers of the three opening tabs; the list is shared and mutable, so adding or
        /// removing an entry affects every reader.
        /// </summary>
        public static List<string> OpeningTabIds = new List<string>() { "WindowFraming", "DoorFraming", "OpeningFraming" };
        public static bool ALLOW_CENTER_FOR_FREE_BOTH = false;
        public static bool ALLOW_DGLR_BIGGER_THEN_STUD_SPACING = false;
        public static bool ALLOW_ALLIGN_TO_SET_NEW_CENTER = false;
        public static bool INVERSE_TOPBOTTOM_PLATE_CUT = true;
        public static bool CONSIDER_JOINS_ON_ELEMENT_BOUNDS_AS_CROSSING = true;
        /// <summary>
        /// Independent of the private flag behind EnableMainAssemblyAndCopiesMode; setting one does
        /// not change the other.
        /// </summary>
        public static bool SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = false;
        /// <summary>
        /// Plain pass-through to the private field, with no validation or side effects.
        /// </summary>
        public static bool EnableMainAssemblyAndCopiesMode
        {
            get { return GLOBAL_SETTINGS.ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE; }
            set { GLOBAL_SETTINGS.ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = value; }
        }
        public static string SDC = "SDC";
        /// <summary>
        /// Resolved once, when the class is first initialized, so a later change of language does
        /// not alter the stored text.
        /// </summary>
        public static string ASSEMBLY_CREATED = Localization.GetString("labelAssemblyCreatedUpdated", "Assembly Created-Updated");

        /// <summary>
        /// Chooses the main assembly from a list of instances; it defaults to the owning-views
        /// rule, and because it is a public static delegate any code can replace it.
        /// </summary>
        public static Func<List<AssemblyInstance>, AssemblyInstance> FramingMainAssemblyCallback = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews;

        // static global
        private static BeamTypesCahce _globalBeamsStatic;
        /// <summary>
        /// Public backing field for GlobalDetailsStatic; writes here bypass the property, but the
        /// lazy getter still rebuilds the cache if it is left null.
        /// </summary>
        public static BeamTypesCahce _globalDetailsStatic;
        /// <summary>
        /// Source document for the lazy caches; assign it through SetStaticDocument so that
        /// DetailSettings receives the same document.
        /// </summary>
        public static Document DocumentStatic;

        /// <summary>
        /// Returns true for every configuration type and every value of mt, so this check never
        /// hides a frame type.
        /// </summary>
        public static bool IsFrameTypeVisible(ConfigurationType ct, int mt)
        {
            return true;
        }

        /// <summary>
        /// Layer types to switch off for the active tool. A wall with the steel tool gets WoodLog,
        /// Nailer and Batting, plus VerticalSiding and Siding when the Rockwool tool is on. A wall
        /// with any other tool gets an empty list. Any non-wall host gets WoodLog, Nailer and
        /// VerticalSiding. Each call returns a new list, so callers may modify it.
        /// </summary>
        public static List<FrameLayerType> GetDisabledLayerTypes()
        {
            var ret = new List<FrameLayerType>();
            if (GLOBAL_STATE.IsWall())
            {
                if (GLOBAL_STATE.IsSteelTool())
                {
                    ret.Add(FrameLayerType.WoodLog);
                    ret.Add(FrameLayerType.Nailer);
                    ret.Add(FrameLayerType.Batting);
                    if (GLOBAL_STATE.IsRockwoolTool)
                    {
                        ret.Add(FrameLayerType.VerticalSiding);
                        ret.Add(FrameLayerType.Siding);
                    }
                }
            }
            else
            {
                // Non-wall hosts keep Siding and Batting available in this list.
                ret.Add(FrameLayerType.WoodLog);
                ret.Add(FrameLayerType.Nailer);
                ret.Add(FrameLayerType.VerticalSiding);
            }
            return ret;
        }



        /// <summary>
        /// Adds every type the configuration filter view model has deselected to the tool-based
        /// list. Example: the tool list {NONE, Steel} with Steel and Siding unticked in the filter
        /// gives {NONE, Steel, Siding}, with Steel added only once.
        /// </summary>
        public static List<ConfigurationType> GetDisabledFrameTypes()
        {
            List<ConfigurationType> ret = GetDisabledFrameTypesForTool();
            // If reading the filter throws, the catch keeps whatever was gathered so far, so at
            // least the tool list is returned.
            try
            {

                foreach (var invisible in FrameConfigurationsFilterVm.Get().Model.Filter.Where(x => !x.IsSelected))
                {
                    // Linear duplicate check, so each configuration type appears once.
                    if (ret.All(x => x != invisible.Item))
                    {
                        ret.Add(invisible.Item);
                    }
                }
            }
            catch
            {

            }
            return ret;
        }



        /// <summary>
        /// Configuration-type counterpart of GetDisabledLayerTypes, with WoodNailer in place of
        /// Nailer; unlike that method, it adds nothing extra for hosts that are neither wall nor
        /// floor/roof.
        /// </summary>
        public static List<ConfigurationType> GetDisabledFrameTypesForTool()
        {

            // NONE and Steel are disabled for every tool.
            List<ConfigurationType> ret = new List<ConfigurationType> { ConfigurationType.NONE, ConfigurationType.Steel };
            if (GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsSteelTool())
            {
                ret.Add(ConfigurationType.WoodLog);
                ret.Add(ConfigurationType.WoodNailer);
                ret.Add(ConfigurationType.Batting);
                if (GLOBAL_STATE.IsRockwoolTool)
                {
                    ret.Add(ConfigurationType.VerticalSiding);
                    ret.Add(ConfigurationType.Siding);
                }
            }

            // Checked separately from the wall branch; floor and roof tools disable these whatever
            // the material.
            if (GLOBAL_STATE.IsFloorRoof())
            {
                ret.Add(ConfigurationType.WoodLog);
                ret.Add(ConfigurationType.WoodNailer);
                ret.Add(ConfigurationType.VerticalSiding);
            }
            return ret;
        }


        /// <summary>
        /// Must run before the lazy caches are first read, because they are built from
        /// DocumentStatic. It replaces only the document; a cache that is already built stays in
        /// place until it is assigned through its setter.
        /// </summary>
        public static void SetStaticDocument(Document doc)
        {
            DocumentStatic = doc;
            DetailSettings.doc = doc;
        }

        /// <summary>
        /// Top-support header studs use their own tool setting; every other header stud type,
        /// including the default HeaderStud, uses ConnectHeadersToInternalKingStuds.
        /// </summary>
        public static bool IsConnectHeadersToInternalKing(ToolSettings toolSettings, StudType headerStudType)
        {
            if (headerStudType == StudType.TopSupportHeaderStud)
            {
                return toolSettings.ConnectTopSupportHeadersToInternalKingStuds;
            }
            return toolSettings.ConnectHeadersToInternalKingStuds;
        }
        /// <summary>
        /// Builds the cache on first read from DocumentStatic and then keeps it; while no document
        /// is set, it returns null and tries again on the next read. The prompt helpers use the
        /// setter to put in a rebuilt cache.
        /// </summary>
        public static BeamTypesCahce GlobalBeamsCache
        {
            get
            {
                if (_globalBeamsStatic == null && DocumentStatic != null)
                {
                    _globalBeamsStatic = Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities.InitMaterialClassTypes(DocumentStatic);
                }
                return _globalBeamsStatic;
            }
            set { _globalBeamsStatic = value; }
        }

        /// <summary>
        /// Same lazy pattern as GlobalBeamsCache, but built with makeDetails set to false and kept
        /// in its own field, so the two caches are independent.
        /// </summary>
        public static BeamTypesCahce GlobalDetailsStatic
        {
            get
            {
                if (_globalDetailsStatic == null && DocumentStatic != null)
                {
                    _globalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(DocumentStatic, makeDetails: false);
                }
                return _globalDetailsStatic;
            }
            set { _globalDetailsStatic = value; }
        }


        /// <summary>
        /// True only for nogging previews: siding configurations show on every host type, while
        /// WoodLog and Batting show only on wall frames. Calls that are not for noggings, and any
        /// exception, give false.
        /// </summary>
        internal static bool IsTypePreviewVsible(ConfigurationType ct, bool nogging = false)
        {
            try
            {
                if (nogging)
                {
                    if (ConfigurationTypeUtils.IsSidingConfiguration(ct) || ct == ConfigurationType.WoodLog || ct == ConfigurationType.Batting)
                    {
                        // The second clause lets siding through on non-wall hosts, so together the
                        // two clauses mean a wall frame, or siding on any host.
                        if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame || (ConfigurationTypeUtils.IsSidingConfiguration(ct) && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)) {
                            return true;
                        }
                    }
                }

            }
            catch
            {

            }

            return false;

        }

        /// <summary>
        /// Hidden only for wood material while OPEN_ALL_TREE is off; steel, other materials, and a
        /// failure to read the material all leave it visible.
        /// </summary>
        public static bool IsRotate180Visible()
        {
            try
            {
                if (GLOBAL_STATE.GetCurrentStructuralMaterialType() == StructuralMaterialType.Wood && !OPEN_ALL_TREE)
                {
                    return false;
                }

            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Reports whether the cache holds at least one type of the active material with a
        /// non-blank beam usage; steel is assumed unless the wood tool is active. With no cache, or
        /// on an exception, it returns true so callers are not blocked. Only a cache that exists
        /// but has no usable type gives false, with an optional warning first.
        /// </summary>
        public static bool IsAnyBeamPresent(bool showMessage = true)
        {
            try
            {
                if (GlobalBeamsCache != null)
                {
                    StructuralMaterialType matType = StructuralMaterialType.Steel;

                    if (GLOBAL_STATE.IsWoodTool())
                    {
                        matType = StructuralMaterialType.Wood;
                    }
                    // Guards against a missing dictionary, a missing material key and an empty
                    // list before scanning.
                    if (GlobalBeamsCache.BeamTypesByStrMaterial != null
                        && GlobalBeamsCache.BeamTypesByStrMaterial.ContainsKey(matType)
                        && GlobalBeamsCache.BeamTypesByStrMaterial[matType].Count > 0)
                    {
                        // Example: three wood types with usages blank, blank and "Stud" give true;
                        // if all three are blank, the result is false.
                        if (GlobalBeamsCache.BeamTypesByStrMaterial[matType].Any(x => !String.IsNullOrWhiteSpace(BeamCreator.GetBeamUsage(x))))
                        {
                            return true;
                        }
                    }

                    // Reached when the cache exists but holds no usable type for the material.
                    if (showMessage)
                    {
                        MessageBoxUtilities.ShowMessage(Localization.GetString("messageRunLoadTypesCommand"),
                            System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    return false;
                }
            }
            catch
            {

            }

            // Reached when the cache is null or a lookup threw.
            return true;
        }

        /// <summary>
        /// Checks silently first. If nothing usable is found, it asks the user whether to load
        /// framing types, with No as the default answer. On Yes, the library loader runs inside the
        /// shared GlobalTransaction, and after a successful load the beam cache is rebuilt from doc
        /// and checked again. Returns the latest result, which is the first check's result when the
        /// user declines or anything throws.
        /// </summary>
        public static bool IsAnyBeamPresentIfNoPromptToLoad(Document doc, bool initDetails = false)
        {
            bool isAnyBeamPresent = IsAnyBeamPresent(false);

            try
            {
                if (!isAnyBeamPresent)
                {
                    bool wasShown = false;

                    // The progress window is hidden so it does not cover the question, and it is
                    // shown again afterwards only if it had been visible.
                    if (Progress.IsShown)
                    {
                        wasShown = true;
                        Progress.Hide();
                    }
                    var dialogResult = MessageBoxUtilities.ShowMessageYesNo(Localization.GetString("messageNoStrFramingTypesRunLoadTypesCommand"),
                                              MessageBoxIcon.Question, defaultBtnSelected: false);
                    if (dialogResult == DialogResult.Yes)
                    {


                        // The loader receives the current global transaction, not a new one.
                        Classes.Library.LoadFramingTypesFromLibraryService loader = new LoadFramingTypesFromLibraryService(new UIApplication(doc.Application), GlobalTransaction.Transaction);
                        Result loadResult = loader.LoadFamiliesFromLibrary();

                        if (loadResult == Result.Succeeded)
                        {
                            // The reset rebuild is used rather than the lazy getter, so newly
                            // loaded families replace the old cache contents.
                            GlobalBeamsCache = DefaultSettingsUtilities.ResetThenInitMaterialClassTypes(doc);
                            isAnyBeamPresent = IsAnyBeamPresent(false);
                        }
                        // Runs after any Yes answer, whether the load succeeded or not, so a
                        // global transaction is started again for the caller.
                        GlobalTransaction.StartTransaction();
                    }

                    if (wasShown)
                    {
                        Progress.Show();

                    }
                }
            }
            catch
            {

            }

            return isAnyBeamPresent;
        }

        /// <summary>
        /// Returns false only when a cache exists, the tool has a required family name, and no type
        /// of that family matching the current material and the empty types filter is found; every
        /// other path, including an exception, returns true.
        /// </summary>
        private static bool CheckIfSpecificBeamsArePresent(Document doc)
        {
            try
            {
                if (GlobalBeamsCache != null)
                {
                    string requiredFamName = GetRequiredFamilyName(doc);
                    if (!String.IsNullOrWhiteSpace(requiredFamName))
                    {
                        var foundFamily = GlobalBeamsCache?.FindTypeByFamilyName(requiredFamName, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                            Forms.DefaultFrameInfoWPF.GetEmptyTypesFilter());
                        return foundFamily != null;
                    }
                }

            }
            catch
            {

            }

            return true;
        }

        /// <summary>
        /// Maps the active tool to the family expected in the document; metric documents get the M_
        /// prefix and all others get I_. Checks run in the order wood wall, wood floor, wood roof,
        /// steel wall or floor, steel roof, and the first match wins. Example: a steel floor in an
        /// imperial document gives "I_MF Stud-Joist". An unmatched tool or an exception gives
        /// String.Empty.
        /// </summary>
        private static string GetRequiredFamilyName(Document doc)
        {
            try
            {
                if (GLOBAL_STATE.IsWoodWall())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_WF Stud";
                    }
                    return "I_WF Stud";
                }

                if (GLOBAL_STATE.IsWoodFloor())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_WF Joist";
                    }
                    return "I_WF Joist";
                }
                if (GLOBAL_STATE.IsWoodRoof())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_Roof_Frame Common Joist";
                    }
                    return "I_Roof_Frame Common Joist";
                }
                // Steel walls and steel floors share one family.
                if (GLOBAL_STATE.IsSteelWall() || GLOBAL_STATE.IsSteelFloor())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_MF Stud-Joist";
                    }
                    return "I_MF Stud-Joist";
                }
                if (GLOBAL_STATE.IsSteelRoof())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_MF Rafter Joist";
                    }
                    return "I_MF Rafter Joist";
                }
            }
            catch
            {

            }

            return String.Empty;
        }


        /// <summary>
        /// Same flow as IsAnyBeamPresentIfNoPromptToLoad, and it also rebuilds the details cache
        /// into globalDetails after a successful load. The ref argument is left untouched when
        /// types already exist, when the user declines, or when loading fails; GlobalDetailsStatic
        /// itself is not updated here.
        /// </summary>
        public static bool IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(Document doc, ref BeamTypesCahce globalDetails)
        {
            bool isAnyBeamPresent = IsAnyBeamPresent(false);

            try
            {
                if (!isAnyBeamPresent)
                {
                    bool wasShown = false;

                    if (Progress.IsShown)
                    {
                        wasShown = true;
                        Progress.Hide();
                    }
                    var dialogResult = MessageBoxUtilities.ShowMessageYesNo(Localization.GetString("messageNoStrFramingTypesRunLoadTypesCommand"),
                                              MessageBoxIcon.Question, defaultBtnSelected: false);
                    if (dialogResult == DialogResult.Yes)
                    {


                        Classes.Library.LoadFramingTypesFromLibraryService loader = new LoadFramingTypesFromLibraryService(new UIApplication(doc.Application)
                            , GlobalTransaction.Transaction);
                        Result loadResult = loader.LoadFamiliesFromLibrary();

                        if (loadResult == Result.Succeeded)
                        {
                            GlobalBeamsCache = DefaultSettingsUtilities.ResetThenInitMaterialClassTypes(doc);
                            isAnyBeamPresent = IsAnyBeamPresent(false);
                            // Built after the beam cache is reset, with makeDetails set to false
                            // like GlobalDetailsStatic.
                            globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(doc, makeDetails: false);
                        }
                        GlobalTransaction.StartTransaction();
                    }

                    if (wasShown)
                    {
                        Progress.Show();

                    }
                }
            }
            catch
            {

            }

            return isAnyBeamPresent;
        }

        /// <summary>
        /// Returns true for every configuration type and document.
        /// </summary>
        public static bool IsFrameEndSplitsEnabled(ConfigurationType ct, Document doc)
        {
            return true;
        }

    }
}
