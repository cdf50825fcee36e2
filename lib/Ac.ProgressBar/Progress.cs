namespace Ac.ProgressBar
{
    /// <summary>
    /// The progress window shared by the tools: one at a time, with an optional cancel button.
    /// </summary>
    public static class Progress
    {
        private static bool _cancelButtonShown;

        /// <summary>
        /// The next progress window shows no cancel button, so the user cannot stop the work.
        /// </summary>
        public static void HideCancelButton()
        {
            _cancelButtonShown = false;
        }
    }
}
