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
        L,
        T,
        No,
        Angle
    }
}
