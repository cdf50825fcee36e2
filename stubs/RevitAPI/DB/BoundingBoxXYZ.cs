// Stand-in for Autodesk.Revit.DB.BoundingBoxXYZ (Revit API): a box given by Min and Max in its transform.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;

        private readonly bool[] _minEnabled = { true, true, true };
        private readonly bool[] _maxEnabled = { true, true, true };

        /// <summary>Whether the box bounds anything: in a view, whether its crop is in force.</summary>
        public bool Enabled { get; set; } = true;

        /// <summary>Whether the box bounds on its min side in the dimension (0 X, 1 Y, 2 Z).</summary>
        public bool get_MinEnabled(int dimension) => _minEnabled[dimension];

        public void set_MinEnabled(int dimension, bool enabled) => _minEnabled[dimension] = enabled;

        /// <summary>Whether the box bounds on its max side in the dimension (0 X, 1 Y, 2 Z).</summary>
        public bool get_MaxEnabled(int dimension) => _maxEnabled[dimension];

        public void set_MaxEnabled(int dimension, bool enabled) => _maxEnabled[dimension] = enabled;
    }
}
