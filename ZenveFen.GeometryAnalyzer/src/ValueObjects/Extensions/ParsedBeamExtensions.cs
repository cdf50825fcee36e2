using System.Runtime.CompilerServices;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.ValueObjects.Extensions
{
    public static class ParsedBeamExtensions
    {
        private static readonly ConditionalWeakTable<IParsedBeam, FrameVectorBase> FrameVectorsOfBeams = new ConditionalWeakTable<IParsedBeam, FrameVectorBase>();

        /// <summary>Sets the vectors of the frame that the beam was parsed in.</summary>
        public static void FrameVectors(this IParsedBeam beam, FrameVectorBase frameVectors)
        {
            FrameVectorsOfBeams.Remove(beam);
            if (frameVectors != null)
            {
                FrameVectorsOfBeams.Add(beam, frameVectors);
            }
        }

        /// <summary>The beam's nominal width (its or its type's "Nominal Width"); 0 when it has none.</summary>
        public static double NominalW(this IParsedBeam beam) =>
            beam?.E?.GetParameterValueInstaceOrTypeDoubleNotNulable("Nominal Width") ?? 0;

        /// <summary>The beam's nominal height (its or its type's "Nominal Height"); 0 when it has none.</summary>
        public static double NominalH(this IParsedBeam beam) =>
            beam?.E?.GetParameterValueInstaceOrTypeDoubleNotNulable("Nominal Height") ?? 0;
    }
}
