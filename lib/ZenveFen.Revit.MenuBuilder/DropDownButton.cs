using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.MenuBuilder
{
    /// <summary>
    /// A button of a panel whose commands drop down under it. CreatedButton is the Revit button, once
    /// MenuCreator has made it.
    /// </summary>
    public class DropDownButton : MenuItem
    {
        public DropDownButton(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; }

        public string Text { get; }

        public Image LargeImage { get; set; }

        public Image SmallImage { get; set; }

        public List<MenuItem> Items { get; } = new List<MenuItem>();

        public PulldownButton CreatedButton { get; internal set; }
    }
}
