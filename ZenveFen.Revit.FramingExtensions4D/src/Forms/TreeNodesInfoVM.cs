/*
 * Holds the caption, tree icon, preview-image key and visibility flag for each node of a settings
 * tree, and pushes them onto the live tab collection of a dialog. The static factories build one
 * variant per configuration by layering. GetBattenInfo and GetVerticalSidingInfo start from
 * GetSidingInfo, which starts from GetLogInfo, which starts from the material constructor. Each
 * layer overwrites what the layer below set, so the last assignment to a node wins. The SetTo
 * overload that takes a tab collection matches tabs by TAG and copies name, icon and visibility
 * onto them. SetTabNames and GetPreviewImage derive per-parameter captions and preview keys from
 * the stored configuration type and frame host.
 */
using System;
using System.Linq;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
	/// <summary>
	/// The node objects are class instances held by reference, so a node assigned into another
	/// instance by SetTo is shared. An edit made through either instance shows in both.
	/// </summary>
	public class TreeNodesInfoVM
	{
		/// <summary>
		/// Starts as FloorFrame. The parameterless constructor does not assign it, so a tree made
		/// with new TreeNodesInfoVM() reports FloorFrame until a factory, the material constructor
		/// or SetTo changes it.
		/// </summary>
		private FrameHostType _ft = FrameHostType.FloorFrame;
		/// <summary>
		/// Chooses the prefix that GetPreviewImage puts before preview keys and is passed to
		/// GetTabName for captions. The parameterless constructor leaves it at the enum's default
		/// value.
		/// </summary>
		private ConfigurationType ct;

		/// <summary>
		/// Field initializers run before any constructor body, so every instance starts with these
		/// wall-style nodes. The image paths are WPF pack URIs into the add-in's compiled
		/// resources, and the captions are looked up in the localization table when the instance is
		/// created.
		/// </summary>
		private TreeNodeInfoVM _commonSettings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionCommonSettings", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Common_Settings.png", "CommonSettings", "WallFrame");
		/// <summary>
		/// Starts with a literal English caption, which the parameterless constructor always
		/// replaces with a host-dependent localized one.
		/// </summary>
		private TreeNodeInfoVM _wallFraming = new TreeNodeInfoVM("Wall Framing",
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Common_Settings.png", "WallFraming", "OpeningFrame");
		private TreeNodeInfoVM _windowFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionWindowFraming", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Window_Framing.png", "WindowFraming",
			"OpeningFrame");
		private TreeNodeInfoVM _doorFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionDoorFraming", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Door_Framing.png", "DoorFraming", "DoorFraming");
		private TreeNodeInfoVM _openingFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionOpeningFraming", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Opening_Framing.png", "OpeningFraming", "OpeningFrame");
		/// <summary>
		/// The L and T Connection captions start as literal English text, which the parameterless
		/// constructor replaces with localized strings.
		/// </summary>
		private TreeNodeInfoVM _lConnection = new TreeNodeInfoVM("L Connection",
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\L_Connections.png", "LConnection", "OpeningFrame");
		private TreeNodeInfoVM _tConnection = new TreeNodeInfoVM("T Connection",
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\T_Connections.png", "TConnection", "OpeningFrame");
		/// <summary>
		/// The parameterless constructor later overwrites this caption using a different key,
		/// globalCaptionFConnection.
		/// </summary>
		private TreeNodeInfoVM _fConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionFreeEndConnection", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Free_End_Connection.png", "FConnection", "OpeningFrame");
		private TreeNodeInfoVM _vConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\V_Connections.png", "VConnection", "OpeningFrame");
		private TreeNodeInfoVM _ridge = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionRidgeStud", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Ridge.png", "Ridge", "OpeningFrame");
		/// <summary>
		/// Both nogging nodes start with the same icon. The material constructor and the factories
		/// are where they get separate icons and preview keys.
		/// </summary>
		private TreeNodeInfoVM _nogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging1", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Noging.png", "Nogging", "Nogging");
		private TreeNodeInfoVM _nogging2 = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging2", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Noging.png", "Nogging", "Bridging");
		private TreeNodeInfoVM _verticalNogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\SecondaryNoging.png", "Nogging", "SecondaryNoggingNotAlternating");
		private TreeNodeInfoVM _cutOpenings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabHorizontalServiceHoles", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\CutOpenings.png", "Nogging", "HorizontalServiceHoles");
		private TreeNodeInfoVM _horAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("treeHorizontalAdditionalElements", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\AddHor.png", "Nogging", "AddHorElement");
		private TreeNodeInfoVM _vertHolesElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabVerticalServiceHoles", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\VerticalHoles.png", "Nogging", "AddVerHoles");
		private TreeNodeInfoVM _detailsOnStud = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnStud", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\VerticalHoles.png", "Nogging", "AddDetailsonHorizontal");
		private TreeNodeInfoVM _detailsOnHorElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnHorizontal", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\DetailsOnHorizontal.png", "Nogging", "AddDetailsonHorizontal");
		private TreeNodeInfoVM _verAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\AddVer.png", "Nogging", "AddVerElement");
		private TreeNodeInfoVM _brace = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionBracing", ""),
			"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Bracing.png", "Brace", "Bracing");

		/// <summary>
		/// Тип фрейма стен, пола или крыши
		/// </summary>
		public FrameHostType Ft
		{
			get { return _ft; }
			set { _ft = value; }
		}

		/// <summary>
		/// Позволяет определить тип конфигурации и схему имен закладок
		/// </summary>
		public ConfigurationType Ct
		{
			get { return ct; }
			set { ct = value; }
		}

		/// <summary>
		/// Вкладка "Общего Настроек"
		/// </summary>
		public TreeNodeInfoVM CommonSettings
		{
			get { return _commonSettings; }
			set { _commonSettings = value; }
		}

		/// <summary>
		/// Общие настройки стеновых балок.
		/// </summary>
		public TreeNodeInfoVM WallFraming
		{
			get { return _wallFraming; }
			set { _wallFraming = value; }
		}
		    
		/// <summary>
		/// Общие настройки проемов окон.
		/// </summary>
		public TreeNodeInfoVM WindowFraming
		{
			get { return _windowFraming; }
			set { _windowFraming = value; }
		}

		/// <summary>
		/// Общие настройки проемов дверей.
		/// </summary>
		public TreeNodeInfoVM DoorFraming
		{
			get { return _doorFraming; }
			set { _doorFraming = value; }
		}

		/// <summary>
		/// Общие настройки балок проемов стен.
		/// </summary>
		public TreeNodeInfoVM OpeningFraming
		{
			get { return _openingFraming; }
			set { _openingFraming = value; }
		}

		/// <summary>
		/// Соединение углов Г-образного типа
		/// </summary>
		public TreeNodeInfoVM LConnection
		{
			get { return _lConnection; }
			set { _lConnection = value; }
		}

		/// <summary>
		/// Соединение углов Т-образного типа
		/// </summary>
		public TreeNodeInfoVM TConnection
		{
			get { return _tConnection; }
			set { _tConnection = value; }
		}

		/// <summary>
		/// Соединение углов свободный конец
		/// </summary>
		public TreeNodeInfoVM FConnection
		{
			get { return _fConnection; }
			set { _fConnection = value; }
		}

		/// <summary>
		/// Соединение углов V-образного типа
		/// </summary>
		public TreeNodeInfoVM VConnection
		{
			get { return _vConnection; }
			set { _vConnection = value; }
		}

		/// <summary>
		/// Коньковые стойки
		/// </summary>
		public TreeNodeInfoVM Ridge
		{
			get { return _ridge; }
			set { _ridge = value; }
		}

		/// <summary>
		/// Ригели (ноггинги).
		/// </summary>
		public TreeNodeInfoVM Nogging
		{
			get { return _nogging; }
			set { _nogging = value; }
		}

		/// <summary>
		/// Ригели (ноггинги), второй набор.
		/// </summary>
		public TreeNodeInfoVM Nogging2
		{
			get { return _nogging2; }
			set { _nogging2 = value; }
		}

		/// <summary>
		/// Вертикальные ригели.
		/// </summary>
		public TreeNodeInfoVM VerticalNogging
		{
			get { return _verticalNogging; }
			set { _verticalNogging = value; }
		}

		/// <summary>
		/// Общие настройки раскосов.
		/// </summary>
		public TreeNodeInfoVM Brace
		{
			get { return _brace; }
			set { _brace = value;}
		}

		/// <summary>
		/// Горизонтальные технологические отверстия
		/// </summary>
		public TreeNodeInfoVM CutOpenings
		{
			get { return _cutOpenings; }
			set { _cutOpenings = value;}
		}

		/// <summary>
		/// Настройки горизонтальных дополнительных горизонтальных доборных элементов
		/// </summary>
		public TreeNodeInfoVM HorAdditionalElements
		{
			get { return _horAdditionalElements; }
			set { _horAdditionalElements = value; }
		}

		/// <summary>
		/// Вертикальные технологические отверстия
		/// </summary>
		public TreeNodeInfoVM VertHolesElements
		{
			get { return _vertHolesElements; }
			set { _vertHolesElements = value; }
		}

		/// <summary>
		/// Детали на стойках
		/// </summary>
		public TreeNodeInfoVM DetailsOnStud
		{
			get { return _detailsOnStud; }
			set { _detailsOnStud = value; }
		}

		/// <summary>
		/// Доборные детали для горизонтальных балок
		/// </summary>
		public TreeNodeInfoVM DetailsOnHorElements
		{
			get { return _detailsOnHorElements; }
			set { _detailsOnHorElements = value; }
		}


		/// <summary>
		/// Настройки вертикальных дополнительных доборных элементов
		/// </summary>
		public TreeNodeInfoVM VerAdditionalElements
		{
			get { return _verAdditionalElements; }
			set { _verAdditionalElements = value; }
		}

		/// <summary>
		/// Создать настройки дерева для типа фрейма и материала
		/// </summary>
		public TreeNodesInfoVM(FrameHostType ft, StructuralMaterialType mt = StructuralMaterialType.Wood) : this()
		{
			// this() has already run the field initializers and the parameterless body by this
			// point, so all nodes exist before they are replaced or edited here.
			Ft = ft;
			// For a non-wall host, this instance takes over the node objects of a freshly built
			// floor tree. SetTo also copies Ft and Ct, so Ft ends as FloorFrame and Ct as Wood,
			// replacing the ft stored just above. The nodes from this instance's own initializers
			// are no longer referenced.
			if (ft != FrameHostType.WallFrame)
			{
				GetFloorInfo().SetTo(this);
			}
			// Steel switches both nogging icons to the Bridging picture and sets the first node's
			// preview key to Bridging. On a steel floor the block below replaces those icons
			// again, so only the tag and preview changes from here remain.
			if (mt == StructuralMaterialType.Steel)
			{
				_nogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Bridging.png";
				_nogging.TAG = "Nogging";
				_nogging.PreviewResourceImage = "Bridging";
				_nogging2.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Bridging.png";
				_nogging2.TAG = "Nogging";
			}
			// This runs for every material, so the second nogging node's preview key is Bridging
			// even for wood. On a floor it replaces the Floor-prefixed key that GetFloorInfo set.
			_nogging2.PreviewResourceImage = "Bridging";
			// Placed after the steel block, so the floor icons take precedence over the Bridging
			// icons on non-wall hosts.
			if (ft != FrameHostType.WallFrame)
			{
				_nogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\FloorFrame\\Noging.png";
				_nogging2.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\FloorFrame\\ContinuousNoging.png";
			}
		}

		/// <summary>
		/// Создать настройки дерева по умолчанию
		/// </summary>
		public TreeNodesInfoVM()
		{
			// Reads global host state, so the caption reflects whichever host is current when the
			// instance is built. The roof check runs second, so for a roof its caption replaces
			// the host-plus-framing text.
			_wallFraming.DisplayName = GLOBAL_STATE.GetFrameHostString() + " " + FramingLocalizationUtils.GetString("globalCaptionFraming", "");
			if (GLOBAL_STATE.IsRoof())
			{
				_wallFraming.DisplayName = FramingLocalizationUtils.GetString("globalCaptionStudTopBottomPlateTreeNodeTextRoof", "");
			}
			// Replaces the literal English captions from the field initializers. V Connection is
			// looked up again with the same key its initializer used.
			LConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionLConnection", "");
			TConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTConnection", "");
			VConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", "");
			FConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFConnection", "");
		}

		/// <summary>
		/// Настройки дерева для каркаса перекрытия.
		/// </summary>
		public static TreeNodesInfoVM GetFloorInfo()
		{
			// Starts from the parameterless constructor only, so no floor branch runs again. This
			// is what prevents a loop with the material constructor, which calls this method.
			TreeNodesInfoVM tnv = new TreeNodesInfoVM();
			// With Ct set to Wood and Ft set to FloorFrame, GetPreviewImage prefixes this tree's
			// keys with Floor.
			tnv.Ft = FrameHostType.FloorFrame;
			tnv.Ct = ConfigurationType.Wood;

			// Every node's icon moves to the FloorFrame folder. DetailsOnStud reuses the
			// DetailsOnHorizontal picture, and VerticalNogging reuses the continuous nogging
			// picture also given to Nogging2.
			tnv.CommonSettings.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\Common_Settings.png";

			tnv.WallFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\Wall_Framing.png";
			tnv.WindowFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\Window_Framing.png";
			tnv.DoorFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\Door_Framing.png";
			tnv.OpeningFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\Opening_Framing.png";
			tnv.LConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\L_Connections.png";
			tnv.TConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\T_Connections.png";
			tnv.FConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\Free_End_Connection.png";
			tnv.VConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\V_Connections.png";
			tnv.Ridge.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\Ridge.png";
			tnv.Nogging.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\Noging.png";
			tnv.Nogging2.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\FloorFrame\\ContinuousNoging.png";
			tnv.VerticalNogging.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" +
				"Tree\\FloorFrame\\ContinuousNoging.png";
			tnv.Brace.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
			                          "Tree\\FloorFrame\\Bracing.png";
			tnv.HorAdditionalElements.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
			                          "Tree\\FloorFrame\\AddHor.png";
			tnv.VerAdditionalElements.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
			                          "Tree\\FloorFrame\\AddVer.png";
			tnv.CutOpenings.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" +
			                                "Tree\\FloorFrame\\CutOpenings.png";
			tnv.DetailsOnHorElements.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" +
			                                     "Tree\\FloorFrame\\DetailsOnHorizontal.png";
			tnv.DetailsOnStud.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" +
			                                     "Tree\\FloorFrame\\DetailsOnHorizontal.png";
			tnv.VertHolesElements.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" +
			                                      "Tree\\FloorFrame\\VerticalHoles.png";
			// CommonSettings gets an explicit floor key instead of the prefix applied further
			// down, so it is absent from the prefix block.
			tnv.CommonSettings.PreviewResourceImage = "FloorWallFrame";

			// Floor wording for the additional stud, detail and service-hole tabs replaces the
			// wall captions from the initializers.
			tnv.VerAdditionalElements.DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", "");
			tnv.DetailsOnStud.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnStudFloor", "");
			tnv.DetailsOnHorElements.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnHorizontalFloor", "");
			tnv.CutOpenings.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalServiceHolesFloor", "");
			tnv.VertHolesElements.DisplayName = FramingLocalizationUtils.GetString("tabVerticalServiceHolesFloor", "");

			// On floors the window and ridge tabs are shown, and the door, L, T and V connection
			// tabs are hidden. Tabs not named here keep the visibility they were created with.
			tnv.WindowFraming.IsVisible = true;
			tnv.DoorFraming.IsVisible = false;
			tnv.Ridge.IsVisible = true;
			tnv.LConnection.IsVisible = false;
			tnv.TConnection.IsVisible = false;
			tnv.VConnection.IsVisible = false;

			//переопределяем свойства отдельных вкладок
			tnv.Ridge.DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStudFloor", "");

			// The prefix is added to each tab's existing preview name, e.g. "OpeningFrame"
			// becomes "FloorOpeningFrame". Calling this on an already prefixed tree would give
			// "FloorFloor...".
			var preffix = "Floor";
			tnv.WallFraming.PreviewResourceImage = preffix + tnv.WallFraming.PreviewResourceImage;

			tnv.WindowFraming.PreviewResourceImage = preffix + tnv.WindowFraming.PreviewResourceImage;

			tnv.DoorFraming.PreviewResourceImage = preffix + tnv.DoorFraming.PreviewResourceImage;

			tnv.OpeningFraming.PreviewResourceImage = preffix + tnv.OpeningFraming.PreviewResourceImage;

			tnv.LConnection.PreviewResourceImage = preffix + tnv.LConnection.PreviewResourceImage;

			tnv.TConnection.PreviewResourceImage = preffix + tnv.TConnection.PreviewResourceImage;

			tnv.FConnection.PreviewResourceImage = preffix + tnv.FConnection.PreviewResourceImage;

			tnv.VConnection.PreviewResourceImage = preffix + tnv.VConnection.PreviewResourceImage;

			tnv.Ridge.PreviewResourceImage = preffix + tnv.Ridge.PreviewResourceImage;

			tnv.Nogging.PreviewResourceImage = preffix + tnv.Nogging.PreviewResourceImage;

			tnv.Nogging2.PreviewResourceImage = preffix + tnv.Nogging2.PreviewResourceImage;

			tnv.VerticalNogging.PreviewResourceImage = preffix + tnv.VerticalNogging.PreviewResourceImage;

			tnv.Brace.PreviewResourceImage = tnv.Brace.PreviewResourceImage;

			return tnv;
		}

		/// <summary>
		/// Настройки дерева для бревенчатой конфигурации.
		/// </summary>
		public static TreeNodesInfoVM GetLogInfo(FrameHostType ft)
		{
			// The ft argument is not read. The log tree is always built from a wall-frame, wood
			// construction, so Ft stays WallFrame, and GetPreviewImage takes its Log prefix from
			// Ct alone.
			var tnv = new TreeNodesInfoVM(FrameHostType.WallFrame, StructuralMaterialType.Wood);
			tnv.Ct = ConfigurationType.WoodLog;

            // All icons move to the Log folder. Window, opening and nogging previews point at the
            // shared LogOpeningFrame key rather than per-stud keys.
            tnv.CommonSettings.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\Log\\Common_Settings.png";
			tnv.CommonSettings.PreviewResourceImage = "LogWallFrame";

			tnv.WallFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Log\\Wall_Framing.png";
			tnv.WindowFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Log\\Window_Framing.png";
			tnv.WindowFraming.PreviewResourceImage = "LogOpeningFrame";
			
			tnv.DoorFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Log\\Door_Framing.png";
			tnv.DoorFraming.PreviewResourceImage = "LogOpeningFrame";

            tnv.OpeningFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Log\\Opening_Framing.png";
			tnv.OpeningFraming.PreviewResourceImage = "LogOpeningFrame";

			tnv.LConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Log\\L_Connections.png";
			tnv.TConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Log\\T_Connections.png";
			tnv.FConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Log\\Free_End_Connection.png";
			tnv.VConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Log\\V_Connections.png";
			tnv.Ridge.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Log\\Ridge.png";
			tnv.Nogging.PreviewResourceImage = "LogOpeningFrame";
			tnv.Nogging.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Log\\Noging.png";
			tnv.Nogging2.PreviewResourceImage = "LogOpeningFrame";
			tnv.Nogging2.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Log\\Noging.png";
			tnv.VerticalNogging.PreviewResourceImage = "LogOpeningFrame";
			tnv.VerticalNogging.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Log\\SecondaryNoging.png";
			tnv.Nogging.DisplayName = "Wood Log";
			tnv.Brace.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Log\\Bracing.png";

			// Log trees show all four connection tabs and the horizontal additional elements. They
			// hide bracing, ridge, cut openings, vertical additional elements, vertical holes and
			// both detail tabs.
			tnv.Brace.IsVisible = false;
			tnv.Ridge.IsVisible = false;
			tnv.LConnection.IsVisible = true;
			tnv.TConnection.IsVisible = true;
			tnv.VConnection.IsVisible = true;
			tnv.FConnection.IsVisible = true;
			tnv.CutOpenings.IsVisible = false;
			tnv.HorAdditionalElements.IsVisible = true;
			tnv.DetailsOnStud.IsVisible = false;
			tnv.VerAdditionalElements.IsVisible = false;
			tnv.VertHolesElements.IsVisible = false;
			tnv.DetailsOnHorElements.IsVisible = false;

			// Set after the earlier door assignment, so the door tab ends on the bottom-plate-cut
			// preview, not LogOpeningFrame.
			tnv.DoorFraming.PreviewResourceImage = "LogWallFraming_Bottom_Plate_Cut";
			tnv.LConnection.PreviewResourceImage = "LogOpeningFrame";
			tnv.TConnection.PreviewResourceImage = "LogOpeningFrame";
			tnv.FConnection.PreviewResourceImage = "LogOpeningFrame";
			tnv.VConnection.PreviewResourceImage = "LogOpeningFrame";

			// The second nogging icon ends on the generic Tree\Noging.png, replacing the Log icon
			// assigned to it earlier in this method.
			tnv.Nogging2.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Noging.png";
			return tnv;
		}

		/// <summary>
		/// Настройки дерева для конфигурации с обрешеткой под гвозди.
		/// </summary>
		public static TreeNodesInfoVM GetNailerInfo(FrameHostType ft, ConfigurationType cf)
		{
			// As in GetLogInfo, ft is not read. The base is a wall wood tree and only Ct comes
			// from the caller, so GetPreviewImage's prefix depends on cf alone.
			var tnv = new TreeNodesInfoVM(FrameHostType.WallFrame,StructuralMaterialType.Wood);
			tnv.Ct = cf;

            // Icons come from the Nail folder. Only CommonSettings gets a new preview key, so the
            // other tabs keep the preview keys from the wall constructor.
            tnv.CommonSettings.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
				"Tree\\Nail\\Common_Settings.png";
			tnv.CommonSettings.PreviewResourceImage = "NailerWallFrame";

			tnv.WallFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Nail\\Wall_Framing.png";
			tnv.WindowFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Nail\\Window_Framing.png";
			tnv.DoorFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Nail\\Door_Framing.png";
			tnv.OpeningFraming.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+"Tree\\Nail\\Opening_Framing.png";
			tnv.LConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Nail\\L_Connections.png";
			tnv.TConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Nail\\T_Connections.png";
			tnv.FConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Nail\\Free_End_Connection.png";
			tnv.VConnection.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Nail\\V_Connections.png";
			tnv.Ridge.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Nail\\Ridge.png";
			tnv.Nogging.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Nail\\Noging.png";
			tnv.Nogging2.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Nail\\Noging.png";
			tnv.VerticalNogging.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" +
                "Tree\\Nail\\SecondaryNoging.png";
			tnv.Brace.ResourceImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\"+
                "Tree\\Nail\\Bracing.png";

			// Bracing, the stud and horizontal detail tabs, cut openings, vertical additional
			// elements and vertical holes are hidden. Both nogging tabs and the horizontal
			// additional elements are shown.
			tnv.Brace.IsVisible = false;

			tnv.Nogging.IsVisible = true;
			tnv.Nogging2.IsVisible = true;
			tnv.TConnection.IsVisible = false;
			tnv.DetailsOnStud.IsVisible = false;
			tnv.CutOpenings.IsVisible = false;
			tnv.HorAdditionalElements.IsVisible = true;
			tnv.VerAdditionalElements.IsVisible = false;
			tnv.VertHolesElements.IsVisible = false;
			tnv.DetailsOnHorElements.IsVisible = false;

			tnv.TConnection.IsVisible = true;
			return tnv;
		}

		/// <summary>
		/// Настройки дерева для вертикальной обшивки.
		/// </summary>
		public static TreeNodesInfoVM GetVerticalSidingInfo(FrameHostType ft)
		{
			// Builds on the siding tree, whose own chain passes through GetLogInfo. Ct is then
			// narrowed to VerticalSiding, so GetPreviewImage uses the VerticalSiding prefix
			// instead of Log.
			var res = GetSidingInfo(ft);
			res.Ct = ConfigurationType.VerticalSiding;
			// Settings, opening and the L, T and F connection previews switch to VerticalSiding
			// keys. V Connection keeps the LogOpeningFrame key it received lower in the chain.
			res.CommonSettings.PreviewResourceImage = "VerticalSidingWallFrame";
			res.OpeningFraming.PreviewResourceImage = "VerticalSidingOpeningFrame";
			res.FConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
			res.LConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
			res.TConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
			res.DoorFraming.PreviewResourceImage = "VerticalSidingWallFraming_Bottom_Plate_Cut";
			res.Nogging2.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Noging.png";
			res.Nogging.PreviewResourceImage = "LogOpeningFrame";
			res.Nogging2.PreviewResourceImage = "LogOpeningFrame";
			res.VerticalNogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\VerticalSiding\\Noging.png";
			res.VerticalNogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\VerticalSiding\\VerticalNoging.png";
			// CommonSettings takes the vertical nogging picture as its tree icon, replacing the
			// icon set by GetSidingInfo.
			res.CommonSettings.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\VerticalSiding\\VerticalNoging.png";
			return res;
		}

		/// <summary>
		/// Настройки дерева для обшивки (на полу — для настила).
		/// </summary>
		public static TreeNodesInfoVM GetSidingInfo(FrameHostType ft)
		{
			// Starts from the log tree, so every value not set here is still a log value. Ct
			// becomes Siding, which GetPreviewImage still maps to the Log prefix.
			var res = GetLogInfo(ft);
			res.Ct = ConfigurationType.Siding;
			res.CommonSettings.PreviewResourceImage = "SidingWallFrame";
            // These captions apply to both hosts. The floor branch below renames both tabs again.
            res.Nogging.DisplayName = FramingLocalizationUtils.GetString("enumFrameLayerTypeSiding", "Horizontal Siding");
			res.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalSiding", "");
			// Walls keep the log icons, reuse log preview keys for the door and connection tabs,
			// and show L, F and T connections. Any other host swaps the icons to the
			// Floor_Flooring folder and treats the nogging tabs as flooring layers.
			if (ft == FrameHostType.WallFrame)
			{
				res.VerticalNogging.PreviewResourceImage = "VerticalSidingOpeningFrame";
				res.VerticalNogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\VerticalSiding\\Noging.png";
				res.Nogging2.PreviewResourceImage = "NoggingNotAlternating";
				res.Nogging2.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Noging.png";
				res.VerticalNogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\VerticalSiding\\VerticalNoging.png";
                res.DoorFraming.PreviewResourceImage = "LogWallFraming_Bottom_Plate_Cut";
                res.LConnection.PreviewResourceImage = "LogOpeningFrame";
                res.TConnection.PreviewResourceImage = "LogOpeningFrame";
                res.FConnection.PreviewResourceImage = "LogOpeningFrame";
                res.VConnection.PreviewResourceImage = "LogOpeningFrame";
				res.LConnection.IsVisible = true;
				res.FConnection.IsVisible = true;
				res.TConnection.IsVisible = true;
            }
			else
			{
				res.CommonSettings.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Common_Settings.png";
				res.CommonSettings.PreviewResourceImage = "FlooringWallFrame";
				res.WallFraming.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Wall_Framing.png";
				res.WindowFraming.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Window_Framing.png";
				res.WindowFraming.PreviewResourceImage = "LogOpeningFrame";

				res.DoorFraming.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Door_Framing.png";
				res.DoorFraming.PreviewResourceImage = "LogOpeningFrame";

				res.OpeningFraming.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Opening_Framing.png";
				res.OpeningFraming.PreviewResourceImage = "LogOpeningFrame";

				res.LConnection.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\L_Connections.png";
				res.TConnection.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\T_Connections.png";
				res.FConnection.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Free_End_Connection.png";
				res.VConnection.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\V_Connections.png";
				res.Ridge.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Ridge.png";
				res.Nogging.PreviewResourceImage = "LogOpeningFrame";
				res.Nogging.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Common_Settings.png";
				res.Nogging2.PreviewResourceImage = "LogOpeningFrame";
				res.Nogging2.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Common_Settings.png";
				res.VerticalNogging.PreviewResourceImage = "LogOpeningFrame";
				res.VerticalNogging.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\FLFlooring.png";
				res.Nogging2.DisplayName = "Flooring";
				res.Brace.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Flooring\\Bracing.png";
				res.CommonSettings.PreviewResourceImage = "FlooringWallFrame";

				//видимость используемых и неиспользуемых закладок
				res.WallFraming.IsVisible = true;
				// On non-wall hosts the window, free-end, second nogging and vertical nogging tabs
				// are shown. The door, L, V and T connection tabs and bracing are hidden here,
				// although bracing is shown again after the branch.
				res.WindowFraming.IsVisible = true;
				res.DoorFraming.IsVisible = false;
				res.LConnection.IsVisible = false;
				res.FConnection.IsVisible = true;
				res.VConnection.IsVisible = false;
				res.TConnection.IsVisible = false;
				res.Nogging2.IsVisible = true;
				res.Brace.IsVisible = false;
				res.VerticalNogging.IsVisible = true;
				// These replace the captions set before the branch, so on floors the nogging tabs
				// read as longitudinal and transverse flooring.
				res.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionLongitudinalFlooring", "");
				res.Nogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionTransverseFlooring", "");
				// The additional-element and cut-opening tabs borrow icons from the FloorFrame
				// folder instead of Floor_Flooring.
				res.VerAdditionalElements.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\FloorFrame\\AddVer.png";
				res.HorAdditionalElements.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\FloorFrame\\AddHor.png";
				res.CutOpenings.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\FloorFrame\\CutOpenings.png";
			}

			// Applied after both branches, so these values hold for walls and floors alike. They
			// override GetLogInfo's hidden bracing, ridge, cut openings and vertical additional
			// elements, and keep the detail and vertical-hole tabs hidden.
			res.CutOpenings.IsVisible = true;
			res.Ridge.IsVisible = true;
			res.HorAdditionalElements.IsVisible = true;
			res.VerAdditionalElements.IsVisible = true;
			res.Brace.IsVisible = true;
			res.DetailsOnStud.IsVisible = false;
			res.VertHolesElements.IsVisible = false;
			res.DetailsOnHorElements.IsVisible = false;
			return res;
		}

		/// <summary>
		/// Настройки дерева для обрешетки.
		/// </summary>
		public static TreeNodesInfoVM GetBattenInfo(FrameHostType ft)
		{
			// Builds on the siding tree and sets Ct to Batting, which GetPreviewImage maps to the
			// Batten prefix. Every opening, nogging and connection preview is pointed at
			// BattenOpeningFrame before the host branch.
			var res = GetSidingInfo(ft);
			res.Ct = ConfigurationType.Batting;
			res.CommonSettings.PreviewResourceImage = "SidingWallFrame";

			res.Nogging.DisplayName = "Horizontal Siding";

            res.WindowFraming.PreviewResourceImage = "BattenOpeningFrame";

			res.DoorFraming.PreviewResourceImage = "BattenOpeningFrame";

			res.OpeningFraming.PreviewResourceImage = "BattenOpeningFrame";

			res.Nogging.PreviewResourceImage = "BattenOpeningFrame";

			res.Nogging2.PreviewResourceImage = "BattenOpeningFrame";

			res.VerticalNogging.PreviewResourceImage = "BattenOpeningFrame";

			res.LConnection.PreviewResourceImage = "BattenOpeningFrame";

			res.TConnection.PreviewResourceImage = "BattenOpeningFrame";

			res.FConnection.PreviewResourceImage = "BattenOpeningFrame";

			res.VConnection.PreviewResourceImage = "BattenOpeningFrame";
			// Non-wall hosts get Floor_Batten icons and BattenFreeEnd previews for the L, T and F
			// connections, and hide the L, T and second nogging tabs. Walls instead get horizontal
			// nailer captions and icons and show the L and F connections.
			if (ft != FrameHostType.WallFrame)
			{
				res.CommonSettings.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Common_Settings.png";

				res.WallFraming.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Wall_Framing.png";
				res.WindowFraming.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Window_Framing.png";

				res.DoorFraming.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Door_Framing.png";
				res.OpeningFraming.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Opening_Framing.png";
				res.LConnection.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\L_Connections.png";
				res.TConnection.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\T_Connections.png";
				res.FConnection.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Free_End_Connection.png";
				res.VConnection.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\V_Connections.png";
				res.Ridge.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Ridge.png";
				res.Nogging.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Noging.png";
				res.Nogging2.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Noging.png";
				res.VerticalNogging.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\FloorFrame\\ContinuousNoging.png";

				res.Brace.ResourceImage =
					"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Floor_Batten\\Bracing.png";
				res.CommonSettings.PreviewResourceImage = "BattenWallFrame";

				res.Nogging.DisplayName = "Batten";

				res.LConnection.PreviewResourceImage = "BattenFreeEnd";

				res.TConnection.PreviewResourceImage = "BattenFreeEnd";

				res.FConnection.PreviewResourceImage = "BattenFreeEnd";

                //видимость используемых и неиспользуемых закладок
                res.WallFraming.IsVisible = true;
				res.LConnection.IsVisible = false;
				res.FConnection.IsVisible = true;
				res.TConnection.IsVisible = false;
				res.Nogging2.IsVisible = false;
				res.VerticalNogging.IsVisible = true;
            }
			else
			{
				res.VerticalNogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Log\\SecondaryNoging.png";
				res.Nogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer", "");
				res.Nogging2.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer2", "");

				res.Nogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Noging.png";
				res.Nogging.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\HorizontalNailer\\Noging.png";
				res.CommonSettings.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\HorizontalNailer\\Noging.png";
				res.Nogging2.ResourceImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\" + "Tree\\Noging.png";
				res.CommonSettings.PreviewResourceImage = "HorizontalNailerWallFrame";
				res.LConnection.IsVisible = true;
				res.FConnection.IsVisible = true;
            }
			// Runs after both branches, so walls and floors get the same vertical nogging caption.
			// It replaces the vertical siding or longitudinal flooring caption that GetSidingInfo
			// gave this tab.
			res.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", "");

			return res;
		}

		/// <summary>
		/// Скопировать настройки узлов в другой объект
		/// </summary>
		public void SetTo(TreeNodesInfoVM TreeInfo)
		{
			// A null target is ignored. The node objects are assigned by reference, not cloned, so
			// after this call both instances share them and later edits through either one reach
			// both. The material constructor relies on this to adopt the floor nodes.
			if (TreeInfo != null)
			{
				TreeInfo.Ct = Ct;
				TreeInfo.Ft = Ft;
				TreeInfo.CommonSettings = CommonSettings;
				TreeInfo.WallFraming = WallFraming;
				TreeInfo.WindowFraming = WindowFraming;
				TreeInfo.DoorFraming = DoorFraming;
				TreeInfo.OpeningFraming = OpeningFraming;
				TreeInfo.LConnection = LConnection;
				TreeInfo.TConnection = TConnection;
				TreeInfo.FConnection = FConnection;
				TreeInfo.VConnection = VConnection;
				TreeInfo.Ridge = Ridge;
				TreeInfo.Nogging = Nogging;
				TreeInfo.Nogging2 = Nogging2;
				TreeInfo.VerticalNogging = VerticalNogging;
				TreeInfo.Brace = Brace;
				TreeInfo.CutOpenings = CutOpenings;
				TreeInfo.HorAdditionalElements = HorAdditionalElements;
				TreeInfo.VerAdditionalElements = VerAdditionalElements;
				TreeInfo.VertHolesElements = VertHolesElements;
				TreeInfo.DetailsOnHorElements = DetailsOnHorElements;
				TreeInfo.DetailsOnStud = DetailsOnStud;
			}
		}

		/// <summary>
		/// Применить настройки к вкладкам дерева
		/// </summary>
		internal void SetTo(ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs)
		{
			// Each lookup has its own try, so a failure on one tab does not stop the rest.
			// FirstOrDefault updates only the first tab with a given TAG and yields null when none
			// matches, and the private SetTo skips null.
			try
			{
				// The tab TAGs are matched as literal strings, independent of the TAG values
				// stored on the node objects themselves.
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CommonSettings"), CommonSettings);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WallFraming"), WallFraming);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WindowFraming"), WindowFraming);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DoorFraming"), DoorFraming);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "OpeningFraming"), OpeningFraming);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "LConnection"), LConnection);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "TConnection"), TConnection);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "FConnection"), FConnection);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VConnection"), VConnection);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Ridge"), Ridge);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging"), Nogging);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging2"), Nogging2);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerticalNogging"), VerticalNogging);
			}
			catch {/*NoLogging*/}
			try
			{
				// Tabs tagged Bridging and Bridging2 take the same node data as Nogging and
				// Nogging2. A collection using either spelling therefore gets the same caption,
				// icon and visibility.
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging"), Nogging);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging2"), Nogging2);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CutOpenings"), CutOpenings);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Brace"), Brace);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "HorAdditionalElements"), HorAdditionalElements);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerAdditionalElements"), VerAdditionalElements);
			}
			catch {/*NoLogging*/}
			try
			{
				// The tab is looked up by VerHoleElements, which is not the same spelling as the
				// property VertHolesElements. SetTabNames filters on the same tab spelling.
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerHoleElements"), VertHolesElements);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnHorElements"), DetailsOnHorElements);
			}
			catch {/*NoLogging*/}
			try
			{
				SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnStud"), DetailsOnStud);
			}
			catch {/*NoLogging*/}
		}

		/// <summary>
		/// Установить ноды Ревит дерева
		/// </summary>
		private void SetTo(NameIRuleParameterProviderExtended realNode, TreeNodeInfoVM nodeInfo)
		{
			try
			{
				// Copies the caption and icon. Visibility is copied only while the global
				// OPEN_ALL_TREE flag is off; with the flag on, the tab keeps its current
				// visibility. A null nodeInfo throws here and is swallowed.
				if (realNode != null)
				{
					realNode.Name = nodeInfo.DisplayName;
					realNode.ImageResourceName = nodeInfo.ResourceImage;
					if (!GLOBAL_SETTINGS.OPEN_ALL_TREE)
					{
						realNode.IsVisible = nodeInfo.IsVisible;
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Получить картинку для вкладки
		/// </summary>
		public string GetPreviewImage(string tag, Classes.Mark.StudType studType)
		{
			// etag is the prefix of the preview key. VerticalSiding gives VerticalSiding, WoodLog
			// and Siding give Log, Batting gives Batten, and Wood on a non-wall host gives Floor.
			// Any other case, including Wood on a wall, leaves it empty.
			string etag = "";
			switch (Ct)
			{
				case ConfigurationType.VerticalSiding:
					etag = "VerticalSiding";
					break;
				case ConfigurationType.WoodLog:
				case ConfigurationType.Siding:
					etag = "Log";
					break;
				case ConfigurationType.Batting:
					etag = "Batten";
					break;
				case ConfigurationType.Wood:
					if (Ft != FrameHostType.WallFrame)
					{
						etag = "Floor";
					}
					break;
			}

			try
			{
				// For example, Ct Batting with tag DoorFraming and KingStud gives
				// BattenDoorFraming_King_Studs. Ct Wood on a wall with tag WindowFraming and
				// SillStud gives WindowFraming_Sill.
				switch (tag)
				{
					case "OpeningFraming":
					case "WindowFraming":
						// OpeningFraming tags share the window keys. Header and top-support header
						// studs map to the same Header key.
						switch (studType)
						{
							case Classes.Mark.StudType.HeaderStud:
							case Classes.Mark.StudType.TopSupportHeaderStud:
								return etag + "WindowFraming_Header";
							case Classes.Mark.StudType.KingStud:
								return etag + "WindowFraming_King_Studs";
							case Classes.Mark.StudType.SillStud:
								return etag + "WindowFraming_Sill";
							case Classes.Mark.StudType.TrimmerStud:
								return etag + "WindowFraming_Trimmer_Studs";
							case Classes.Mark.StudType.TopTrimmerStud:
								return etag + "WindowFraming_Top_Trimmer_Studs";
							case Classes.Mark.StudType.BottomCripleStud:
								return etag + "WindowFraming_Bottom_Cripple_Studs";
							case Classes.Mark.StudType.TopCrippleStud:
								return etag + "WindowFraming_Top_Cripple_Studs";
							case Classes.Mark.StudType.BottomTrimmerStud:
								return etag + "WindowFraming_Bottom_Trimmer_Studs";
						}
						// Stud types with no window key fall back to the preview stored on the
						// WindowFraming node, which the factories set per configuration.
						return WindowFraming.PreviewResourceImage;
					case "DoorFraming":
						switch (studType)
						{
							case Classes.Mark.StudType.HeaderStud:
							case Classes.Mark.StudType.TopSupportHeaderStud:
								return etag + "DoorFraming_Header";
							case Classes.Mark.StudType.KingStud:
								return etag + "DoorFraming_King_Studs";
							// Door sills reuse the window sill key, so a floor tree gives
							// FloorWindowFraming_Sill.
							case Classes.Mark.StudType.SillStud:
								return etag + "WindowFraming_Sill";
							case Classes.Mark.StudType.TrimmerStud:
								return etag + "DoorFraming_Trimmer_Studs";
							case Classes.Mark.StudType.TopTrimmerStud:
								return etag + "DoorFraming_Top_Trimmer_Studs";
							case Classes.Mark.StudType.TopCrippleStud:
								return etag + "DoorFraming_Top_Cripple_Studs";
						}
						// Bottom cripple and bottom trimmer studs have no door key, so they fall
						// back to the door node's stored preview.
						return DoorFraming.PreviewResourceImage;
					// Any other tag, including null, lands here. The tag only affects the result
					// for bottom plates and noggings.
					default:
						switch (studType)
						{
							case Classes.Mark.StudType.TopStud:
								return etag + "WallFraming_Top_Plate";
							case Classes.Mark.StudType.BottomStud:
								// The tag selects the cut or not-cut bottom plate key by exact
								// string match. Any other tag gives the plain bottom plate key.
								switch (tag)
								{
									case "Bottom_Plate_Cut":
										return etag + "WallFraming_Bottom_Plate_Cut";
									case "Bottom_Plate__Not_Cut":
										return etag + "WallFraming_Bottom_Plate__Not_Cut";
									default:
										return etag + "WallFraming_Bottom_Plate";
								}
							case Classes.Mark.StudType.NoggingStud:
								// Nogging previews are the prefix plus the tag itself. For
								// example, Ct WoodLog with tag Nogging gives LogNogging.
								return etag + tag;
							case Classes.Mark.StudType.VerticalStud:
								return etag + "WallFraming_Vertical_Stud";
							default:
								// Stud types without their own wall key all share the prefixed
								// OpeningFrame preview.
								return etag + "OpeningFrame";
						}
				}
			}
			catch
			{
				// ignored
			}

			// Every branch inside the try returns. This line is reached only when something in the
			// try throws, such as a null WindowFraming or DoorFraming node.
			return OpeningFraming.PreviewResourceImage;
		}	

		/// <summary>
		/// Восстановить нормальные имена вкладок при изменении размерности
		/// </summary>
		public void SetTabNames(ObservableCollectionEx<NameIRuleParameterProviderExtended> treeTabs, StructuralMaterialType mt)
		{
			try
			{
				// A null collection does nothing. Each tab has its own try, so one tab that throws
				// does not stop the others from being renamed.
				if (treeTabs != null)
				{
					foreach (var tab in treeTabs)
					{
						try
						{
							// Tabs with no parameter list, and tabs tagged DetailsOnHorElements,
							// VerHoleElements, DetailsOnStud or HorAdditionalElements, keep their
							// parameter captions unchanged.
							if (tab?.RuleParamProvider != null && tab.TAG !="DetailsOnHorElements" && tab.TAG !="VerHoleElements" && tab.TAG != "DetailsOnStud" && tab.TAG != "HorAdditionalElements")
							{
								foreach (var rpp in tab.RuleParamProvider)
								{
									// CustomDisplayName parameters are skipped entirely, including
									// any nested parameters they carry, so user-entered names
									// survive.
									if (rpp.TAG != "CustomDisplayName")
									{
										// These three tags keep their own caption, but the nested
										// pass below still runs for them when they are double-tab
										// opening providers.
										if (rpp.TAG != "CustomHeaderSill" && rpp.TAG != "JoinedOpeningBottomTrimmer" &&
											rpp.TAG != "JoinedTrimmerCustomType")
										{
											// The caption comes from the stud type when it maps to
											// a name, otherwise from the group name. The same stud
											// type can therefore read differently under another Ct
											// or material.
											rpp.DisplayName = GetTabName(Ct, rpp.TAG, rpp.GroupName, rpp.StudsType, mt);
											if (rpp is Classes.DataClasses.DefaultConfig.ViewModel.NoggingInfoVM)
											{
												// Numbered noggings get a suffix appended to the
												// base caption: the Roman numeral that
												// GetRomanNumberFromIndex returns for the
												// parameter's Index.
												rpp.DisplayName += (rpp as
													Classes.DataClasses.DefaultConfig.ViewModel.NoggingInfoVM).GetRomanNumberFromIndex((rpp as
													Classes.DataClasses.DefaultConfig.ViewModel.NoggingInfoVM).Index);
											}
											// Nogging blocks append their own index string instead
											// of a Roman numeral.
											if (rpp is Classes.DataClasses.DefaultConfig.ViewModel.Noggings.NoggingBlockVm)
											{
												rpp.DisplayName += (rpp as
													Classes.DataClasses.DefaultConfig.ViewModel.Noggings.NoggingBlockVm).GetIndexString();
											}
										}
										// Double-tab opening providers carry child providers
										// inside collection-valued parameters. Those children are
										// renamed the same way, skipping CustomHeaderSill and
										// CustomDisplayName but not the joined trimmer tags.
										if (rpp is Classes.DataClasses.DefaultConfig.ViewModel.Openings.DoubleTabOpeningRuleParameterProviderBase)
										{
											try
											{
												foreach (var sr in (rpp as Classes.DataClasses.DefaultConfig.ViewModel.Openings.DoubleTabOpeningRuleParameterProviderBase).RuleParameters)
												{
													// The as-cast yields null for any value that is not
													// such a collection, so those parameters are passed
													// over.
													var sv = (sr.ValueObject as ObservableCollectionEx<Classes.DataClasses.DefaultConfig.IRuleParameterExtendedProvider>);
													if (sv != null)
													{
														foreach (var srp in sv)
														{
															if (srp != null && srp.TAG != "CustomHeaderSill"&& srp.TAG != "CustomDisplayName")
															{
																srp.DisplayName = GetTabName(Ct, srp.TAG,
																	srp.GroupName, srp.StudsType, mt);
																if (srp is Classes.DataClasses.DefaultConfig.ViewModel.NoggingInfoVM)
																{
																	srp.DisplayName += (srp as
																		Classes.DataClasses.DefaultConfig.ViewModel.NoggingInfoVM).GetRomanNumberFromIndex((srp as
																		Classes.DataClasses.DefaultConfig.ViewModel.NoggingInfoVM).Index);
																}
																if (srp is Classes.DataClasses.DefaultConfig.ViewModel.Noggings.NoggingBlockVm)
																{
																	srp.DisplayName += (srp as
																		Classes.DataClasses.DefaultConfig.ViewModel.Noggings.NoggingBlockVm).GetIndexString();
																}
															}
														}
													}
												}
											}
											catch
											{
												// ignored
											}
										}
									}
								}
							}
						}
						catch
						{
							// ignored
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Получить название таба
		/// </summary>
		private string GetTabName(ConfigurationType ct, string tabTag, string defaultValue, Classes.Mark.StudType st, StructuralMaterialType mt)
		{
			try
			{
				// An INVALID stud type, a blank name and a failed lookup all fall back to
				// defaultValue, which callers pass as the group name. For example,
				// StudType.INVALID returns the group name unchanged.
				if (st != Classes.Mark.StudType.INVALID)
				{
					// The name is resolved from the stud type, configuration, material and tab tag
					// together, so a change to any of them can give a different caption on the
					// next SetTabNames call.
					string name = Classes.Mark.StudTypeUtilities.GetEnumName(st, ct, mt, tabTag);
					if (!string.IsNullOrWhiteSpace(name))
					{
						return name;
					}
				}
			}
			catch
			{
				// ignored
			}
			return defaultValue;
		}
	}
}
