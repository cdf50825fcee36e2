using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VJoin
{
    /// <summary>
    /// One end of a frame at a V join: how far its members are lengthened to reach the other
    /// wall, and the planes (mitre, the other wall's outer faces) they are cut by, which are worked
    /// out again whenever the join is analysed.
    /// </summary>
    public class VJoinsData
    {
        public VJoinsData()
        {
        }

        /// <summary>
        /// A copy of another end's data.
        /// </summary>
        public VJoinsData(VJoinsData other)
        {
            if (other == null)
            {
                return;
            }

            LengthenV = other.LengthenV;
            LengthenSolidV = other.LengthenSolidV;
            LengthenPlateVOpposite = other.LengthenPlateVOpposite;
            IsFreeEnd = other.IsFreeEnd;
            MiterNormal = other.MiterNormal;
            MiterPlane = other.MiterPlane;
            OppositeJoinClosestOuterPlane = other.OppositeJoinClosestOuterPlane;
            OppositeJoinFartherOuterPlane = other.OppositeJoinFartherOuterPlane;
        }

        /// <summary>
        /// How far the core line is lengthened to the joint.
        /// </summary>
        public double LengthenV { get; set; }

        /// <summary>
        /// How far a member's solid is lengthened to the joint.
        /// </summary>
        public double LengthenSolidV { get; set; }

        /// <summary>
        /// How far a plate on the opposite side is lengthened.
        /// </summary>
        public double LengthenPlateVOpposite { get; set; }

        public bool IsFreeEnd { get; set; }

        [XmlIgnore]
        public XYZ MiterNormal { get; set; }

        [XmlIgnore]
        public Plane MiterPlane { get; set; }

        [XmlIgnore]
        public Plane OppositeJoinClosestOuterPlane { get; set; }

        [XmlIgnore]
        public Plane OppositeJoinFartherOuterPlane { get; set; }

        /// <summary>
        /// The solid lengthening of a member whose location line is beamCurve, signed for the
        /// member: positive when the line runs along direction, negative against it.
        /// </summary>
        public double GetLengthenVSolidValue(Curve beamCurve, XYZ direction)
        {
            XYZ along = beamCurve.GetEndPoint(1) - beamCurve.GetEndPoint(0);
            return along.DotProduct(direction) >= 0 ? LengthenSolidV : -LengthenSolidV;
        }
    }
}
