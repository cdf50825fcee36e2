using System;
using System.Windows.Forms;

namespace Ac.Gui.Forms
{
    /// <summary>
    /// Tells the user of an error that stopped a tool.
    /// </summary>
    public static class ExceptionHandler
    {
        public static void Show(Exception exception)
        {
            MessageBox.Show(exception.Message + Environment.NewLine + Environment.NewLine + exception.GetType().FullName,
                exception.Source ?? "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
