/*
 * Extension methods on TotalFrame that find, by a beam uid string, the vertical frame segment of
 * an opening stud holding that beam: trimmer, king, bottom trimmer or top trimmer. Each search
 * walks frame.FrameOpenings in order, checks an opening's own stud managers and, for joined
 * openings, the managers of its JoinedOpening, and returns the first match. The fuller forms also
 * hand back the opening the match came from and a custom connection taken from the custom stud
 * type, picked by whether the beam is the start beam. Shorter overloads discard the out values
 * they don't need and delegate to the fullest form. Exceptions are caught and dropped, and when
 * nothing matches, the result and every out value are null.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search
{
	public static class SearchInOpeningUtils
	{


       

		/// <summary>
		/// Same search as the overload below, with the matching opening discarded.
		/// </summary>
		public static VerticalFrameSegment SearchTrimmerStuds(this TotalFrame frame, string studUid
            , bool onlyJoinedOpening = false, bool includeJoinedOpeningMostLeftRightTrimmerManagers=true)
        {
            FrameOpening foundOpening;
            return SearchTrimmerStuds(frame, studUid, out foundOpening, onlyJoinedOpening, includeJoinedOpeningMostLeftRightTrimmerManagers);
        }

        /// <summary>
        /// Finds the first trimmer segment, over all openings, whose framing beams manager holds
        /// studUid. Openings are searched in FrameOpenings order, so if two openings hold the same
        /// uid, the earlier one wins.
        /// </summary>
        public static VerticalFrameSegment SearchTrimmerStuds(this TotalFrame frame, string studUid,out FrameOpening foundOpening
            , bool onlyJoinedOpening=false,bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {

            VerticalFrameSegment result = null;
            foundOpening = null;

            try
            {
                // A null frame or a frame without openings skips the search, so the caller gets
                // null and foundOpening stays null.
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (FrameOpening opening in frame.FrameOpenings)
                    {
                        if (opening != null)
                        {
                            // Openings with no trimmers are searched only when they are joined,
                            // since a joined opening can supply trimmer managers of its own.
                            if (opening.HasTrimmers() || opening.IsJoinedOpening())
                            {
                                // For example, with a plain opening A and a joined opening B,
                                // onlyJoinedOpening set to true searches only B, while false
                                // searches both.
                                if (!onlyJoinedOpening ||opening.IsJoinedOpening())
                                {
                                    // Segments with no framing beams are filtered out before the
                                    // uid lookup, so the lambda's ProfileCurve.FramingBeamsMngr
                                    // access only runs on segments that have beams. The flag is
                                    // passed on to decide whether the joined opening's outermost
                                    // left and right trimmer managers are included.
                                    result = opening.GetAllTrimmerStudSegments(includeJoinedOpeningMostLeftRightTrimmerManagers).Where(
                                        VerticalFrameSegment.HasFramingBeams).FirstOrDefault(x =>
                                    {
                                        return x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid);
                                    });

                                    // The first hit ends the whole search at once, so foundOpening
                                    // always matches the returned segment.
                                    if (result != null)
                                    {
                                        foundOpening = opening;
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
		}

        /// <summary>
        /// Unlike SearchTrimmerStuds, this asks each trimmer manager to find the beam itself, which
        /// also reports whether it is the start beam, so the matching custom connection can be
        /// returned.
        /// </summary>
        public static VerticalFrameSegment SearchTrimmerStudsByBeamUid(this TotalFrame frame, string studUid, out FrameOpening foundOpening
            , out CustomConnectionBase customConnection
            , bool onlyJoinedOpening = false, bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {

            customConnection = null;

            VerticalFrameSegment result = null;
            foundOpening = null;

            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (FrameOpening opening in frame.FrameOpenings)
                    {
                        if (opening != null)
                        {
                            if (opening.HasTrimmers() || opening.IsJoinedOpening())
                            {
                                if (!onlyJoinedOpening || opening.IsJoinedOpening())
                                {
                                    // Holds the start/end flag from the last manager search, and
                                    // is overwritten by every SearchStudManagerByBeamUid call.
                                    bool isStartBeam=false;

                                    foreach (SingleTrimmerStudManager studManager in opening.GetAllTrimmerManagers(includeJoinedOpeningMostLeftRightTrimmerManagers))
                                    {
                                        result= studManager.SearchStudManagerByBeamUid(studUid,out isStartBeam);

                                        if (result != null)
                                        {
                                            // The connection comes from the manager's custom
                                            // trimmer type for the start or end beam, and is null
                                            // when the manager has no custom type.
                                            customConnection = studManager?.CustomTrimmerType?.GetCustomConnection(isStartBeam);
                                            foundOpening = opening;
                                            return result;
                                        }
                                    }                                    
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }




        /// <summary>
        /// Searches only joined openings, and only their outermost left and right trimmer managers,
        /// checking left before right.
        /// </summary>
        public static VerticalFrameSegment SearchJoinedOpeningMostLeftRightTrimmerStuds(this TotalFrame frame, string studUid, out FrameOpening foundOpening)
        {

            VerticalFrameSegment result = null;
            foundOpening = null;

            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (FrameOpening opening in frame.FrameOpenings)
                    {
                        if (opening != null)
                        {
                            if (opening.IsJoinedOpening())
                            {
                                // Same filter as in SearchTrimmerStuds: only segments with framing
                                // beams are asked whether they hold the uid.
                                result = opening.JoinedOpening.LeftTrimmerManager.
                                    GetAllSegments().Where(
                                        VerticalFrameSegment.HasFramingBeams).FirstOrDefault(x =>
                                    {
                                        return x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid);
                                    });

                                // The right manager is checked only when the left one had no
                                // match, so a uid present on both sides resolves to the left.
                                if (result==null)
                                {
                                    result = opening.JoinedOpening.RightTrimmerManager.
                                    GetAllSegments().Where(
                                        VerticalFrameSegment.HasFramingBeams).FirstOrDefault(x =>
                                    {
                                        return x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid);
                                    });
                                } 

                                if (result != null)
                                {
                                    // Reports the opening being iterated, not the leftmost or
                                    // rightmost opening of the joined group.
                                    foundOpening = opening;
                                    return result;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
           
        }

        /// <summary>
        /// Overloads from here down discard whichever of the opening and the connection they don't
        /// return, and all call the four-argument form below.
        /// </summary>
        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string studUid,bool onlyJoinedOpening = false)
        {
            FrameOpening foundOpening;
            return SearchKingStudsByBeamUid(frame, studUid, out foundOpening, onlyJoinedOpening);
        }


        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string studUid
            , out CustomConnectionBase customConnection, bool onlyJoinedOpening = false)
        {
            FrameOpening foundOpening;
            return SearchKingStudsByBeamUid(frame, studUid, out foundOpening,out customConnection, onlyJoinedOpening);
        }

        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string studUid, out FrameOpening foundOpening
            , bool onlyJoinedOpening = false)       
        {
            CustomConnectionBase customConnection;
            return SearchKingStudsByBeamUid(frame, studUid,out foundOpening, out customConnection, onlyJoinedOpening);
        }




        /// <summary>
        /// For each opening, the joined group's left king manager is checked first, then its right
        /// king manager, then the opening's own KingStudsManager. The first match ends the search.
        /// </summary>
        public static VerticalFrameSegment SearchKingStudsByBeamUid(this TotalFrame frame, string studUid, out FrameOpening foundOpening
             , out CustomConnectionBase customConnection, bool onlyJoinedOpening = false)
        {

            customConnection = null;

            VerticalFrameSegment result = null;
            foundOpening = null;

            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    // Declared once outside the loop, because each SearchStudManagerByBeamUid call
                    // sets it through its out parameter.
                    bool isStartBeam = false;

                    foreach (FrameOpening opening in frame.FrameOpenings)
                    {

                        // Joined king managers are searched whatever onlyJoinedOpening says,
                        // because they belong only to joined openings.
                        if (opening.IsJoinedOpening())
                        {
                            result = opening.JoinedOpening.LeftKingManager.SearchStudManagerByBeamUid(studUid, out isStartBeam);

                            if (result != null)
                            {
                                // A king found on the joined left side takes its connection from
                                // the left king manager's custom king type, not from the opening
                                // settings.
                                customConnection = opening?.JoinedOpening?.LeftKingManager?.CustomKingType?.GetCustomConnection(isStartBeam);
                                // The reported opening is the leftmost opening of the joined
                                // group, which the stud actually bounds, and may differ from the
                                // opening being iterated.
                                foundOpening = opening.JoinedOpening.GetMostLeftOpening();

                                return result;
                            }

                            result = opening.JoinedOpening.RightKingManager.SearchStudManagerByBeamUid(studUid, out isStartBeam);

                            if (result != null)
                            {
                                customConnection = opening?.JoinedOpening?.RightKingManager?.CustomKingType?.GetCustomConnection(isStartBeam);
                                foundOpening = opening.JoinedOpening.GetMostRightOpening();

                                return result;
                            }
                        }

                        // With onlyJoinedOpening true, a plain opening's own king studs are
                        // skipped, so only the joined managers above are searched for it.
                        if (!onlyJoinedOpening || opening.IsJoinedOpening())
                        {
                            
                            if (opening?.KingStudsManager != null)
                            {
                                result = opening.KingStudsManager.SearchStudManagerByBeamUid(studUid, out isStartBeam);

                                if (result != null)
                                {
                                    // Own king studs take their connection from the opening
                                    // settings' CustomKingType, for the start or end beam.
                                    customConnection = opening?.OpeningSettings?.CustomKingType?.GetCustomConnection(isStartBeam);
                                    foundOpening = opening;
                                    return result;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        


        /// <summary>
        /// Checks each opening's own bottom trimmer manager first, then every bottom trimmer
        /// manager of its joined group. No opening is reported, only the segment and its
        /// connection.
        /// </summary>
        public static VerticalFrameSegment SearchBottomTrimmerStuds(this TotalFrame frame,
            string studUid,out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment result = null;

           
            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (FrameOpening opening in frame.FrameOpenings)
                    {
                        if (opening != null)
                        {
                            bool isStartBeam= false;

                            if (opening.BottomTrimmerStudsManager != null)
                            {
                                // The opening's manager is treated as a
                                // BottomTrimmerStudManagerWithCustomBlock, which provides the uid
                                // search with its start/end flag.
                                result= (opening.BottomTrimmerStudsManager as BottomTrimmerStudManagerWithCustomBlock).SearchStudManagerByBeamUid(studUid,out isStartBeam);
                                
                                if (result != null)
                                {
                                    // Own bottom trimmers take their connection from the opening
                                    // settings' CustomBottomTrimmerType, chosen by isStartBeam.
                                    customConnection = opening?.OpeningSettings?.CustomBottomTrimmerType?.GetCustomConnection(isStartBeam);
                                    return result;
                                }
                            }

                            if (opening.IsJoinedOpening())
                            {
                                foreach (BottomTrimmerStudManagerWithCustomBlock manager in opening.JoinedOpening.BottomTrimmerManagers)
                                {
                                    result = manager.SearchStudManagerByBeamUid(studUid, out isStartBeam);
                                    
                                    if (result != null)
                                    {
                                        // For joined bottom trimmer managers, the manager's
                                        // CustomTrimmerType is itself returned as the connection,
                                        // with no start/end choice.
                                        customConnection = manager?.CustomTrimmerType;
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Mirrors SearchBottomTrimmerStuds for top trimmers, except that an opening's own top
        /// trimmers are searched only when HasValidTopTrimmers is true, not merely when the manager
        /// is non-null.
        /// </summary>
        public static VerticalFrameSegment SearchTopTrimmerStuds(this TotalFrame frame,
           string studUid, out CustomConnectionBase customConnection)
        {

            customConnection = null;
            VerticalFrameSegment result = null;


            try
            {
                if (frame != null && frame.HasFrameOpenings())
                {
                    foreach (FrameOpening opening in frame.FrameOpenings)
                    {
                        if (opening != null)
                        {
                            bool isStartBeam = false;

                            if (opening.HasValidTopTrimmers())
                            {
                                result = (opening.TopTrimmerStudsManager as TopTrimmerStudManagerWithCustomBlock).SearchStudManagerByBeamUid(studUid, out isStartBeam);
                                if (result != null)
                                {
                                    // Own top trimmers take their connection from the opening
                                    // settings' CustomTopTrimmerType, for the start or end beam.
                                    customConnection = opening?.OpeningSettings?.CustomTopTrimmerType?.GetCustomConnection(isStartBeam);
                                    return result;
                                }
                            }

                            // Joined-group top trimmer managers are searched after the opening's
                            // own, in the order the group lists them.
                            if (opening.IsJoinedOpening())
                            {
                                foreach (TopTrimmerStudManagerWithCustomBlock manager in opening.JoinedOpening.TopTrimmerManagers)
                                {
                                    result = manager.SearchStudManagerByBeamUid(studUid, out isStartBeam);

                                    if (result != null)
                                    {
                                        // Here the connection comes from the manager's
                                        // CustomTopTrimmerType, picked by the same start/end flag.
                                        customConnection = manager?.CustomTopTrimmerType.GetCustomConnection(isStartBeam);
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

	}
}
