namespace ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// Where a step layout starts along an element (Simple: from the middle out, Gravity: about the
    /// gravity point). Rules store it as its number.
    /// </summary>
    public enum Justification
    {
        Start = 0,
        Middle = 1,
        End = 2,
        Simple = 3,
        Gravity = 4
    }
}
