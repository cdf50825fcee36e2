namespace ZenveFen.Revit.Extentions.Serialization
{
    /// <summary>
    /// A point or vector as three plain numbers, so the XML serializer can keep it with the frame
    /// data; GetXYZ turns it back into the host's point.
    /// </summary>
    public class XYZ
    {
        public XYZ()
        {
        }

        public XYZ(Autodesk.Revit.DB.XYZ point)
        {
            if (point != null)
            {
                X = point.X;
                Y = point.Y;
                Z = point.Z;
            }
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public Autodesk.Revit.DB.XYZ GetXYZ() => new Autodesk.Revit.DB.XYZ(X, Y, Z);
    }
}
