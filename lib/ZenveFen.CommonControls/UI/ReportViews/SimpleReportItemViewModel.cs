namespace ZenveFen.CommonControls.UI.ReportViews
{
    /// <summary>
    /// One line of a finish report: what it is about, its description and its message (a file
    /// path, a count, an error).
    /// </summary>
    public class SimpleReportItemViewModel
    {
        public SimpleReportItemViewModel(string title, string itemDescription, string message)
        {
            Title = title;
            ItemDescription = itemDescription;
            Message = message;
        }

        public string Title { get; set; }

        public string ItemDescription { get; set; }

        public string Message { get; set; }
    }
}
