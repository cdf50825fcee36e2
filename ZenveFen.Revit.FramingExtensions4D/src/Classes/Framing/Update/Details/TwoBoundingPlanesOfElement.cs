namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details
{
    /// <summary>The two faces of a member that a detail placed on it must stay between.</summary>
    public class TwoBoundingPlanesOfElement
    {
        public TwoBoundingPlanesOfElement(PlannarFaceData side1, PlannarFaceData side2)
        {
            Side1 = side1;
            Side2 = side2;
        }

        public PlannarFaceData Side1 { get; }

        public PlannarFaceData Side2 { get; }
    }
}
