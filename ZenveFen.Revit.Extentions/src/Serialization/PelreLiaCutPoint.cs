namespace ZenveFen.Revit.Extentions.Serialization
{
    /// <summary>
    /// A corner or end point of a curtain wall's panel or mullion, kept with the frame data as a
    /// plain serializable point.
    /// </summary>
    public class PelreLiaCutPoint : XYZ
    {
        public PelreLiaCutPoint()
        {
        }

        public PelreLiaCutPoint(Autodesk.Revit.DB.XYZ point) : base(point)
        {
        }
    }
}
