namespace EasyFrameEzf.EasyFrameEzf
{
    /// <summary>
    /// A point of a part's outline, in inches from the component's origin.
    /// </summary>
    public class PlotPoint
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
