/*
 * Defines a line-based rule and three subclasses that differ only in SelectedTabIndex, 0 to 3. All
 * four share tree node 8, the same RuleName and image, and an X axis placed at the bottom and
 * turned 90 degrees.
 */
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// These attributes let XmlSerializer write and read the subclasses wherever the base type
    /// LineTopBottomBasedCopy is declared.
    /// </summary>
    [XmlInclude(typeof(LineTopBottomBasedCopy2))]
    [XmlInclude(typeof(LineTopBottomBasedCopy3))]
    [XmlInclude(typeof(LineTopBottomBasedCopy4))]
    public class LineTopBottomBasedCopy : LineBasedRule
    {
        public LineTopBottomBasedCopy()
        {
            SelectedTreeNodeIndex = 8;
            SelectedTabIndex = 0;
            RuleName = "LineTopBottomBasedCopy";
            BaseImage = "LineBasedTopBotPerpFaces_Tab1_2D_X.png";
            XAxis.Location = Location.Bottom;
            XAxis.IsRotated90Degrees = true;
        }
    }
    public class LineTopBottomBasedCopy2 : LineTopBottomBasedCopy
    {
        /// <summary>
        /// The base constructor runs first and sets the same values, so in each subclass only
        /// SelectedTabIndex really changes.
        /// </summary>
        public LineTopBottomBasedCopy2()
        {
            SelectedTreeNodeIndex = 8;
            SelectedTabIndex = 1;
            RuleName = "LineTopBottomBasedCopy";
            BaseImage = "LineBasedTopBotPerpFaces_Tab1_2D_X.png";
            XAxis.Location = Location.Bottom;
            XAxis.IsRotated90Degrees = true;
        }
    }
    public class LineTopBottomBasedCopy3 : LineTopBottomBasedCopy
    {
        public LineTopBottomBasedCopy3()
        {
            SelectedTreeNodeIndex = 8;
            SelectedTabIndex = 2;
            RuleName = "LineTopBottomBasedCopy";
            BaseImage = "LineBasedTopBotPerpFaces_Tab1_2D_X.png";
            XAxis.Location = Location.Bottom;
            XAxis.IsRotated90Degrees = true;
        }
    }
    public class LineTopBottomBasedCopy4 : LineTopBottomBasedCopy
    {
        public LineTopBottomBasedCopy4()
        {
            SelectedTreeNodeIndex = 8;
            SelectedTabIndex = 3;
            RuleName = "LineTopBottomBasedCopy";
            BaseImage = "LineBasedTopBotPerpFaces_Tab1_2D_X.png";
            XAxis.Location = Location.Bottom;
            XAxis.IsRotated90Degrees = true;
        }
    }
}
