using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.MenuBuilder
{
    /// <summary>
    /// Makes a Panel in Revit's ribbon: the tab that the component names (else the package's; with
    /// neither, the Add-Ins tab), the panel on it, and the panel's buttons with their commands.
    /// </summary>
    public static class MenuCreator
    {
        public static RibbonPanel Create(UIControlledApplication application, Panel panel, string packageTabName, string componentTabName)
        {
            string tabName = !string.IsNullOrEmpty(componentTabName) ? componentTabName : packageTabName;
            RibbonPanel ribbonPanel = string.IsNullOrEmpty(tabName)
                ? application.CreateRibbonPanel(panel.Title)
                : GetOrCreatePanel(application, tabName, panel.Title);

            foreach (MenuItem item in panel.Items)
            {
                if (item is DropDownButton dropDownButton)
                {
                    var data = new PulldownButtonData(dropDownButton.Name, dropDownButton.Text);
                    SetImages(data, dropDownButton.LargeImage, dropDownButton.SmallImage);
                    var pulldownButton = (PulldownButton)ribbonPanel.AddItem(data);
                    foreach (MenuItem child in dropDownButton.Items)
                    {
                        if (child is Command command)
                            pulldownButton.AddPushButton(CreateButtonData(command));
                        else if (child is Separator)
                            pulldownButton.AddSeparator();
                    }
                    dropDownButton.CreatedButton = pulldownButton;
                }
                else if (item is Command command)
                {
                    ribbonPanel.AddItem(CreateButtonData(command));
                }
            }
            return ribbonPanel;
        }

        /// <summary>
        /// Another tool of the product may have made the tab, or the panel, already: both are then
        /// shared.
        /// </summary>
        private static RibbonPanel GetOrCreatePanel(UIControlledApplication application, string tabName, string panelTitle)
        {
            try
            {
                application.CreateRibbonTab(tabName);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
            }
            return application.GetRibbonPanels(tabName).FirstOrDefault(p => p.Name == panelTitle)
                   ?? application.CreateRibbonPanel(tabName, panelTitle);
        }

        private static PushButtonData CreateButtonData(Command command)
        {
            var data = new PushButtonData(command.Name, command.Text, command.AssemblyPath, command.ClassName);
            SetImages(data, command.Image, command.Image);
            return data;
        }

        /// <summary>
        /// A button whose image can't be made shows its text alone; also where the imaging library
        /// itself can't be loaded, which fails as SetImageSources is compiled, inside the try.
        /// </summary>
        private static void SetImages(ButtonData data, Image largeImage, Image smallImage)
        {
            try
            {
                SetImageSources(data, largeImage, smallImage);
            }
            catch (Exception)
            {
            }
        }

        private static void SetImageSources(ButtonData data, Image largeImage, Image smallImage)
        {
            if (largeImage != null)
                data.LargeImage = ToImageSource(largeImage);
            if (smallImage != null)
                data.Image = ToImageSource(smallImage);
        }

        private static ImageSource ToImageSource(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = stream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }
    }
}
