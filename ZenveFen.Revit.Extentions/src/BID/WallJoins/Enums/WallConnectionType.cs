namespace ZenveFen.Revit.Extentions.BID.WallJoins.Enums
{
    public enum WallConnectionType
    {
        Butted,
        Join,
        CenterLineOverlapBothStudsConnected,
        Adjunction,
        Corner,
        NoConnection,
        WallCenterLineExactly,
        WallCenterLine,
        NotConnected,
        NotConnectedT,
        Angle,
        // The joins found by the walls' ends (L, T, none) are read as Corner, WallCenterLine, NoConnection.
        L = Corner,
        T = WallCenterLine,
        No = NoConnection,
    }
}
