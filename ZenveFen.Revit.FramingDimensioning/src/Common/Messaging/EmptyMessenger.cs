/*
 * Silent IMessenger: messages and errors show nothing, and every question is answered false, as if
 * the user chose No.
 */
using System.Windows;

namespace ZenveFen.Revit.FramingDimensioning.Common.Messaging
{
    public class EmptyMessenger : IMessenger
    {
        public bool AskQuestion(string text, string caption)
        {
            return false;
        }

        public void ShowError(string text, string caption)
        { }

        public void ShowMessage(string text, string caption)
        { }
    }
}
