/*
 * Base for cut results, holding position, type, source cut data, distance from the start and a new
 * random GUID per instance. AreEqual decides whether two cuts describe the same cut, and it
 * ignores their GUIDs.
 */
using System;
using System.Linq;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// What every cut holds: its place, its kind, the faces it was read from and its distance from
    /// the element's start plane.
    /// </summary>
    public abstract class CutBase : ICut
    {
        private const double Tolerance = 1e-6;

        public CutPosition Position { get; set; }

        public CutType Type { get; set; }

        public CutInfo CutData { get; set; }

        public string GUID { get; } = Guid.NewGuid().ToString();

        public double DistanceFromStart1 { get; set; }

        public virtual bool IsOpeningCut() => false;

        public bool AreEqual(ICut other)
        {
            // Two cuts must share runtime class, type and position, and their start distances must
            // differ by at most 1e-6.
            if (other == null || other.GetType() != GetType() || other.Type != Type || other.Position != Position
                || Math.Abs(other.DistanceFromStart1 - DistanceFromStart1) > Tolerance)
            {
                return false;
            }
            if (CutData == null || other.CutData == null)
            {
                // If either side's cut data is null, the cuts match only when both are null.
                return CutData == other.CutData;
            }
            // Faces are compared as sorted GUID sequences, so face order does not matter, but a
            // face that repeats must repeat the same number of times on both sides.
            return CutData.AllFaces.Select(f => f.GUID).OrderBy(g => g)
                .SequenceEqual(other.CutData.AllFaces.Select(f => f.GUID).OrderBy(g => g));
        }
    }
}
