/*
 * Seven roof beam kinds as plain enum values, numbered in order from zero with Girder first.
 */
namespace ZenveFen.ElementUtils
{
    public enum RoofBeamType
    {
        Girder,
        Sleeper,
        HipRafter,
        ValleyRafter,
        RidgeBeam,
        GirderTruss,
        SleeperJoist
    }
}
