using System;
using Brite.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Message boxes whose answers run the caller's actions.
    /// </summary>
    public static class MessageBoxExUtils
    {
        /// <summary>
        /// Shows the message with three buttons: cancel, skip and continue; the action of the button
        /// clicked runs. Closing the box without a button runs none.
        /// </summary>
        public static void ShowWithSkipOption(string message, string caption, string cancelText, string skipText, string continueText,
            Action onSkip, Action onCancel, Action onContinue)
        {
            var answer = MessageBoxEx.Show(new MessageBoxExInfo
            {
                Title = caption,
                Text = message,
                Icon = MessageBoxExIcons.Question,
                Buttons = new[]
                {
                    new MessageBoxExButton("Cancel", cancelText),
                    new MessageBoxExButton("Skip", skipText),
                    new MessageBoxExButton("Continue", continueText),
                },
            });
            switch (answer)
            {
                case "Cancel":
                    onCancel?.Invoke();
                    break;
                case "Skip":
                    onSkip?.Invoke();
                    break;
                case "Continue":
                    onContinue?.Invoke();
                    break;
            }
        }
    }
}
