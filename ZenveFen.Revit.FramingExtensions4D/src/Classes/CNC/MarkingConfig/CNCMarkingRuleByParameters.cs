/*
 * Holds one set of parameter-driven naming rules for CNC marking, stored as XML, and turns a Revit
 * element into frame, mark, component, material, position, module-mark, annotation, member-type
 * and general names. Each Generate method asks the matching rule for a name, passing an empty
 * string as the second argument, and swallows any exception the rule throws. Methods that take a
 * defaultName return it when the rule is missing, the element is null, the rule throws, or the
 * result is null, empty or whitespace. The three methods without a defaultName return an empty
 * string in those cases. The view-model properties are marked XmlIgnore and exist only for
 * binding, so they are never written to or read from XML.
 */
using ZenveFen.BimCore.Models.NamingPartInfo;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.WPFStyles.Base;
using System;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
	public class CNCMarkingRuleByParameters : BindableBase
	{
		/// <summary>
		/// Name and NameMLCode are written as XML attributes rather than child elements;
		/// DisplayName is looked up from NameMLCode on each read and is not stored.
		/// </summary>
		[XmlAttribute]
		public string Name { get; set; }
		[XmlAttribute]
		public string NameMLCode { get; set; }
		[XmlIgnore]
		public string DisplayName { get { return Ac.Mui.Localization.GetString(NameMLCode); } }

		/// <summary>
		/// Guid is a plain string, so it keeps whatever text was assigned or read from XML; nothing
		/// here parses or validates it.
		/// </summary>
		[XmlAttribute]
		public string Guid { get; set; }

		/// <summary>
		/// CommonNamingRule has its own rule type and feeds GenerateElementName; this and the other
		/// rule properties carry no attribute, so they serialize as child elements.
		/// </summary>
		public NamingRuleByParameterCommon CommonNamingRule { get; set; }

		public NamingRuleByParameter FrameNamingRule { get; set; }
		private ListViewItemSelectionViewModel<NamingPartParamInfo> _frameNamingRuleVM;

		public NamingRuleByParameter MarkNamingRule { get; set; }
		private ListViewItemSelectionViewModel<NamingPartParamInfo> _markNamingRuleVM;

		public NamingRuleByParameter ComponentNamingRule { get; set; }
		private ListViewItemSelectionViewModel<NamingPartParamInfo> _componentNamingRuleVM;

		public NamingRuleByParameter MaterialNamingRule { get; set; }

		private ListViewItemSelectionViewModel<NamingPartParamInfo> _materialNamingRuleVM;

		public NamingRuleByParameter PositionNamingRule { get; set; }

		public NamingRuleByParameter ModuleMarkNamingRule { get; set; }

		public NamingRuleByParameter AnnotationNamingRule { get; set; }

		public NamingRuleByParameter MemberTypeNamingRule { get; set; }
		private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberTypeNamingRuleVM;

		public NamingRuleByParameter MemberTypeIdNamingRule { get; set; }
		private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberTypeIdNamingRuleVM;

		[XmlIgnore]
		public ListViewItemSelectionViewModel<NamingPartParamInfo> FrameNamingRuleVM { get { return _frameNamingRuleVM; } set { _frameNamingRuleVM = value; base.OnPropertyChanged(nameof(FrameNamingRuleVM)); } }
		[XmlIgnore]
		public ListViewItemSelectionViewModel<NamingPartParamInfo> MarkNamingRuleVM { get { return _markNamingRuleVM; } set { _markNamingRuleVM = value; base.OnPropertyChanged(nameof(MarkNamingRuleVM)); } }
		[XmlIgnore]
		public ListViewItemSelectionViewModel<NamingPartParamInfo> ComponentNamingRuleVM { get { return _componentNamingRuleVM; } set { _componentNamingRuleVM = value; base.OnPropertyChanged(nameof(ComponentNamingRuleVM)); } }
		[XmlIgnore]
		public ListViewItemSelectionViewModel<NamingPartParamInfo> MaterialNamingRuleVM { get { return _materialNamingRuleVM; } set { _materialNamingRuleVM = value; base.OnPropertyChanged(nameof(MaterialNamingRuleVM)); } }

		/// <summary>
		/// Unlike the four view-model properties above, these two setters raise no property-changed
		/// notification, so a bound view is not told when they are replaced.
		/// </summary>
		[XmlIgnore]
		public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberTypeNamingRuleVM { get { return _memberTypeNamingRuleVM; } set { _memberTypeNamingRuleVM = value; } }
		[XmlIgnore]
		public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberTypeIdNamingRuleVM { get { return _memberTypeIdNamingRuleVM; } set { _memberTypeIdNamingRuleVM = value; } }

		/// <summary>
		/// Example: with CommonNamingRule set and the rule returning "  ", the whitespace check
		/// below replaces it with defaultName.
		/// </summary>
		public string GenerateElementName(Autodesk.Revit.DB.Element element, string defaultName)
		{
			string newName = "";
			// The empty catch means a failing rule gives the caller the fallback name rather than
			// an exception.
			try
			{
				if (this.CommonNamingRule != null && element != null)
					newName = CommonNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			if (string.IsNullOrWhiteSpace(newName))
				newName = defaultName;
			return newName;
		}
		public string GenerateFrameName(Autodesk.Revit.DB.Element element, string defaultName)
		{
			string newName = "";
			try
			{
				if (this.FrameNamingRule != null && element != null)
					newName = FrameNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			if (string.IsNullOrWhiteSpace(newName))
				newName = defaultName;
			return newName;
		}
		public string GenerateMarkName(Autodesk.Revit.DB.Element element, string defaultName)
		{
			string newName = "";
			try
			{
				if (this.MarkNamingRule != null && element != null)
					newName = MarkNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			if (string.IsNullOrWhiteSpace(newName))
				newName = defaultName;
			return newName;
		}
		public string GenerateComponentName(Autodesk.Revit.DB.Element element, string defaultName)
		{
			string newName = "";
			try
			{
				if (this.ComponentNamingRule != null && element != null)
					newName = ComponentNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			if (string.IsNullOrWhiteSpace(newName))
				newName = defaultName;
			return newName;
		}
		public string GenerateMaterialName(Autodesk.Revit.DB.Element element, string defaultName)
		{
			string newName = "";
			try
			{
				if (this.MaterialNamingRule != null && element != null)
					newName = MaterialNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			if (string.IsNullOrWhiteSpace(newName))
				newName = defaultName;
			return newName;
		}
		/// <summary>
		/// Returns the rule's result as is, even if it is null or whitespace; "" comes back only
		/// when the rule is missing, the element is null, or the rule throws.
		/// </summary>
		public string GeneratePositionName(Autodesk.Revit.DB.Element element)
		{
			try
			{
				if (this.PositionNamingRule != null && element != null)
					return PositionNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			return "";
		}
		public string GenerateModuleMarkName(Autodesk.Revit.DB.Element element)
		{
			try
			{
				if (this.ModuleMarkNamingRule != null && element != null)
					return ModuleMarkNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			return "";
		}
		public string GenerateAnnotation(Autodesk.Revit.DB.Element element)
		{
			try
			{
				if (this.AnnotationNamingRule != null && element != null)
					return AnnotationNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			return "";
		}
		/// <summary>
		/// Falls back the same way as the methods above; on a configuration from
		/// CreateDefaultFrameNamigConfiguration, MemberTypeNamingRule is null, so this returns
		/// defaultName.
		/// </summary>
		public string GenerateMemberTypeName(Autodesk.Revit.DB.Element element, string defaultName)
		{
			string newName = "";
			try
			{
				if (this.MemberTypeNamingRule != null && element != null)
					newName = MemberTypeNamingRule.GenerateName(element, "");
			}
			catch (Exception) { }
			if (string.IsNullOrWhiteSpace(newName))
				newName = defaultName;
			return newName;
		}

		/// <summary>
		/// Builds the default "Frame" configuration with a fixed Guid and localization code. Eight
		/// rules each get a fresh instance with its own new TextPositionRule, so no two rules share
		/// positioning state. MemberTypeNamingRule, MemberTypeIdNamingRule and every view model are
		/// left null.
		/// </summary>
		public static CNCMarkingRuleByParameters CreateDefaultFrameNamigConfiguration()
		{
			CNCMarkingRuleByParameters newConf = new CNCMarkingRuleByParameters();
			newConf.Guid = "5C2AAB46-DE3E-4C1A-BA32-4524DD973229";
			newConf.NameMLCode = "globalCaptionFrame";
			newConf.Name = "Frame";
			newConf.CommonNamingRule = new NamingRuleByParameterCommon() { TextPositioningRule = new TextPositionRule() };
			newConf.MarkNamingRule = new NamingRuleByParameter() { TextPositioningRule = new TextPositionRule() };
			newConf.FrameNamingRule = new NamingRuleByParameter() { TextPositioningRule = new TextPositionRule() };
			newConf.ComponentNamingRule = new NamingRuleByParameter() { TextPositioningRule = new TextPositionRule() };
			newConf.MaterialNamingRule = new NamingRuleByParameter() { TextPositioningRule = new TextPositionRule() };
			newConf.PositionNamingRule = new NamingRuleByParameter() { TextPositioningRule = new TextPositionRule() };
			newConf.ModuleMarkNamingRule = new NamingRuleByParameter() { TextPositioningRule = new TextPositionRule() };
			newConf.AnnotationNamingRule = new NamingRuleByParameter() { TextPositioningRule = new TextPositionRule() };
			return newConf;
		}
	}
}
