/*
 * Defines the line-based side-faces rule and three numbered variants that share tree node 0, the
 * rule name, the base image and a left X-axis location, differing only in the tab index 0 to 3.
 */
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// XmlInclude lets XmlSerializer handle the numbered subclasses wherever a LineSideFaces is
    /// declared.
    /// </summary>
    [XmlInclude(typeof(LineSideFaces2))]
    [XmlInclude(typeof(LineSideFaces3))]
    [XmlInclude(typeof(LineSideFaces4))]
    public class LineSideFaces : LineBasedRule
    {

        public LineSideFaces()
        {

            SelectedTreeNodeIndex = 0;
            SelectedTabIndex = 0;
            RuleName = "LineSideFaces";
            BaseImage = "LineBasedSideFacesTree_Tab1_2D_X.png";
            XAxis.Location = Location.Left;
        }
    }
    /// <summary>
    /// The base constructor runs first, so this one repeats its values and only moves the tab index
    /// to 1.
    /// </summary>
    public class LineSideFaces2 : LineSideFaces
    {
        public LineSideFaces2()
        {

            SelectedTreeNodeIndex = 0;
            SelectedTabIndex = 1;
            RuleName = "LineSideFaces";
            BaseImage = "LineBasedSideFacesTree_Tab1_2D_X.png";
            XAxis.Location = Location.Left;
        }
    }
    public class LineSideFaces3 : LineSideFaces
    {
        public LineSideFaces3()
        {

            SelectedTreeNodeIndex = 0;
            SelectedTabIndex = 2;
            RuleName = "LineSideFaces";
            BaseImage = "LineBasedSideFacesTree_Tab1_2D_X.png";
            XAxis.Location = Location.Left;
        }
    }
    public class LineSideFaces4 : LineSideFaces
    {
        public LineSideFaces4()
        {

            SelectedTreeNodeIndex = 0;
            SelectedTabIndex = 3;
            RuleName = "LineSideFaces";
            BaseImage = "LineBasedSideFacesTree_Tab1_2D_X.png";
            XAxis.Location = Location.Left;
        }
    }
}
