using System.Drawing;

namespace ZenveFen.Revit.MenuBuilder
{
    /// <summary>
    /// Images of ribbon buttons.
    /// </summary>
    public static class ImageUtils
    {
        /// <summary>
        /// Draws the update mark over a copy of the image, at the image's size, and hands back the copy.
        /// </summary>
        public static void AddUpdateImage(ref Image image, Image updateImage)
        {
            var marked = new Bitmap(image);
            using (Graphics graphics = Graphics.FromImage(marked))
            {
                graphics.DrawImage(updateImage, 0, 0, marked.Width, marked.Height);
            }
            image = marked;
        }
    }
}
