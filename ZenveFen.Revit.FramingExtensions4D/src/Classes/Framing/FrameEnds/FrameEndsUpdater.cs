/*
 * Creates, moves or removes the beams at a frame end and sets per-beam build flags.
 * CreateBeamOrSetCommonParameters tests the beam's insert line against protection zones around
 * openings. When the line crosses one, an unlocked existing beam is deleted, and
 * OnFrameEndCrossedOpening records on the segment the UID of the outermost trimmer/king beam of
 * that opening. Otherwise the existing beam is moved onto the line, or a new beam is created and
 * stored in the segment's beam manager. Separate opening elements crossed by the line are deleted
 * whether or not the beam is locked. SetBuildInPlaceAnLinkToWallParameters sets build-in-place and
 * link-to-wall flags, taken either from custom join items or from the segment's connection config.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
	public class FrameEndsUpdater
	{
		/// <summary>
		/// beam is passed by ref, so the caller sees null after a deletion or the new instance
		/// after a creation. totalCounter is both the slot in the segment's FramingBeams and the
		/// beam's position within the frame end.
		/// </summary>
		static void CreateBeamOrSetCommonParameters(FramingHost frameHost, Document doc, EndFrameSegment segment,
			FamilySymbol fs,
			Level l, TotalFrame frame, Line insertLine, ref Element beam, int totalCounter, ProtectionZones protectionBounds,
			bool isYRotated, bool disallowJoins)
		{
			var segmentStudUid = "";
			// The bool result tells whether the insert line crosses an opening's protection zone;
			// the out value is the UID of the opening element it crosses.
			var calcStudUid = protectionBounds
							   .IntersectsOpeningElements(insertLine, fs, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
								   out segmentStudUid, isYRotated);

			// A locked beam is not created, moved or deleted, and the recorded UID on the segment
			// is left as it was.
			if (!BeamCreator.IsBeamLocked(beam))
			{
				if (beam != null)
				{
					if (calcStudUid)
					{ // Избегаем пересечения с профилями
						DocumentUtils.DeleteElement(beam);
						beam = null;
					}
					else
					{
						UtilsWallPlus.AssignLocationCurve(beam, insertLine, fs, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
					}
				}
				else if (!calcStudUid)
				{
					beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameHost.UniqueId, doc, fs, l, insertLine,
						disallowJoins, isProfileBeam: false);
					// The new beam is stored at the same index, so a later pass finds it and moves
					// it instead of creating a duplicate.
					segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] =
						new FramingBeam(beam);
				}

				if (calcStudUid)
				{
					OnFrameEndCrossedOpening(frame, frameHost, segment, segmentStudUid, totalCounter);
				}
				else
				{
					// Clears the UID left by an earlier pass once this beam no longer crosses an
					// opening.
					segment.ThisElementUidDeletedThisFrameEndBeams = "";
				}
			}

			// This runs outside the lock check, so crossed opening elements are removed even when
			// the end beam itself is locked.
			DeleteOpeningElementsIfNeeded(protectionBounds, insertLine, fs, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
				isYRotated, doc);
		}

		/// <summary>
		/// Deletes every member element of each separate opening group the insert line crosses. If
		/// an exception is thrown, the catch stops any remaining deletions without reporting
		/// anything.
		/// </summary>
		static void DeleteOpeningElementsIfNeeded(ProtectionZones protectionBounds, Line insertLine, FamilySymbol fs,
			     XYZ leftToRight, bool isYRotated, Document doc)
		{
            try
            {
                List<OrientedBoundingBoxFromElements> oXYZBox = protectionBounds.GetIntersectedSeparateOpeningElements(insertLine,
                    fs, leftToRight, isYRotated);
                foreach (OrientedBoundingBoxFromElements from in oXYZBox)
                {
                    from.members.ForEach(delegate (Extentions.Calculate.Intersections.OrientedXYZBox m)
                    {
                        DocumentUtils.DeleteElement(doc, m.ElemenUid);
                    });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only clears the beam's insert left/right parameters through BeamCreator.
        /// </summary>
        public static void SetInsertLeftRight(Element beam,
			     CustomJoinItemWithType customJoinItem)
		{
			BeamCreator.NullifyInsertLeftRightParameters(beam);
		}

		public static void SetBuildInPlaceAnLinkToWallParameters(EndFrameSegment segment,
												 Document doc)
		{
            try
            {
                List<FamilyInstance> elements;
                if (segment.EndType.IsCustomJoin())
                {
                    elements = segment.GetAllBeams(doc);
                    // The binder maps indexes in elements to join items, so each key indexes
                    // directly into the beam list fetched just above.
                    Dictionary<int, ItemInJoinVm> elementCustomJoins = CustomJoinToBeamsBinder
                                      .BindBeamsToCustomJoinItems(elements, segment.ConnectionConfig.CustomConnection);

                    foreach (KeyValuePair<int, ItemInJoinVm> keyValPair in elementCustomJoins)
                    {
                        BeamCreator.SetBuildInPlace(elements[keyValPair.Key], keyValPair.Value.BuildInPlaceSettings.BuildInPlace);
                        BeamCreator.SetLinkToConnectedWall(elements[keyValPair.Key],
                            keyValPair.Value.BuildInPlaceSettings.LinkToConnectedWall);
                    }
                }
                else
                {
                    elements = segment.GetAllBeams(doc);

                    // Only the first NumberOfElementsInLinkOrBuild beams get the configured flags;
                    // the rest are set to false. For example, with a count of 2, BuildInPlace true
                    // and 4 beams, beams 0 and 1 get true and beams 2 and 3 get false.
                    for (int i = 0; i < elements.Count; i++)
                    {
                        bool buildInPlace = segment.ConnectionConfig.BuildInPlace &&
                            i < segment.ConnectionConfig.NumberOfElementsInLinkOrBuild;
                        bool linkToWall = segment.ConnectionConfig.LinkToWall &&
                            i < segment.ConnectionConfig.NumberOfElementsInLinkOrBuild;

                        BeamCreator.SetBuildInPlace(elements[i], buildInPlace);
                        BeamCreator.SetLinkToConnectedWall(elements[i], linkToWall);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Records which opening stud took the place of the frame end. Only the first end beam
        /// (index 0) with a non-blank opening UID triggers the lookup, so later beams of the same
        /// end do not overwrite it.
        /// </summary>
        static void OnFrameEndCrossedOpening(TotalFrame totalWallFrame, FramingHost frameHost,
			     EndFrameSegment segment, string intersectingOpeningUid, int frameEndBeamIndex)
		{
            try
            {
                if (frameEndBeamIndex == 0 && segment != null && !string.IsNullOrWhiteSpace(intersectingOpeningUid))
                {
                    FrameOpening opening = totalWallFrame.SearchOpening(intersectingOpeningUid, frameHost);
                    List<FamilyInstance> studsSettings = new List<FamilyInstance>();

                    // Joined openings take their beams from the joined opening, passing false as
                    // an extra argument; plain openings use their own beams.
                    if (opening.IsJoinedOpening())
                    {
                        studsSettings =
                            opening.JoinedOpening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(frameHost.Document, segment.Side,
                                false);
                    }
                    else
                    {
                        studsSettings =
                            opening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(frameHost.Document, segment.Side);
                    }

                    // The list runs from the inside of the opening outward, so its last item is
                    // the outermost beam. An empty list leaves the recorded UID unchanged.
                    FamilyInstance lastBeamOrDefault =
                        studsSettings.LastOrDefault();
                    if (lastBeamOrDefault != null)
                        segment.ThisElementUidDeletedThisFrameEndBeams = lastBeamOrDefault.UniqueId;
                }
            }
            catch
            {

            }
        }
	}
}
