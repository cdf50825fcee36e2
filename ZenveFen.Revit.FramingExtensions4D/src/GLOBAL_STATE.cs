/*
 * Holds the process-wide tool mode, made of the frame host type (FRAME_HOST_TYPE) and the material
 * family (WPT). From these it derives the Revit categories, element predicates, labels and
 * structural material the tool works with. InitFrameHostType sets the host type, and every Is*
 * helper and category method reads the current values on each call. Both should therefore be set
 * before those methods are used, and a later change affects all following calls. The class also
 * carries shared objects that other code can replace: the parameter persistor, dynamic add-in
 * settings and an assembly-creation callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using ZenveFen.Common;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parameters;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.UI;

using Config = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace ZenveFen.Revit.FramingExtensions4D
{
    public static class GLOBAL_STATE
    {
        /// <summary>
        /// Starts as WallFrame and changes through InitFrameHostType or direct assignment.
        /// </summary>
        public static FrameHostType FRAME_HOST_TYPE { get; set; } = FrameHostType.WallFrame;
        public const FrameHostType FRAME_HOST_TYPE_WALL_STUDS = FrameHostType.WallFrame;
        public static bool SMART_WALLS = false;
        /// <summary>
        /// Read by GetFamilyStrictByFiltervalue: when true, non-brace lookups are no longer strict.
        /// </summary>
        public static bool IS_LOCKED_CONFIG = false;
        public static string CommonSettingFolderName = "Wall+";
        public static string W_FrameTemplate = "Wall_Frame";
        public static string W_SidingTemplate = "Wall_Siding";
        public static string W_LogTemplate = "Wall_Log";
        public static string W_NailerTemplate = "Wall_Nailer";
        public static string W_BraceTemplate = "Wall_Brace";
        public static string W_BraceTemplate2 = "WF Brace";
        public static bool IsRockwoolTool = false;
        public static bool IsRalvolixTool = false;
        /// <summary>
        /// The initial WoodAndSteel matches none of the single-material checks. IsWoodTool,
        /// IsSteelTool and IsConcreteTool all return false, and GetCurrentStructuralMaterialType
        /// falls through to Wood.
        /// </summary>
        public static WallPlusType WPT = WallPlusType.WoodAndSteel;

        /// <summary>
        /// Returns a localized label. FloorFrame and RoofFrame get their own captions; every other
        /// host type, including truss, rafter and CLT, gets the wall caption.
        /// </summary>
        public static string GetFrameHostString()
        {
            switch (FRAME_HOST_TYPE)
            {
                case FrameHostType.WallFrame:
                    return Localization.GetString("globalCaptionWall");
                case FrameHostType.FloorFrame:
                    return Localization.GetString("globalCaptionFloor");
                case FrameHostType.RoofFrame:
                    return Localization.GetString("globalCaptionRoof");
                default:
                    return Localization.GetString("globalCaptionWall");
            }
        }

        /// <summary>
        /// Ignores all of its arguments and returns a new empty list on every call.
        /// </summary>
        public static System.Collections.Generic.List<string> GetFamilyFilter(Autodesk.Revit.DB.Document doc, Config.ConfigurationType ct, bool brace = false, bool disableBraceFiler = false)
        {
            return new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// AllowFamiliesByFilter always returns true, so the result is true for a brace and true
        /// for a non-brace when IS_LOCKED_CONFIG is false. It is false only for a non-brace under a
        /// locked config, or when an exception occurs.
        /// </summary>
        public static bool GetFamilyStrictByFiltervalue(Config.ConfigurationType ct, bool brace = false)
        {
            try
            {
                if (brace)
                {
                    return true;
                }
                else if (GLOBAL_STATE.AllowFamiliesByFilter(ct) && GLOBAL_STATE.IS_LOCKED_CONFIG == false)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
            }
            return false;
        }

        public static bool AllowFamiliesByFilter(Config.ConfigurationType ct)
        {
            return true;
        }

        /// <summary>
        /// Replaces the shared persistor with a fresh instance. Code that kept a reference to the
        /// old one keeps that old instance, not the new one.
        /// </summary>
        public static void ResetParameterPersistor()
        {
            PARAMETER_PERSISTOR = new ElementGroupParameterPersistor();
        }

        /// <summary>
        /// Extension on a list of elements. It keeps those that pass IsValidFrameHostPredicate for
        /// the current FRAME_HOST_TYPE and returns them in a new list, in their original order.
        /// </summary>
        public static System.Collections.Generic.List<Element> GetFrameHostFromElements(this System.Collections.Generic.List<Element> hostObjects)
        {
            var res = new System.Collections.Generic.List<Element>();
            System.Predicate<Element> p = IsValidFrameHostPredicate();
            return System.Linq.Enumerable.ToList(hostObjects.FindAll(p));
        }

        /// <summary>
        /// Returns the first element, in list order, that passes the current host predicate. It
        /// returns null when none does or the list is empty.
        /// </summary>
        public static Element GetSingleFrameHostFromElements(System.Collections.Generic.List<Element> hostObjects)
        {
            var res = new System.Collections.Generic.List<Element>();
            System.Predicate<Element> p = IsValidFrameHostPredicate();
            res = System.Linq.Enumerable.ToList(hostObjects.FindAll(p));
            return System.Linq.Enumerable.FirstOrDefault(res);
        }

        /// <summary>
        /// Single-category form: floors for FloorFrame, roofs for RoofFrame, and walls for every
        /// other host type, including CLT, truss and rafter.
        /// </summary>
        public static BuiltInCategory GetBuiltinCategoryOfTool()
        {
            if (FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                return BuiltInCategory.OST_Floors;
            }
            else if (IsRoof())
            {
                return BuiltInCategory.OST_Roofs;
            }
            else
            {
                return BuiltInCategory.OST_Walls;
            }
        }

        /// <summary>
        /// Collects categories per host type. For example, RoofFrame with includeParts gives
        /// [OST_Roofs, OST_Parts], and CltFrame gives floors, ceilings, roofs and walls. TrussFrame
        /// and RafterFrame add nothing, so their list is empty unless parts are included.
        /// </summary>
        public static System.Collections.Generic.List<BuiltInCategory> GetBuiltinCategoriesOfTool(bool includeParts)
        {
            var strings = new System.Collections.Generic.List<BuiltInCategory>();

            if (FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                strings.Add(BuiltInCategory.OST_Floors);
                strings.Add(BuiltInCategory.OST_Ceilings);
            }
            if (IsRoof())
            {
                strings.Add(BuiltInCategory.OST_Roofs);
            }
            if (FRAME_HOST_TYPE == FrameHostType.WallFrame)
            {
                strings.Add(BuiltInCategory.OST_Walls);
            }
            if (FRAME_HOST_TYPE == FrameHostType.CltFrame)
            {
                strings.Add(BuiltInCategory.OST_Floors);
                strings.Add(BuiltInCategory.OST_Ceilings);
                strings.Add(BuiltInCategory.OST_Roofs);
                strings.Add(BuiltInCategory.OST_Walls);
            }
            if (includeParts)
            {
                strings.Add(BuiltInCategory.OST_Parts);
            }
            return strings;


        }

        /// <summary>
        /// Ignores FRAME_HOST_TYPE and always lists floors, ceilings, roofs and walls, plus parts
        /// when asked.
        /// </summary>
        public static System.Collections.Generic.List<BuiltInCategory> GetAllBuiltinCategoriesOfTool(bool includeParts)
        {
            var strings = new System.Collections.Generic.List<BuiltInCategory>();
            strings.Add(BuiltInCategory.OST_Floors);
            strings.Add(BuiltInCategory.OST_Ceilings);
            strings.Add(BuiltInCategory.OST_Roofs);
            strings.Add(BuiltInCategory.OST_Walls);
            if (includeParts)
            {
                strings.Add(BuiltInCategory.OST_Parts);
            }
            return strings;
        }

        /// <summary>
        /// Integer forms of the two category lists, in the same order, for code that compares raw
        /// category ids.
        /// </summary>
        public static System.Collections.Generic.List<int> GetAllBuiltinCategoriesOfToolInt(bool includeParts)
        {
            return GetAllBuiltinCategoriesOfTool(includeParts).Select(x => (int)x).ToList();
        }
        public static System.Collections.Generic.List<int> GetBuiltinCategoriesOfToolInt(bool includeParts)
        {
            return GetBuiltinCategoriesOfTool(includeParts).Select(x => (int)x).ToList();
        }

        /// <summary>
        /// The host type is read once, when the predicate is built, so a predicate kept after
        /// FRAME_HOST_TYPE changes still tests for the old type. Truss and rafter modes fall
        /// through to the wall test.
        /// </summary>
        public static System.Predicate<Element> IsValidFrameHostPredicate()
        {
            if (FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                return x => x is CeilingAndFloor;
            }
            if (IsRoof())
            {
                return x => x is RoofBase;

            }
            if (FRAME_HOST_TYPE == FrameHostType.CltFrame)
            {
                return x => (x is CeilingAndFloor || x is RoofBase || x is Wall);

            }
            return x => x is Wall;
        }

        /// <summary>
        /// Each ScheduleAs* value maps to the same frame type as its plain counterpart. An unmatched value
        /// leaves FRAME_HOST_TYPE unchanged.
        /// </summary>
        public static void InitFrameHostType(HostType hostType)
        {
            // The checks are independent ifs rather than else-if. Because hostType equals at most
            // one value, at most one assignment runs.
            if (hostType == HostType.WallHost)
            {
                FRAME_HOST_TYPE = FrameHostType.WallFrame;
            }
            if (hostType == HostType.RoofHost)
            {
                FRAME_HOST_TYPE = FrameHostType.RoofFrame;
            }
            if (hostType == HostType.FloorHost)
            {
                FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            }
            if (hostType == HostType.TrussMember)
            {
                FRAME_HOST_TYPE = FrameHostType.TrussFrame;
            }
            if (hostType == HostType.Rafter)
            {
                FRAME_HOST_TYPE = FrameHostType.RafterFrame;
            }
            if (hostType == HostType.CltPanel)
            {
                FRAME_HOST_TYPE = FrameHostType.CltFrame;
            }
            if (hostType == HostType.ScheduleAsWall)
            {
                FRAME_HOST_TYPE = FrameHostType.WallFrame;
            }
            if (hostType == HostType.ScheduleAsFloor)
            {
                FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            }
            if (hostType == HostType.ScheduleAsRoof)
            {
                FRAME_HOST_TYPE = FrameHostType.RoofFrame;
            }
        }

        /// <summary>
        /// True for every non-wall host type, so truss, rafter and CLT frames count as floor/roof
        /// here even though IsFloor and IsRoof are both false for them.
        /// </summary>
        public static bool IsFloorRoof()
        {
            return (FRAME_HOST_TYPE != FrameHostType.WallFrame);
        }

        public static bool IsSteelFloorRoof()
        {
            return (IsFloorRoof() && IsSteelTool());
        }

        public static bool IsWoodFloorRoof()
        {
            return (IsFloorRoof() && IsWoodTool());
        }

        public static bool IsRoof()
        {
            return (FRAME_HOST_TYPE == FrameHostType.RoofFrame);
        }
        public static bool IsFloor()
        {
            return (FRAME_HOST_TYPE == FrameHostType.FloorFrame);
        }
        public static bool IsFloorConcrete()
        {
            return IsFloor() && IsConcreteTool();
        }

        public static bool IsWall()
        {
            return (FRAME_HOST_TYPE == FrameHostType.WallFrame);
        }
        public static bool IsWoodWall()
        {
            return (IsWall() && (IsWoodTool()));
        }
        public static bool IsSteelWall()
        {
            return (IsWall() && (IsSteelTool()));
        }

        public static bool IsWoodFloor()
        {
            return IsFloor() && IsWoodTool();
        }

        public static bool IsSteelFloor()
        {
            return IsFloor() && IsSteelTool();
        }

        public static bool IsWoodRoof()
        {
            return (IsRoof() && IsWoodTool());
        }

        public static bool IsSteelRoof()
        {
            return (IsRoof() && IsSteelTool());
        }

        public static bool IsWoodTool()
        {
            return WPT == WallPlusType.Wood;
        }
        /// <summary>
        /// Concrete counts as steel here, so IsSteelWall, IsSteelFloor, IsSteelRoof,
        /// IsSteelFloorRoof and the metal lengthen names also apply to concrete.
        /// </summary>
        public static bool IsSteelTool()
        {
            return (WPT == WallPlusType.Steel || IsConcreteTool());
        }

        public static bool IsConcreteTool()
        {
            return (WPT == WallPlusType.Concrete);
        }

        /// <summary>
        /// Returns fixed English words, not localized ones: Floor, Roof, or Wall for every other
        /// host type.
        /// </summary>
        public static string GetToolFrameHostString()
        {
            if (FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                return "Floor";
            }
            else if (IsRoof())
            {
                return "Roof";
            }
            return "Wall";
        }

        #region Dynamic Settings from Smar Tools
        /// <summary>
        /// Both start null until assigned.
        /// </summary>
        public static SmartAssembliesAddinInfo SMART_ASSEMBLIES_DYNAMIC_SETTINGS = null;
        public static FramingAddinInfo FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS = null;
        #endregion

        /// <summary>
        /// One instance shared by all callers until ResetParameterPersistor swaps it.
        /// </summary>
        public static ElementGroupParameterPersistor PARAMETER_PERSISTOR = new ElementGroupParameterPersistor();

        /// <summary>
        /// Returns the private IsLightVersion flag, which starts false.
        /// </summary>
        public static bool IsLTVersion()
        {
            return IsLightVersion;
        }

        static bool IsLightVersion = false;

        /// <summary>
        /// Returns constant true regardless of state.
        /// </summary>
        public static bool IsNew2020LibrarySystem()
        {
            return true;
        }

        /// <summary>
        /// True only for wood tools on wall, floor or roof host types. Steel, concrete,
        /// WoodAndSteel and the other host types give false.
        /// </summary>
        public static bool IsNew2020LibrarySystemImages()
        {
            return (IsWoodWall() || IsWoodFloor() || IsWoodRoof());
        }

        /// <summary>
        /// Concrete is tested first because IsSteelTool is also true for concrete; swapping the
        /// order would map concrete to Steel.
        /// </summary>
        internal static StructuralMaterialType GetCurrentStructuralMaterialType()
        {

            if (IsConcreteTool())
            {
                return StructuralMaterialType.PrecastConcrete;
            }
            else if (IsSteelTool())
            {
                return StructuralMaterialType.Steel;
            }
            return StructuralMaterialType.Wood;
        }

        #region Actions of manage Interface
        /// <summary>
        /// The default callback ignores its list and reports Succeeded. Other code can assign a
        /// different delegate to this field.
        /// </summary>
        public static System.Func<System.Collections.Generic.List<WallAndFrames>, Autodesk.Revit.UI.Result> CreateAssemblyCalback = x => Autodesk.Revit.UI.Result.Succeeded;
        #endregion
    }
}
