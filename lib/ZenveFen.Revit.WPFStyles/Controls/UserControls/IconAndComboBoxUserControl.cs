/*
 * Builds its whole content in code as a horizontal StackPanel holding an Image and a ComboBox.
 * Each binding uses this control as its Source, so the bindings keep working whatever DataContext
 * the control inherits. The combo box's ItemsSource, SelectedItem and Width, and the image's
 * Height and Width, all follow this control's dependency properties. The properties can therefore
 * be set or bound from outside like those of any control.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenveFen.Controls.UserControls
{
    /// <summary>
    /// An icon beside a combo box. The items come from ComboBoxItemSource, the chosen item is
    /// SelectedValue (two-way), ComboBoxWith sets the combo box width and IconHeight the icon's
    /// height (0 hides it).
    /// </summary>
    public class IconAndComboBoxUserControl : UserControl
    {
        /// <summary>
        /// There is no metadata, so the value defaults to null and the combo box stays empty until
        /// a value is set.
        /// </summary>
        public static readonly DependencyProperty ComboBoxItemSourceProperty =
            DependencyProperty.Register(nameof(ComboBoxItemSource), typeof(IEnumerable), typeof(IconAndComboBoxUserControl));

        /// <summary>
        /// BindsTwoWayByDefault lets an outer binding on SelectedValue receive the user's choice
        /// without stating Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register(nameof(SelectedValue), typeof(object), typeof(IconAndComboBoxUserControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The NaN default is WPF's Auto width, so the combo box sizes to its content until a width
        /// is given.
        /// </summary>
        public static readonly DependencyProperty ComboBoxWithProperty =
            DependencyProperty.Register(nameof(ComboBoxWith), typeof(double), typeof(IconAndComboBoxUserControl),
                new PropertyMetadata(double.NaN));

        /// <summary>
        /// The default is 16. This one value sets both the image width and the image height, so the
        /// icon stays square.
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.Register(nameof(IconHeight), typeof(double), typeof(IconAndComboBoxUserControl),
                new PropertyMetadata(16.0));

        public IEnumerable ComboBoxItemSource
        {
            get => (IEnumerable)GetValue(ComboBoxItemSourceProperty);
            set => SetValue(ComboBoxItemSourceProperty, value);
        }

        public object SelectedValue
        {
            get => GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        public double ComboBoxWith
        {
            get => (double)GetValue(ComboBoxWithProperty);
            set => SetValue(ComboBoxWithProperty, value);
        }

        public double IconHeight
        {
            get => (double)GetValue(IconHeightProperty);
            set => SetValue(IconHeightProperty, value);
        }

        public IconAndComboBoxUserControl()
        {
            // The right margin of 4 keeps the icon apart from the combo box.
            var icon = new Image { Margin = new Thickness(0, 0, 4, 0) };
            icon.SetBinding(HeightProperty, new Binding(nameof(IconHeight)) { Source = this });
            icon.SetBinding(WidthProperty, new Binding(nameof(IconHeight)) { Source = this });

            var comboBox = new ComboBox();
            comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ComboBoxItemSource)) { Source = this });
            // SelectedItem is bound, so the item object itself flows out; no SelectedValuePath is
            // set on the combo box.
            comboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty,
                new Binding(nameof(SelectedValue)) { Source = this, Mode = BindingMode.TwoWay });
            comboBox.SetBinding(WidthProperty, new Binding(nameof(ComboBoxWith)) { Source = this });

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(icon);
            panel.Children.Add(comboBox);
            Content = panel;
        }
    }
}
