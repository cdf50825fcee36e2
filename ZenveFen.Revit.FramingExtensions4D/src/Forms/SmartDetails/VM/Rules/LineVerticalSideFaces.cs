/*
 * Defines the line-based vertical side-faces rule and three numbered variants that share tree node
 * 3, the rule name, the base image and a left X-axis location, differing only in the tab index 0
 * to 3.
 */
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// XmlInclude lets XmlSerializer read and write the numbered subclasses wherever a
    /// LineVerticalSideFaces is declared.
    /// </summary>
    [XmlInclude(typeof(LineVerticalSideFaces2))]
    [XmlInclude(typeof(LineVerticalSideFaces3))]
    [XmlInclude(typeof(LineVerticalSideFaces4))]
    public class LineVerticalSideFaces : LineBasedRule
    {

        public LineVerticalSideFaces()
        {

            SelectedTreeNodeIndex = 3;
            SelectedTabIndex = 0;
            RuleName = "LineVerticalSideFaces";
            BaseImage = "LineBasedVerticalSideFaces_Tab1_2D_X.png";
            XAxis.Location = Location.Left;
        }
    }
    /// <summary>
    /// The base constructor runs first, so this one restates its values and only changes the tab
    /// index, here 1.
    /// </summary>
    public class LineVerticalSideFaces2 : LineVerticalSideFaces
    {
        public LineVerticalSideFaces2()
        {

            SelectedTreeNodeIndex = 3;
            SelectedTabIndex = 1;
            RuleName = "LineVerticalSideFaces";
            BaseImage = "LineBasedVerticalSideFaces_Tab1_2D_X.png";
            XAxis.Location = Location.Left;
        }
    }
    public class LineVerticalSideFaces3 : LineVerticalSideFaces
    {
        public LineVerticalSideFaces3()
        {

            SelectedTreeNodeIndex = 3;
            SelectedTabIndex = 2;
            RuleName = "LineVerticalSideFaces";
            BaseImage = "LineBasedVerticalSideFaces_Tab1_2D_X.png";
            XAxis.Location = Location.Left;
        }
    }
    /// <summary>
    /// Same pattern with tab index 3, the last of the four tabs.
    /// </summary>
    public class LineVerticalSideFaces4 : LineVerticalSideFaces
    {
        public LineVerticalSideFaces4()
        {

            SelectedTreeNodeIndex = 3;
            SelectedTabIndex = 3;
            RuleName = "LineVerticalSideFaces";
            BaseImage = "LineBasedVerticalSideFaces_Tab1_2D_X.png";
            XAxis.Location = Location.Left;
        }
    }
}
