// Stand-in for HelixToolkit.Wpf.BoxVisual3D (Helix Toolkit), which can't be had here: a box of
// Length (X), Width (Y) and Height (Z) around Center, painted with Fill; its mesh is rebuilt on
// every change.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class BoxVisual3D : ModelVisual3D
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
            nameof(Center), typeof(Point3D), typeof(BoxVisual3D), new PropertyMetadata(new Point3D(), Changed));
        public static readonly DependencyProperty LengthProperty = DependencyProperty.Register(
            nameof(Length), typeof(double), typeof(BoxVisual3D), new PropertyMetadata(1.0, Changed));
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            nameof(Width), typeof(double), typeof(BoxVisual3D), new PropertyMetadata(1.0, Changed));
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register(
            nameof(Height), typeof(double), typeof(BoxVisual3D), new PropertyMetadata(1.0, Changed));
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill), typeof(Brush), typeof(BoxVisual3D), new PropertyMetadata(Brushes.Blue, Changed));

        public BoxVisual3D()
        {
            Rebuild();
        }

        public Point3D Center { get => (Point3D)GetValue(CenterProperty); set => SetValue(CenterProperty, value); }
        public double Length { get => (double)GetValue(LengthProperty); set => SetValue(LengthProperty, value); }
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }

        private static void Changed(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((BoxVisual3D)d).Rebuild();

        private void Rebuild()
        {
            double x = Length / 2, y = Width / 2, z = Height / 2;
            var c = Center;
            var mesh = new MeshGeometry3D();
            // The eight corners are shared and no normals are given, so WPF averages the normals
            // across faces and the edges shade smoothly. The six faces are always built, whereas
            // Helix's box builds each face from its own vertices and can leave out the top and
            // bottom through TopFace and BottomFace.
            for (int i = 0; i < 8; i++)
                mesh.Positions.Add(new Point3D(c.X + ((i & 1) == 0 ? -x : x), c.Y + ((i & 2) == 0 ? -y : y), c.Z + ((i & 4) == 0 ? -z : z)));
            // two triangles per face, wound outward
            int[] faces = { 0, 2, 3, 0, 3, 1, 4, 5, 7, 4, 7, 6, 0, 1, 5, 0, 5, 4, 2, 6, 7, 2, 7, 3, 0, 4, 6, 0, 6, 2, 1, 3, 7, 1, 7, 5 };
            foreach (var index in faces) mesh.TriangleIndices.Add(index);
            Content = new GeometryModel3D(mesh, new DiffuseMaterial(Fill));
        }
    }
}
