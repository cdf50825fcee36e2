namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem
{
    /// <summary>
    /// What an entry of the smart details report tells of an element: its details were placed,
    /// some were not, or its mass could not be worked out.
    /// </summary>
    public enum SDReportItemType
    {
        SuccessfulyInserted,
        SomeDetailsNotInserted,
        MassCalculatingError
    }
}
