namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// Which layer settings the host type link window offers; the framing tool offers them all, so
    /// its set restricts none.
    /// </summary>
    public class VisibilityOfFields
    {
        public static VisibilityOfFields GetForFraming()
        {
            return new VisibilityOfFields();
        }
    }
}
