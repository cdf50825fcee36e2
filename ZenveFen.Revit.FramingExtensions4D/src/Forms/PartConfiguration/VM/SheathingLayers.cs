using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Settings of the first and the second layer of one side's sheathing.
    /// </summary>
    public class SheathingLayers<T> where T : UiGroupCaption, new()
    {
        public T FirstLayer { get; set; } = new T();

        public T SecondLayer { get; set; } = new T();

        /// <summary>
        /// Names both layers by the caption key; images are the prefix and the layer's number.
        /// </summary>
        public void InitDisplayAttributes(string captionKey, string imagePrefix)
        {
            FirstLayer.DisplayName = Localization.GetString(captionKey);
            FirstLayer.DisplayImage = imagePrefix + "1";
            SecondLayer.DisplayName = Localization.GetString(captionKey + "SecondLayer");
            SecondLayer.DisplayImage = imagePrefix + "2";
        }
    }
}
