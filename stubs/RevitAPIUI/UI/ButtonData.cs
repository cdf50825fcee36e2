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

        // Stand-in: the images are kept as plain objects, so that the class loads where WPF does not run.
        private object _largeImage;
        private object _image;

        public System.Windows.Media.ImageSource LargeImage
        {
            get => (System.Windows.Media.ImageSource)_largeImage;
            set => _largeImage = value;
        }

        public System.Windows.Media.ImageSource Image
        {
            get => (System.Windows.Media.ImageSource)_image;
            set => _image = value;
        }
    }
}
