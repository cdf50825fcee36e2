namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// What the category choice window (ChooseAssemblyCategory) is shown with; its buttons name
    /// the categories themselves, so it carries nothing they read.
    /// </summary>
    public class AvailableCategoriesInModel
    {
    }
}
