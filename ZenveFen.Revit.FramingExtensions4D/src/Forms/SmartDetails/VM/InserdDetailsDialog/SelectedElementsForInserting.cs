namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    /// <summary>
    /// The selection that the insert details dialog (StartInsertingVm) is opened for; the dialog
    /// counts the valid elements itself (ValidCount), so it reads nothing from it.
    /// </summary>
    public class SelectedElementsForInserting
    {
    }
}
