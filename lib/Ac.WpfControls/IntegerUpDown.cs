/*
 * Keeps Value and Text in step both ways. Typing parses into Value, a Value change rewrites Text
 * in ValueChanged, and the equality checks on both sides end the round trip after one pass. Value
 * binds two-way by default, so edits reach the bound source.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ac.WpfControls
{
    /// <summary>
    /// A text box for a whole number: typing sets Value when the text is a number, and the up and
    /// down arrow keys add or take one.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ValueChanged));

        public int? Value
        {
            get => (int?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Text that is not a whole number in the current culture, such as "", "-" or "1.5",
            // leaves Value as it was, so clearing the box never sets null.
            if (int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var number) && number != Value)
                Value = number;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // A null Value counts as 0, so Up on an empty box gives 1, and Handled keeps the
                // key from moving the caret.
                Value = (Value ?? 0) + (e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
        }

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (IntegerUpDown)d;
            var text = ((int?)e.NewValue)?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            // Text is set only when it differs, so typing "7" is not rewritten, but "007" parses
            // to 7 and is rewritten as "7".
            if (box.Text != text)
                box.Text = text;
        }
    }
}
