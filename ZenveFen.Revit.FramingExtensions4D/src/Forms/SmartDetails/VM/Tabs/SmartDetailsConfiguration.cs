using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// A smart details configuration, kept in an XML file of its own: for the elements of one
    /// category, four rules of each kind (line side, end, top/bottom, its copy and vertical side
    /// faces; point side, end and top/bottom faces) and the order in which their details are
    /// placed. A configuration read from a file gets its missing rules and settings filled in.
    /// </summary>
    public class SmartDetailsConfiguration
    {
        public string ConfigurationName { get; set; } = "";

        /// <summary>
        /// The name of the category of the elements that the configuration details.
        /// </summary>
        public string ElementCategory { get; set; } = "";

        public SmartDetailsPlacementOrder PlacementOrder { get; set; } = new SmartDetailsPlacementOrder();

        /// <summary>
        /// The groups that the configuration is listed under.
        /// </summary>
        public Model.Configurations.ConfigurationGroup ConfigurationGroup { get; set; } = new Model.Configurations.ConfigurationGroup();

        /// <summary>
        /// The node and tab of the configuration window that were last open.
        /// </summary>
        [XmlIgnore]
        public int SelectedTreeNodeIndex { get; set; }

        [XmlIgnore]
        public int SelectedTabIndex { get; set; }

        public LineSideFaces LineSideFaces { get; set; }

        public LineSideFaces2 LineSideFaces2 { get; set; }

        public LineSideFaces3 LineSideFaces3 { get; set; }

        public LineSideFaces4 LineSideFaces4 { get; set; }

        public LineEndFaces LineEndFaces { get; set; }

        public LineEndFaces2 LineEndFaces2 { get; set; }

        public LineEndFaces3 LineEndFaces3 { get; set; }

        public LineEndFaces4 LineEndFaces4 { get; set; }

        public LineTopBottomBased LineTopBottomBased { get; set; }

        public LineTopBottomBased2 LineTopBottomBased2 { get; set; }

        public LineTopBottomBased3 LineTopBottomBased3 { get; set; }

        public LineTopBottomBased4 LineTopBottomBased4 { get; set; }

        public LineTopBottomBasedCopy LineTopBottomBasedCopy { get; set; }

        public LineTopBottomBasedCopy2 LineTopBottomBasedCopy2 { get; set; }

        public LineTopBottomBasedCopy3 LineTopBottomBasedCopy3 { get; set; }

        public LineTopBottomBasedCopy4 LineTopBottomBasedCopy4 { get; set; }

        public LineVerticalSideFaces LineVerticalSideFaces { get; set; }

        public LineVerticalSideFaces2 LineVerticalSideFaces2 { get; set; }

        public LineVerticalSideFaces3 LineVerticalSideFaces3 { get; set; }

        public LineVerticalSideFaces4 LineVerticalSideFaces4 { get; set; }

        public PointSideFaces PointSideFaces { get; set; }

        public PointSideFaces2 PointSideFaces2 { get; set; }

        public PointSideFaces3 PointSideFaces3 { get; set; }

        public PointSideFaces4 PointSideFaces4 { get; set; }

        public PointEndFaces PointEndFaces { get; set; }

        public PointEndFaces2 PointEndFaces2 { get; set; }

        public PointEndFaces3 PointEndFaces3 { get; set; }

        public PointEndFaces4 PointEndFaces4 { get; set; }

        public PointBased PointBased { get; set; }

        public PointBased2 PointBased2 { get; set; }

        public PointBased3 PointBased3 { get; set; }

        public PointBased4 PointBased4 { get; set; }

        /// <summary>
        /// A configuration with every rule in its default state.
        /// </summary>
        public static SmartDetailsConfiguration GetDefaultConfiguration()
        {
            var configuration = new SmartDetailsConfiguration();
            configuration.InitializeNullRules();
            configuration.InitializeLineVertivalRules();
            configuration.PlacementOrder.Init();
            return configuration;
        }

        /// <summary>
        /// The rules that the configuration holds, in the order of the default placement order.
        /// </summary>
        public List<SDRule> GetAllConfigRules()
        {
            return new List<SDRule>
            {
                LineSideFaces,
                LineSideFaces2,
                LineSideFaces3,
                LineSideFaces4,
                LineEndFaces,
                LineEndFaces2,
                LineEndFaces3,
                LineEndFaces4,
                LineTopBottomBased,
                LineTopBottomBased2,
                LineTopBottomBased3,
                LineTopBottomBased4,
                LineTopBottomBasedCopy,
                LineTopBottomBasedCopy2,
                LineTopBottomBasedCopy3,
                LineTopBottomBasedCopy4,
                LineVerticalSideFaces,
                LineVerticalSideFaces2,
                LineVerticalSideFaces3,
                LineVerticalSideFaces4,
                PointSideFaces,
                PointSideFaces2,
                PointSideFaces3,
                PointSideFaces4,
                PointEndFaces,
                PointEndFaces2,
                PointEndFaces3,
                PointEndFaces4,
                PointBased,
                PointBased2,
                PointBased3,
                PointBased4
            }.Where(rule => rule != null).ToList();
        }

        public void InitializeNullRules()
        {
            if (LineSideFaces == null) LineSideFaces = new LineSideFaces();
            if (LineSideFaces2 == null) LineSideFaces2 = new LineSideFaces2();
            if (LineSideFaces3 == null) LineSideFaces3 = new LineSideFaces3();
            if (LineSideFaces4 == null) LineSideFaces4 = new LineSideFaces4();
            if (LineEndFaces == null) LineEndFaces = new LineEndFaces();
            if (LineEndFaces2 == null) LineEndFaces2 = new LineEndFaces2();
            if (LineEndFaces3 == null) LineEndFaces3 = new LineEndFaces3();
            if (LineEndFaces4 == null) LineEndFaces4 = new LineEndFaces4();
            if (LineTopBottomBased == null) LineTopBottomBased = new LineTopBottomBased();
            if (LineTopBottomBased2 == null) LineTopBottomBased2 = new LineTopBottomBased2();
            if (LineTopBottomBased3 == null) LineTopBottomBased3 = new LineTopBottomBased3();
            if (LineTopBottomBased4 == null) LineTopBottomBased4 = new LineTopBottomBased4();
            if (LineTopBottomBasedCopy == null) LineTopBottomBasedCopy = new LineTopBottomBasedCopy();
            if (LineTopBottomBasedCopy2 == null) LineTopBottomBasedCopy2 = new LineTopBottomBasedCopy2();
            if (LineTopBottomBasedCopy3 == null) LineTopBottomBasedCopy3 = new LineTopBottomBasedCopy3();
            if (LineTopBottomBasedCopy4 == null) LineTopBottomBasedCopy4 = new LineTopBottomBasedCopy4();
            if (PointSideFaces == null) PointSideFaces = new PointSideFaces();
            if (PointSideFaces2 == null) PointSideFaces2 = new PointSideFaces2();
            if (PointSideFaces3 == null) PointSideFaces3 = new PointSideFaces3();
            if (PointSideFaces4 == null) PointSideFaces4 = new PointSideFaces4();
            if (PointEndFaces == null) PointEndFaces = new PointEndFaces();
            if (PointEndFaces2 == null) PointEndFaces2 = new PointEndFaces2();
            if (PointEndFaces3 == null) PointEndFaces3 = new PointEndFaces3();
            if (PointEndFaces4 == null) PointEndFaces4 = new PointEndFaces4();
            if (PointBased == null) PointBased = new PointBased();
            if (PointBased2 == null) PointBased2 = new PointBased2();
            if (PointBased3 == null) PointBased3 = new PointBased3();
            if (PointBased4 == null) PointBased4 = new PointBased4();
        }

        /// <summary>
        /// The vertical side face rules came later than the others; files written before them
        /// hold none.
        /// </summary>
        public void InitializeLineVertivalRules()
        {
            if (LineVerticalSideFaces == null) LineVerticalSideFaces = new LineVerticalSideFaces();
            if (LineVerticalSideFaces2 == null) LineVerticalSideFaces2 = new LineVerticalSideFaces2();
            if (LineVerticalSideFaces3 == null) LineVerticalSideFaces3 = new LineVerticalSideFaces3();
            if (LineVerticalSideFaces4 == null) LineVerticalSideFaces4 = new LineVerticalSideFaces4();
        }

        /// <summary>
        /// Sets each rule's detail settings again, so that the headers of the detail group boxes
        /// show whether the detail family is found in the document.
        /// </summary>
        public void InitDetailSettinsGroupBox()
        {
            foreach (var rule in GetAllConfigRules())
                rule.DetailSettings = rule.DetailSettings;
        }

        /// <summary>
        /// A rule read without detail settings gets the default ones, whose cut geometry is off.
        /// </summary>
        public void SetDefaultCutGeometry()
        {
            foreach (var rule in GetAllConfigRules())
                if (rule.DetailSettings == null)
                    rule.DetailSettings = new DetailSettings();
        }

        /// <summary>
        /// Saves the configuration under the given name, as name.xml in the folder.
        /// </summary>
        public void Persist(string folderName, string fileName)
        {
            ConfigurationName = fileName;
            if (!Directory.Exists(folderName))
                Directory.CreateDirectory(folderName);
            ApplicationData.SerializeXmlWithPath(this, Path.Combine(folderName, fileName + ".xml"));
        }

        /// <summary>
        /// Keeps the rule's connection direction when its connection type allows it; else takes
        /// the first of the given directions that the type allows.
        /// </summary>
        public static void SetDefaultConnectionDirectionValue(SDRule rule, Array connectionDirections)
        {
            var settings = rule?.ConnTypeSettings;
            if (settings == null || ConnectionEnumUtils.IsConnectionRuleAllowed(settings.ConnectionDirection, rule))
                return;
            foreach (ConnectionDirection direction in connectionDirections)
            {
                if (ConnectionEnumUtils.IsConnectionRuleAllowed(direction, rule))
                {
                    settings.ConnectionDirection = direction;
                    return;
                }
            }
        }
    }
}
