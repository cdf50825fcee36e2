// Stand-in for Autodesk.Revit.UI.ButtonData (Revit API): a button's name and caption.
namespace Autodesk.Revit.UI
{
    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }
    }
}
