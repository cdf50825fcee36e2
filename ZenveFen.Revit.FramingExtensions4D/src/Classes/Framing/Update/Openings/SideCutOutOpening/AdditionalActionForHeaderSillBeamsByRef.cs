/*
 * Delegate type for an extra step on an opening's header or sill beams, given a stud type and
 * flags for start and end data.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    using System.Collections.Generic;

    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

    using Autodesk.Revit.DB;

    /// <summary>
    /// The two join targets are ref, so a handler can replace the instances the caller holds.
    /// </summary>
    public delegate void AdditionalActionForHeaderSillBeamsByRef(FrameOpening fOpening, List<FamilyInstance> headerSillBeams, StudType studType, bool setStartData, bool setEndDat, ref FamilyInstance joinsToOnStart, ref FamilyInstance joinsToOnEnd);
}
