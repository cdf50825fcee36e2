/*
 * Shows WPF message boxes for the IMessenger calls: messages and errors get an OK button with the
 * question and hand icons, and questions get Yes and No buttons.
 */
using System.Windows;

namespace ZenveFen.Revit.FramingDimensioning.Common.Messaging
{
    public class DefaultMessenger : IMessenger
    {
        public void ShowMessage(string text, string caption)
        {
            ShowMessage(text, caption, MessageBoxImage.Question);
            return;
        }

        public void ShowError(string text, string caption)
        {
            ShowMessage(text, caption, MessageBoxImage.Hand);
            return;
        }

        public bool AskQuestion(string text, string caption)
        {
            var userResult = MessageBox.Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);

            // Only Yes counts as true; any other result from the box gives false.
            if(userResult == MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }

        private void ShowMessage(string text, string caption, MessageBoxImage image)
        {
            MessageBoxResult result = MessageBox.Show(text, caption, MessageBoxButton.OK, image);
        }
    }
}
