using System.Diagnostics;

namespace Ac.Gui.Controls
{
    /// <summary>
    /// Opens a web link in the user's default browser.
    /// </summary>
    public static class HttpLinkLauncher
    {
        public static void OpenLink(string link)
        {
            if (string.IsNullOrWhiteSpace(link))
            {
                return;
            }
            Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
        }
    }
}
