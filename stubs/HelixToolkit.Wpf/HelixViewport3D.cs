// Stand-in for HelixToolkit.Wpf.HelixViewport3D (Helix Toolkit), which can't be had here: a WPF
// Viewport3D with a camera looking at the origin, showing the visuals of ItemsSource and following
// the changes of that collection.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class HelixViewport3D : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(HelixViewport3D), new PropertyMetadata(null, ItemsSourceChanged));

        private readonly Viewport3D _viewport = new Viewport3D();

        public HelixViewport3D()
        {
            // The camera is fixed, and the mouse cannot rotate, pan or zoom it, unlike in Helix's
            // viewport, where the user moves the camera.
            _viewport.Camera = new PerspectiveCamera(new Point3D(300, -300, 300), new Vector3D(-1, 1, -1), new Vector3D(0, 0, 1), 45);
            Content = _viewport;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        private static void ItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (HelixViewport3D)d;
            if (e.OldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= view.ItemsChanged;
            if (e.NewValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += view.ItemsChanged;
            view.Refresh();
        }

        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        private void Refresh()
        {
            _viewport.Children.Clear();
            if (ItemsSource == null) return;
            foreach (var item in ItemsSource)
                if (item is Visual3D visual) _viewport.Children.Add(visual);
        }
    }
}
