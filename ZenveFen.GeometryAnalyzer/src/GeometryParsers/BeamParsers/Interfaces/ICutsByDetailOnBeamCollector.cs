namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Finds the details (structural connections) that cut a beam and adds a cut for each to the
    /// beam's initial cutouts.
    /// </summary>
    public interface ICutsByDetailOnBeamCollector
    {
        void SearchForStructuralConnectorsOnBeam(IParsedBeam beam);
    }
}
