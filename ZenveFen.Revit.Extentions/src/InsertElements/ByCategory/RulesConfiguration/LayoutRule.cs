namespace ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// How points are laid out along an element: by a fixed length step or by a count of steps.
    /// Rules store it as its number.
    /// </summary>
    public enum LayoutRule
    {
        LenghtStep = 0,
        CountOfStep = 1
    }
}
