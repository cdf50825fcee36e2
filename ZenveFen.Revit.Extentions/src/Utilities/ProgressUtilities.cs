using Ac.ProgressBar;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// The tools' access to the progress window (Ac.ProgressBar.Progress).
    /// </summary>
    public static class ProgressUtilities
    {
        /// <summary>
        /// Shows the window again as it was before Hide(false).
        /// </summary>
        public static void Show()
        {
            Progress.Show(false);
        }

        /// <summary>
        /// Shows the window with the title; reset starts a new run.
        /// </summary>
        public static void Show(string title, bool reset)
        {
            Progress.Show(title, reset);
        }

        /// <summary>
        /// Hides the window for a while, keeping what it shows.
        /// </summary>
        public static void Hide()
        {
            Progress.Hide(false);
        }

        /// <summary>
        /// Hides the window; reset ends the run.
        /// </summary>
        public static void Hide(bool reset)
        {
            Progress.Hide(reset);
        }

        public static bool IsShown()
        {
            return Progress.IsShown;
        }

        public static void SetStatus(string status)
        {
            Progress.SetStatus(status);
        }

        public static void SetComment(string comment, bool refresh)
        {
            Progress.SetComment(comment, refresh);
        }
    }
}
