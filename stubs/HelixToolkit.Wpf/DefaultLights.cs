// Stand-in for HelixToolkit.Wpf.DefaultLights (Helix Toolkit), which can't be had here: an ambient
// light and three directional lights that light a scene from above and the sides.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class DefaultLights : ModelVisual3D
    {
        public DefaultLights()
        {
            var lights = new Model3DGroup();
            lights.Children.Add(new AmbientLight(Color.FromRgb(64, 64, 64)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(180, 180, 180), new Vector3D(-1, -1, -1)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(120, 120, 120), new Vector3D(1, -1, -0.1)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(60, 60, 60), new Vector3D(0.1, 1, -1)));
            Content = lights;
        }
    }
}
