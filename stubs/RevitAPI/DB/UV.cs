// Stand-in for Autodesk.Revit.DB.UV (Revit API): a 2D point in a face's parameter space.
namespace Autodesk.Revit.DB
{
    public class UV
    {
        public UV() { }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public static UV Zero => new UV(0, 0);

        public static UV operator +(UV left, UV right) => new UV(left.U + right.U, left.V + right.V);

        public static UV operator -(UV left, UV right) => new UV(left.U - right.U, left.V - right.V);

        public double U { get; }
        public double V { get; }
    }
}
