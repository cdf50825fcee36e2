namespace ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How a wall's frame meets the wall that joins it in a T. Each name spells the studs it
    /// places (see TJoinTypeUtilities): after "T", the count along the joining wall ("Y"), then
    /// the studs across ("X"), sides and blocking; the Metal ones are for steel framing.
    /// _CustomJoin takes the studs from a custom joint.
    /// </summary>
    public enum TJoinType
    {
        _CustomJoin,
        T0Y0X0Z,
        T0Y1XSA,
        T1YC0X0Z,
        T1YEL1XSA,
        T1YER1XSA,
        T2YE0X0Y0Z,
        T2YE1XSA,
        T2YE2XSA,
        T2YELR1XSA,
        T2YAT1XSA,
        T2YSD1XSA,
        T2YSD1XSAB,
        T2YP0X1ZB,
        T0Y0X0ZMetal,
        T2YE0X0Y0ZMetal,
        T2YE1XSAMetal,
        T2YS0X0Z0Metal,
        T2YEC0X0Y0ZMetal,
        T2YSDB1XSAMetal,
        T2YSDB0XSAMetal,
        T1YELC1XSA0ZMetal,
        T1YERC1XSA0ZMetal,
    }
}
