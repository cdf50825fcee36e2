namespace ZenveFen.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Where a cut lies on a beam. Left, Right, Top, Bottom, Front and Back name the bounding
    /// planes (Left at the start, Right at the end; None when the cut reaches no bounding plane).
    /// The others are the places as each CNC machine names them: StartCut and EndCut (Hundegger),
    /// StartPoint, EndPoint, FS, FSO, TS and BS, FrontHe1A and BackHe1B (WUP), and the rest as the
    /// exporters read them.
    /// </summary>
    public enum CutPosition
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
        Front,
        Back,
        B,
        BS,
        BackHe1B,
        Bt,
        CenterFront,
        Default,
        Down,
        End,
        EndCut,
        EndPoint,
        F,
        FS,
        FSO,
        FrontHe1A,
        L,
        Lt,
        OppositeBottom,
        R,
        Start,
        StartCut,
        StartPoint,
        TS,
        TopCut,
        Unknown,
        Up,
        XMaxOrYMin,
        XMinOrYMax
    }
}
