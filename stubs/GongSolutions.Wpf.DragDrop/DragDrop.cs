// Stand-in for GongSolutions.Wpf.DragDrop.DragDrop (gong-wpf-dragdrop), which can't be had here: the
// attached properties that make an items control a drag source (an item dragged with the left mouse
// button) and a drop target (the dragged item moves to the place of the item it is dropped on, within
// the list that holds it).
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDragSourceChanged));
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDropTargetChanged));

        private const string Format = "GongSolutions.Wpf.DragDrop";

        public static void SetIsDragSource(UIElement element, bool value) => element.SetValue(IsDragSourceProperty, value);
        public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseMove -= DragSourceMouseMove;
            if ((bool)e.NewValue) element.PreviewMouseMove += DragSourceMouseMove;
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.Drop -= DropTargetDrop;
            if ((bool)e.NewValue) element.Drop += DropTargetDrop;
        }

        private static void DragSourceMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
            var item = ItemUnder(e.OriginalSource as DependencyObject);
            if (item == null) return;
            System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(Format, item), DragDropEffects.Move);
        }

        private static void DropTargetDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(Format)) return;
            var dragged = e.Data.GetData(Format);
            var target = ItemUnder(e.OriginalSource as DependencyObject);
            if (target == null || ReferenceEquals(target, dragged)) return;
            var list = ListHolding(e.OriginalSource as DependencyObject, target);
            if (list == null || !list.Contains(dragged)) return;
            int to = list.IndexOf(target);
            list.Remove(dragged);
            list.Insert(to, dragged);
            e.Handled = true;
        }

        // The data item of the nearest element up the visual tree that shows one.
        private static object ItemUnder(DependencyObject source)
        {
            for (var d = source; d != null; d = VisualTreeHelper.GetParent(d))
                if (d is FrameworkElement fe && fe.DataContext != null && (fe is System.Windows.Controls.ListBoxItem || fe is System.Windows.Controls.TreeViewItem))
                    return fe.DataContext;
            return null;
        }

        // The items list (of a list or tree level) that holds the target item.
        private static IList ListHolding(DependencyObject source, object item)
        {
            for (var d = source; d != null; d = VisualTreeHelper.GetParent(d))
                if (d is System.Windows.Controls.ItemsControl items && items.ItemsSource is IList list && list.Contains(item))
                    return list;
            return null;
        }
    }
}
