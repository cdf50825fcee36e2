using System.Windows.Forms;

namespace Ac.ProgressBar
{
    /// <summary>
    /// The progress window that the tools show while they work: a title, a status, a comment and
    /// a bar that ProgressInit and ProgressNext move. Hide(false) and Show() hide it for a while
    /// (e.g. behind a message box) and show it again as it was; Show(title, true) starts a new run
    /// and Hide(true) ends it. The user can stop a run with Cancel once ShowCancelButton was
    /// called (or a tool stops it by setting WasTerminatedByUser); WasTerminatedByUser then stays
    /// true until the next run.
    /// </summary>
    public static class Progress
    {
        private static ProgressForm _form;
        private static string _title = string.Empty;
        private static string _status = string.Empty;
        private static string _comment = string.Empty;
        private static int _count;
        private static int _position;
        private static bool _cancelButton;

        public static bool IsShown { get; private set; }

        public static bool WasTerminatedByUser { get; set; }

        public static void Show()
        {
            Show(false);
        }

        public static void Show(bool reset)
        {
            Show(_title, reset);
        }

        public static void Show(string title, bool reset = false)
        {
            if (reset)
                Reset();
            _title = title ?? string.Empty;
            IsShown = true;
            Refresh(true);
        }

        public static void Hide()
        {
            Hide(false);
        }

        public static void Hide(bool reset)
        {
            IsShown = false;
            if (_form != null)
            {
                _form.Hide();
                if (reset)
                {
                    _form.Dispose();
                    _form = null;
                }
            }
            if (reset)
                Reset();
        }

        public static void SetTitle(string title)
        {
            _title = title ?? string.Empty;
            Refresh(true);
        }

        public static void SetStatus(string status)
        {
            _status = status ?? string.Empty;
            Refresh(true);
        }

        /// <summary>
        /// Sets the comment line; with refresh false the window is not redrawn until the next
        /// change.
        /// </summary>
        public static void SetComment(string comment, bool refresh = true)
        {
            _comment = comment ?? string.Empty;
            Refresh(refresh);
        }

        public static void ShowCancelButton()
        {
            _cancelButton = true;
            Refresh(true);
        }

        public static void HideCancelButton()
        {
            _cancelButton = false;
            Refresh(true);
        }

        /// <summary>
        /// Sets the bar to count steps and puts it at the start.
        /// </summary>
        public static void ProgressInit(int count)
        {
            _count = count < 0 ? 0 : count;
            _position = 0;
            Refresh(true);
        }

        /// <summary>
        /// Moves the bar one step on; it stops at the last step.
        /// </summary>
        public static void ProgressNext()
        {
            if (_position < _count)
                _position++;
            Refresh(true);
        }

        private static void Reset()
        {
            _title = _status = _comment = string.Empty;
            _count = _position = 0;
            _cancelButton = false;
            WasTerminatedByUser = false;
        }

        /// <summary>
        /// Brings the window in line with the state while it is shown, and lets it handle its
        /// events (the Cancel button) when refresh is true.
        /// </summary>
        private static void Refresh(bool refresh)
        {
            if (!IsShown)
                return;
            if (_form == null)
            {
                _form = new ProgressForm();
                _form.Cancelled += (s, e) => WasTerminatedByUser = true;
            }
            _form.Text = _title;
            _form.StatusLabel.Text = _status;
            _form.CommentLabel.Text = _comment;
            _form.Bar.Maximum = _count;
            _form.Bar.Value = _position;
            _form.CancelButtonControl.Visible = _cancelButton;
            if (!_form.Visible)
                _form.Show();
            if (refresh)
                Application.DoEvents();
        }
    }
}
