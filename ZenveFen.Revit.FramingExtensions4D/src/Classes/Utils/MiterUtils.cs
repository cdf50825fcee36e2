/*
 * Sets beam end extensions and join permissions for the plate beams in a frame's four profile
 * segment groups and for its wall-end beams, based on three tool settings. The frame overload runs
 * the segment overload on each group in its own try block, so one failing group does not stop the
 * others. It then sets up the wall-end beams and calls doc.AutoJoinElements so Revit re-joins
 * elements after these changes. All exceptions are swallowed.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class MiterUtils
    {
        /// <summary>
        /// Creates joins between sidestuds and plates. Recalculates beam end positions for mitter and then chnages beam end extensions.
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="doc"></param>
        public static void MiterTopBottomBeams(TotalFrame frame, Document doc)
        {
            try
            {
                bool mitter = frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value;
                bool miterSideStudsWithPlates = frame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value;
                bool disAllowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

                try { MiterTopBottomBeams(frame.TopLeftProfileSegmentGroup.Segments, doc, mitter, miterSideStudsWithPlates, disAllowJoins); } catch { }
                try { MiterTopBottomBeams(frame.TopRightProfileSegmentGroup.Segments, doc, mitter, miterSideStudsWithPlates, disAllowJoins); } catch { }

                try { MiterTopBottomBeams(frame.BottomLeftProfileSegmentGroup.Segments, doc, mitter, miterSideStudsWithPlates, disAllowJoins); } catch { }
                try { MiterTopBottomBeams(frame.BottomRightProfileSegmentGroup.Segments, doc, mitter, miterSideStudsWithPlates, disAllowJoins); } catch { }

                // Wall-end beams get joins allowed when side studs are mitered. Otherwise joins
                // are disallowed only if DissallowJoins is set, and with neither setting they are
                // left as they are.
                if (miterSideStudsWithPlates)
                {
                    frame.GetWallEndBeams(doc).ForEach(x => BeamCreator.AllowJoins(x));
                }
                else if (disAllowJoins)
                {
                    frame.GetWallEndBeams(doc).ForEach(x => BeamCreator.DisallowJoins(x));
                }

                // Extension of wall-end beams follows miterSideStudsWithPlates whichever branch
                // ran above.
                frame.GetWallEndBeams(doc).ForEach(x => BeamCreator.SetExtended(x, miterSideStudsWithPlates));

                doc.AutoJoinElements();
            }
            catch { }
        }

        /// <summary>
        /// End index 0 is treated as the left end and 1 as the right end, matching IsEndLeft and
        /// IsEndRight of the segment.
        /// </summary>
        public static void MiterTopBottomBeams<T>(List<T> segments, Document doc, bool mitter, bool miterSideStudWithPlate, bool disAllowJoins) where T: ProfileSegment
        {
            try
            {
                foreach (var seg in segments)
                {
                    var beams = seg.GetAllBeams(doc);

                    foreach (var beam in beams)
                    {
                        // Null beams and beams without an ExtensionUtility are skipped entirely.
                        if (beam?.ExtensionUtility != null)
                        {
                            if (mitter)
                                BeamCreator.AllowJoins(beam);

                            // Example: with mitter true, miterSideStudWithPlate false and
                            // IsEndLeft true, the left end gives false and an interior right end
                            // gives true. With mitter false, both ends give false.
                            bool segExtLeft = mitter && (seg.IsEndLeft ? miterSideStudWithPlate : true);
                            bool segExtRight = mitter && (seg.IsEndRight ? miterSideStudWithPlate : true);

                            BeamCreator.SetExtended(beam, 0, segExtLeft);
                            BeamCreator.SetExtended(beam, 1, segExtRight);

                            // At a wall end with unmitered side studs, the end is kept unextended,
                            // and its join is disallowed if disAllowJoins is set. This holds
                            // whether mitter is on or off.
                            if (seg.IsEndLeft && !miterSideStudWithPlate)
                            {
                                BeamCreator.SetExtended(beam, 0, false);

                                if (disAllowJoins)
                                    BeamCreator.DisallowJoin(beam, 0);
                            }

                            if (seg.IsEndRight && !miterSideStudWithPlate)
                            {
                                BeamCreator.SetExtended(beam, 1, false);

                                if (disAllowJoins)
                                    BeamCreator.DisallowJoin(beam, 1);
                            }
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Creates joins between sidestuds and plates (excluding edges). Recalculates beam end positions and then chnages beam end extensions.
        /// </summary>
        /// <param name="beams"></param>
        /// <param name="mitter"></param>
        public static void MiterTopBottomBeams(List<FamilyInstance> beams, bool mitter)
        {
            try
            {
                #region Change top and bottom segments to miter
                // Unlike the segment overload, this makes no wall-end distinction and never
                // disallows joins. Both ends of every beam follow mitter.
                foreach (var beam in beams)
                {
                    if (mitter)
                        BeamCreator.AllowJoins(beam);

                    BeamCreator.SetExtended(beam, mitter);
                }
                #endregion
            }
            catch { }
        }
    }
}
