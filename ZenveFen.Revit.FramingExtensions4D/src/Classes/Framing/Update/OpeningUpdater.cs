using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame.CrippleRidge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Number;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
	public static class OpeningUpdater
	{
		#region Public Methods

		/// <summary>
		/// Overlay and intersection tracker for the current update. It is replaced by each
		/// list-based UpdateOpenings call that receives a non-empty list, and is then used by the
		/// vertical pass, by PostOpeningsUpdate, by the cripple-ridge updaters and by
		/// GetEndIntersectionWithSillFrameIfNeeded. Those must run after it has been set.
		/// </summary>
		public static OpeningOverlayManager OverlayManagerSingelton;

		/// <summary>
		/// Stud segments sorted from start to end, which the cripple updater factories use to align
		/// cripples with studs. It is null when the AutoAllignCripplesWithStuds setting is off. It
		/// is only recomputed when at least one opening is not joined, so otherwise it keeps the
		/// value from an earlier call.
		/// </summary>
		public static List<VerticalFrameSegment> _verticalSegmenstForCripples;

		/// <summary>
		/// Entry point for a frame update. Any exception anywhere in the body is swallowed, so a
		/// failure leaves the frame's openings in whatever state they had reached by then.
		/// </summary>
		public static void UpdateOpenings( FramingUpdater updater )
		{
			try
			{
				var frame = updater._frame;
				var frameManager = updater._frameManager;

				// A frame with a null opening list is left untouched. An empty list still runs the
				// comparison, which can then delete openings.
				if( frame.FrameOpenings != null )
				{
					var doc = frameManager.FrameHost.Document;
					// A copied snapshot of the host openings, which GetOpeningChanges uses and
					// recalculates for joined openings.
					var previousHostOpenings = frameManager.FrameHostOpenings.ToList();
					// Splits the openings into three lists. delOpenings holds frame openings with
					// no host match, newOpenings holds host openings with no frame match, and
					// currentOpenings holds matched frame openings refreshed from the host.
					GetOpeningChanges( previousHostOpenings, frame.FrameOpenings, out var delOpenings, out var newOpenings, out var currentOpenings, doc, frameManager.FrameHost, frame, frameManager.FrameHostProfile.ProfilePlane );
					FrameDeleter.Delete( delOpenings, updater.Doc );
					// First pass, over the new openings only. It returns true when the user
					// cancels, and then frame.FrameOpenings is never reassigned.
					var refresh = UpdateOpenings( frameManager.FrameHost, doc, newOpenings, frameManager.FramingSymbols.VerticalStudSymbol.Symbol, frameManager.FrameHostLevel, frame, updater, frameManager.FrameHostProfile, updater._frameManager );
					if( refresh )
						return;
					// The merged list holds the existing opening objects followed by the new host
					// ones. It becomes the frame's opening list.
					currentOpenings.AddRange( newOpenings );
					frame.FrameOpenings = currentOpenings;
					foreach( var frameOpening in frame.FrameOpenings )
					{
						// Every opening, including those just framed, recomputes its info against
						// the host profile before sorting and the second pass.
						RefreshOpeningInfo( frameOpening, doc, frame, frameManager );
					}
					// Orders the openings along the datum plane's bottom-to-top direction, and the
					// second pass processes them in that order.
					frame.FrameOpenings = FrameOpeningUtils.SortFrameOpenings( frame.FrameOpenings, frameManager.DatumPlane.BottomToTop );
					// Second pass over all openings, so new openings are framed twice. The cancel
					// result is not checked here.
					UpdateOpenings( frameManager.FrameHost, doc, frame.FrameOpenings, frameManager.FramingSymbols.VerticalStudSymbol.Symbol, frameManager.FrameHostLevel, frame, updater, frameManager.FrameHostProfile, updater._frameManager );
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Recomputes an opening's info from its own profile. For a joined opening flagged to
		/// follow the wall link, it also reapplies the default framing configuration of the host
		/// type to each single opening in the join. Any failure in that lookup is swallowed, and
		/// the openings keep their current settings.
		/// </summary>
		public static void RefreshOpeningInfo( FrameOpening fOpening, Document doc, TotalFrame totalWallFrame, WallFramingManager wallFramingMngr )
		{
			fOpening.UpdateInfo( doc, totalWallFrame, wallFramingMngr.FrameHostProfile, fOpening.OpeningInfo.ProfileOfOpening );

			if( fOpening.IsJoinedOpening() && fOpening.JoinedOpening.UpdateOpeningByWallLink )
			{
				try
				{
					var wallResult = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion( wallFramingMngr.FrameHost.ParentHost.GetHostObjectType() );
					// Finds the configuration entry that matches the frame's main layer. When none
					// matches, settings are left unchanged.
					var item=wallResult.FindInConfig( doc, totalWallFrame.LayerInfo.MainLayer );
					if( item != null )
					{
						var config = WallPlusConfigRepository.GetConfigurationsRepository();
						var frameInfo = config.GetConfiguration( item );
						if( frameInfo != null )
						{ 
							frameInfo.IsAllTypesValid(doc, GLOBAL_SETTINGS.GlobalBeamsCache,GLOBAL_SETTINGS.GlobalDetailsStatic);
							// Settings go to every single opening in the join, not to the joined
							// wrapper itself.
							foreach( FrameOpening openingData in fOpening.GetSingleFrameOpenings() )
							{
								FrameDefaultUtilities.ApplySettingsToOpening( openingData, wallFramingMngr.FrameHost, totalWallFrame, frameInfo );
							}
						}
					}
				}
				catch
				{
					//do nothing
				}
			}
		}

		/// <summary>
		/// Top trimmers and cripples are allowed when the opening's top is valid or a header frame
		/// exists. For example, an opening with IsTopValid false but a sloped header frame still
		/// returns true.
		/// </summary>
		public static bool IsTopCripplesAllowed( FrameOpening fOpening, bool headerFrameExists )
		{
			return fOpening.OpeningInfo.IsTopValid || headerFrameExists;
		}

		/// <summary>
		/// Mirror of IsTopCripplesAllowed for the bottom: true when IsBottomValid holds or a sill
		/// frame exists.
		/// </summary>
		public static bool IsBottomCripplesAllowed( FrameOpening fOpening, bool sillFrameExists )
		{
			return fOpening.OpeningInfo.IsBottomValid || sillFrameExists;
		}

		/// <summary>
		/// Top cripples are always handed to their updater, which receives whether a header frame
		/// exists. Bottom cripples are built only when IsBottomCripplesAllowed holds, and otherwise
		/// their studs are deleted. Afterwards, for each cripple-ridge beam of the header frame and
		/// of the sill frame, every protection box that intersects the beam loses all its other
		/// member elements, while the ridge beam itself is kept.
		/// </summary>
		private static void CreateUpdateCripples( WallFramingManager frameManager,
		                                          FramingHost frameHost,
		                                          Document doc,
		                                          FrameOpening fOpening,
		                                          TotalFrame frame,
		                                          IProfileIntersectionProvider intersectManager,
		                                          bool headerFrameExists,
		                                          bool sillFrameExists,
		                                          FamilySymbol topCripleSymbol )
		{
			// The factory reads _verticalSegmenstForCripples, so UpdateOpenings or
			// PostOpeningsUpdate must have set it when auto-alignment is on.
			var updater = TopCrippleUpdaterFactory.Create( frameManager,
			                                               fOpening,
			                                               intersectManager,
			                                               topCripleSymbol,
			                                               new SharedSegmentAndHeader( fOpening, doc, frame ),
			                                               fOpening.TopCrippleStudsManager,
			                                               fOpening.OpeningInfo.OpeningUID,
			                                               fOpening.GetTopOffset( true ),
			                                               frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value,
			                                               _verticalSegmenstForCripples );
			updater.CreateUpdateTopCripples( headerFrameExists );
			// A cancel after the top cripples skips the bottom cripples and the protection-box
			// cleanup.
			if( Progress.IsShown && Progress.WasTerminatedByUser )
				return;
			if( IsBottomCripplesAllowed( fOpening, sillFrameExists ) )
			{
				var updaterBottom = BottomCrippleUpdaterFactory.Create( frameManager,
				                                                        fOpening,
				                                                        intersectManager,
				                                                        new SharedSegmentAndSill( fOpening, doc, frame.CommonWallFrameInfo.FrameV, frame.GetCurrentLayerWidth() ),
				                                                        fOpening?.BottomCrippleStudsManager,
				                                                        fOpening.OpeningInfo.OpeningUID,
				                                                        fOpening.GetBottomOffset( true ),
				                                                        frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value,
				                                                        _verticalSegmenstForCripples, fOpening.OpeningSettings.BottomCrippleBlock.CustomConnection );
				updaterBottom.CreateUpdateBottomCrippleStuds( headerFrameExists );
			}
			else
			{
				FrameDeleter.Delete( fOpening.BottomCrippleStudsManager, doc );
			}

			try
			{
				// Boxes in which cripples may not be placed. Failures in this cleanup block are
				// swallowed.
				var protectionBoxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantAddCripples( frame, frameHost, null );
				if( fOpening.HeaderFrame != null )
				foreach( FamilyInstance beam in fOpening.HeaderFrame.GetTopCrippleRidgeBeams( doc ) )
				{
					var intersections = protectionBoxes.FindAll( protectionBox => protectionBox.IsIntersecting( beam ) );
					if( intersections.Any() )
					{
						foreach( var parentBox in intersections )
						{
							foreach( var box in parentBox.members )
							{
								// Example: a box with members {ridge R, cripple C} that intersects
								// R has C deleted and R kept.
								if( box.ElemenUid != beam.UniqueId )
								{
									DocumentUtils.DeleteElement( frameHost.Document, box.ElemenUid );
								}
							}
						}
					}
				}

				// Sill-frame ridge beams get the same protection-box cleanup as the header-frame
				// ones above.
				foreach( FamilyInstance beam in fOpening.SillFrame.GetTopCrippleRidgeBeams( doc ) )
				{
					var intersections = protectionBoxes.FindAll( protectionBox => protectionBox.IsIntersecting( beam ) );
					if( intersections.Any() )
					{
						foreach( var parentBox in intersections )
						{
							foreach( var box in parentBox.members )
							{
								if( box.ElemenUid != beam.UniqueId )
								{
									DocumentUtils.DeleteElement( frameHost.Document, box.ElemenUid );
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the first symbol of the opening's top cripple custom connection for the given
		/// layer width. When any link in that chain is null, or no symbol is found, the fallback fs
		/// is returned.
		/// </summary>
		public static FamilySymbol GetTopCrippleSymbol( FrameOpening fOpening, FamilySymbol fs, Document doc, double currentLayerWidth, bool tryToPrioritizeTrimmerFamily = false )
		{
			FamilySymbol fsToUse = fs;
			CustomConnectionBaseBase setting = fOpening?.OpeningSettings?.TopCrippleBlock?.CustomConnection?.Definition;
			FamilySymbol setSymbol = setting?.GetFirstSymbol( doc, currentLayerWidth );
			if( setSymbol != null )
				fsToUse = setSymbol;
			return fsToUse;
		}

		/// <summary>
		/// Same lookup for the bottom cripple custom connection, with fs as the fallback.
		/// </summary>
		public static FamilySymbol GetBottomCrippleSymbol( FrameOpening fOpening, FamilySymbol fs, Document doc, double currentLayerWidth )
		{
			FamilySymbol fsToUse = fs;
			CustomConnectionBaseBase setting = fOpening?.OpeningSettings?.BottomCrippleBlock?.CustomConnection?.Definition;
			FamilySymbol setSymbol = setting?.GetFirstSymbol( doc, currentLayerWidth );
			if( setSymbol != null )
				fsToUse = setSymbol;
			return fsToUse;
		}

		public static List<VerticalFrameSegment> GetVerticalSegments( Document doc, TotalFrame totalWallFrame, WallFramingManager frameManager )
		{
			totalWallFrame.RecalculateDGR1( doc, totalWallFrame.SideSegments, frameManager.FrameHostProfile, totalWallFrame ); //calculations for left and right stud groups is based on this flag/value
			// Splits the studs into left and right groups, whose segments are merged below.
			StudsCalculatorFactory.Create( frameManager ).GetLeftRightStudGroups( out var leftGroup, out var rightGroup );
			//get segments and sort by direction based on start end group direction
			var verticalFrameSegments = new List<VerticalFrameSegment>();
			verticalFrameSegments.AddRange( leftGroup.Segments );
			verticalFrameSegments.AddRange( rightGroup.Segments );
			// Orders the merged segments along the frame's start-to-end direction, so the left and
			// right group segments end up interleaved by position rather than by group.
			var compareObj = new VerticalFrameSegmentByDirectionComparer( totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), doc );
			verticalFrameSegments.Sort( compareObj );
			return verticalFrameSegments;
		}

		/// <summary>
		/// Frames a list of openings and returns true only when the user cancels. An empty list
		/// does nothing and returns false. Horizontal elements are built first for all openings,
		/// then vertical elements, then the post-processing, because the vertical elements are
		/// placed against the headers and sills already in the document.
		/// </summary>
		public static bool UpdateOpenings( FramingHost frameHost, Document doc,
		                                   List<FrameOpening> frameOpenings, FamilySymbol fs,
		                                   Level l, TotalFrame frame, FramingUpdater updater,
											HostObjectProfileInLayer wallsProfile,
		                                   WallFramingManager frameManager, bool isCreateFramePhase = false)
		{
			if( frameOpenings.Any() )
			{
				// A fresh overlay manager per call. Intersection checks stay off while horizontal
				// elements are built and are turned on by the vertical pass.
				OverlayManagerSingelton = new OpeningOverlayManager( frame, doc );
				OverlayManagerSingelton.Intersector.CheckIntersections = false;
				OverlayManagerSingelton.FrameProfileWithOffsetsPolygon = FramePolygon.GetFramePolygon( updater );

				//For autocripples get vertical segments
				if( frameOpenings.Any( x => !x.IsJoinedOpening() ) )
				{
					// Only computed when some opening is not joined. If the computation throws,
					// the field keeps its previous value.
					try
					{
						_verticalSegmenstForCripples = frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value
							? GetVerticalSegments( doc, frame, frameManager )
							: null;
					}
					catch
					{
						//do nothing
					}
				}


				if( !isCreateFramePhase ) //Extend openings if needed
				{
					// When not in the create-frame phase, headers and sills are extended where
					// needed before any opening is framed.
					var extendResult = new ExtendOpeningUtils( frameManager.Frame,frameManager.FrameHostProfile.ProfilePlane, frameOpenings, frameManager.FrameHost, updater ).ExtendHeaderSillIfNeeded( false );
				}
				// One profile intersection provider is shared by every opening in both passes.
				var intersectManager = new ProfileIntersectionProvider( frameManager.FrameHostProfile.Profile, frameManager.DatumPlane );
				// Collects every opening as it is processed. Its own PostOpeningsUpdate runs once
				// at the end, inside this file's PostOpeningsUpdate.
				var allOpeningsSideCutOutManager = new FramesCutOutOpeningManager( frame, frameManager.FrameHost, doc, intersectManager, fs );
				// Keeps the JoinedOpeningUpdater made in the horizontal pass so the vertical pass
				// reuses the same instance. Add throws if two openings share a joined uid.
				var joinedOpeningUidToJoinedOpeningUpdaterMap = new Dictionary<string, JoinedOpeningUpdater>();
				// Widest openings are framed first. For example, widths 1200, 900 and 600 are
				// processed in that order, regardless of the list order.
				foreach( var fOpening in frameOpenings.OrderByDescending( x => x.OpeningInfo.Width ) )
				{
					allOpeningsSideCutOutManager.Add( fOpening );
					// Each opening starts with an empty list.
					_topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();
					if( fOpening.IsJoinedOpening() )
					{
						JoinedOpeningUpdater jOpeningUpdater = new JoinedOpeningUpdater(
							frameHost,
							l,
							frame,
							wallsProfile.GetCurrentLayerWidth(),
							intersectManager,
							frameHost.Fv,
							fs,
							frameManager );
						joinedOpeningUidToJoinedOpeningUpdaterMap.Add( fOpening.JoinedOpening.OpeningUid, jOpeningUpdater );
						// Joined openings build only their horizontal elements here. Their
						// vertical elements come from the same updater in
						// CreateUpdateVerticalOpeningElements.
						jOpeningUpdater.CreateUpdate( fOpening.JoinedOpening, OpeningUpdateMode.OnlyHorizontalElements );
					}
					else
					{
						// Side cut-out openings with a profile are stretched to the frame end
						// before they are framed.
						if( fOpening.OpeningInfo.HasProfileAndIsSideCutOutOpening( SideCutOutOpeningManager.IncludeTopBottomSideCutOpenings ) )
						{
							new ExtendSideCutOutOpeningToFrameEndService( frameManager ).ExtendIfNeeded( fOpening );
						}

						// Long, thin openings in wood configurations keep only their cripples. For
						// example, with a ratio of 3, a 2000 by 500 opening qualifies because 2000
						// > 1500. Zero width or height and standard Revit openings are excluded.
						if( fOpening.OpeningInfo.Width > fOpening.OpeningInfo.Height * GLOBAL_SETTINGS.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio
						    && !DoubleUtilities.IsDoublesEqual( fOpening.OpeningInfo.Width, 0 )
						    && !DoubleUtilities.IsDoublesEqual( fOpening.OpeningInfo.Height, 0 )
						    && !fOpening.IsStandartRevitOpening( doc )
						    && frame.GetConfigurationType() == DataClasses.DefaultConfig.Config.ConfigurationType.Wood )
						{
							FrameOpeningSettingsApplier.ClearOpeningElementsExceptCripples( fOpening, doc, frame );
						}

						// createKings false limits this call to headers, sills and their frames.
						CreateUpdateOpening( frameHost, doc, fOpening, fs, l, frame, wallsProfile, frameManager, intersectManager, createKings: false );
					}

					if( Progress.IsShown && Progress.WasTerminatedByUser )
						return true;
				}

				// Regenerates so the horizontal elements just created have current geometry when
				// the vertical elements are placed against them.
				DocumentRefreshUtils.RegenerateDocument( doc );

				// The vertical pass runs in list order, which is sorted by the caller, not in the
				// width order used above.
				if( CreateUpdateVerticalOpeningElements( frameHost, doc, frameOpenings, fs, l, frame, wallsProfile, frameManager, intersectManager, joinedOpeningUidToJoinedOpeningUpdaterMap ) )
					return true;

				// The lambda lets PostOpeningsUpdate repeat the whole vertical pass after it
				// recomputes the stud segments.
				if( PostOpeningsUpdate( doc, frameOpenings, allOpeningsSideCutOutManager, frame, frameManager, isCreateFramePhase, () =>
				    {
					    CreateUpdateVerticalOpeningElements( frameHost, doc, frameOpenings, fs, l, frame, wallsProfile, frameManager, intersectManager, joinedOpeningUidToJoinedOpeningUpdaterMap );
				    } ) )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Turns on intersection checks and reinitialises the intersector, then builds trimmers,
		/// kings and cripples for each opening. Joined openings look up their updater from the
		/// horizontal pass, so a uid missing from the map throws KeyNotFoundException. Returns true
		/// on cancel.
		/// </summary>
		private static bool CreateUpdateVerticalOpeningElements( FramingHost frameHost,
		                                                        Document doc,
		                                                        List<FrameOpening> frameOpenings,
		                                                        FamilySymbol fs,
		                                                        Level l,
		                                                        TotalFrame frame,
		                                                        HostObjectProfileInLayer wallsProfile,
		                                                        WallFramingManager frameManager,
		                                                        ProfileIntersectionProvider intersectManager,
		                                                        Dictionary<string, JoinedOpeningUpdater> joinedOpeningUidToJoinedOpeningUpdaterMap )
		{
			// Re-entering for the cripple re-update also resets the intersector state.
			OverlayManagerSingelton.Intersector.CheckIntersections = true;
			OverlayManagerSingelton.Intersector.Init();
			foreach( var fOpening in frameOpenings )
			{
				_topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();
				if( !fOpening.IsJoinedOpening() )
				{
					CreateUpdateOpening( frameHost, doc, fOpening, fs, l, frame, wallsProfile, frameManager, intersectManager, createHeaders: false );
				}

				if( fOpening.IsJoinedOpening() )
				{
					var jOpeningUpdater = joinedOpeningUidToJoinedOpeningUpdaterMap[fOpening.JoinedOpening.OpeningUid];
					jOpeningUpdater.CreateUpdate( fOpening.JoinedOpening, OpeningUpdateMode.OnlyVerticalElements );
				}

				if( Progress.IsShown && Progress.WasTerminatedByUser )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Finishes the update after the vertical pass. It returns true only when the user cancels
		/// while kings are being registered, and false otherwise.
		/// </summary>
		private static bool PostOpeningsUpdate( Document doc,
		                                        List<FrameOpening> frameOpenings,
		                                        FramesCutOutOpeningManager allOpeningsSideCutOutManager,
		                                        TotalFrame frame,
		                                        WallFramingManager frameManager,
		                                        bool isCreateFramePhase,
		                                        Action reupdateCripples )
		{
			// In the create-frame phase, the kings are only now in place, so king-dependent
			// auto-alignment needs fresh segments and a second vertical pass.
			if( isCreateFramePhase )
			{
				if( frameOpenings.Any( x => !x.IsJoinedOpening() ) )
				{
					//when autocripples we need updated _verticalSegmenstForCripples. those segments are used when autoalignment is dependant from KING(is used when header is created with wall and when opening is created)
					if( frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value
					    && frame.CommonWallFrameInfo.ToolsSettings.StudsBetweenOpeningOptions.AlignmentType.IsKingsDependant() )
					{
						_verticalSegmenstForCripples = GetVerticalSegments( doc, frame, frameManager );
						reupdateCripples?.Invoke();
					}
				}
			}

			// Regenerates so the king and trimmer beams read below reflect the latest changes.
			DocumentRefreshUtils.RegenerateDocument( doc );
			foreach( var fOpening in frameOpenings )
			{
				// Members of a joined opening are registered under the joined uid, so they are
				// treated as one opening by the overlay manager.
				var openingUid = fOpening.OpeningInfo.OpeningUID;
				if( fOpening.IsJoinedOpening() )
				{
					openingUid = fOpening.JoinedOpening.OpeningUid;
				}

				if( fOpening.KingStudsManager != null )
				{
					foreach( var king in fOpening.GetKingBeams( doc ) )
					{
						OverlayManagerSingelton.AddKing( king, StudType.KingStud, openingUid );
					}
				}

				if( fOpening.TrimmerStudsManager != null )
				{
					foreach( var trimmer in fOpening.GetTrimerBeams( doc ) )
					{
						OverlayManagerSingelton.AddKing( trimmer, StudType.TrimmerStud, openingUid );
					}
				}

				if( Progress.IsShown && Progress.WasTerminatedByUser )
					return true;
			}

			// Runs the side cut-out finalisation for every opening added during the horizontal
			// pass.
			allOpeningsSideCutOutManager.PostOpeningsUpdate();

			// Runs after all kings and trimmers are registered, so overlaps between different
			// openings can be found.
			OverlayManagerSingelton.MarkOutIntersectingKings();

			//delete duplicate header top supports
			try
			{
				// Deletes top support header beams with equal location curves, keeping the
				// lowest-index copy. For beams A, B and C on the same curve: i=2 matches B and
				// deletes C, then i=1 matches A and deletes B, so A is kept.
				var supportHeaderBeams = frame.GetBeams( doc, new List<StudType> { StudType.TopSupportHeaderStud } );
				var supportHeaderBeamsper = supportHeaderBeams.Select( x => new
				{
					Beam = x, LocationCurve = LocationUtils.GetLocationCurveCurve( x )
				} ).ToList();

				for( int i = supportHeaderBeamsper.Count - 1; i > 0; i-- )
				{
					for( int ii = i - 1; ii >= 0; ii-- )
					{
						if( CurveUtils.IsCurvesEqual( supportHeaderBeamsper[i].LocationCurve, supportHeaderBeamsper[ii].LocationCurve ) )
						{
							DocumentUtils.DeleteElement( doc, supportHeaderBeamsper[i].Beam );
							break;
						}
					}
				}
			}
			catch
			{
				//Do nothing
			}

			// Numbers each opening's elements once all geometry is final.
			frameOpenings.ForEach( fOpening => {
				new MostInsideOpeningElementsNumbering( fOpening, doc ).Number();
			} );

			return false;
		}

		/// <summary>
		/// Wraps CreateUpdate. When kings are built, it then sets start and end join data, fixes
		/// horizontal elements against deleted vertical ones, and can rebuild trimmers. Every
		/// exception is swallowed, so one failing opening does not stop the others.
		/// </summary>
		private static void CreateUpdateOpening( FramingHost frameHost,
		                                         Document doc,
		                                         FrameOpening fOpening,
		                                         FamilySymbol fs,
		                                         Level l,
		                                         TotalFrame frame,
		                                         HostObjectProfileInLayer wallsProfile,
		                                         WallFramingManager frameManager,
		                                         IProfileIntersectionProvider intersectManager,
		                                         bool createHeaders = true,
		                                         bool createKings = true )
		{
			try
			{
				var coreLayerWidth = wallsProfile.GetCurrentLayerWidth();

				if( Progress.IsShown && Progress.WasTerminatedByUser )
					return;

				// Created before CreateUpdate so the same manager is passed to KingUpdater there
				// and queried by FixHorizontalElements afterwards.
				var deletedOpeningElementsManager = DeletedVerticalOpeningElementsManagerFactory.Create( frameManager, fOpening );
				CreateUpdate( frameHost,
				              doc,
				              fOpening,
				              fs,
				              l,
				              frame,
				              coreLayerWidth,
				              intersectManager,
				              frameManager,
				              deletedOpeningElementsManager,
				              createHeaders,
				              createKings );

				if( Progress.IsShown && Progress.WasTerminatedByUser )
					return;

				if( createKings ) //Add verical elements if not added as vertical elements as joined openings child elments
				{

					//if resulting fix is incomplete, do not delete froze horizontal elements
					var joinsCreator = new StartEndDataSetter( frame );
					// Sets start and end join data for the opening's elements before the
					// horizontal fix runs.
					joinsCreator.SetStartEndData( fOpening, frameHost.Document );
					var isCorrectExecuted = false;
					try
					{
						isCorrectExecuted = deletedOpeningElementsManager.FixHorizontalElements();

						// Trimmers are rebuilt only when the fix reported success and either
						// side's custom trimmer type asks to connect to the top plate. Their joins
						// are then reset with SetForTrimmers.
						var recreateTrimmersForBottomJoins = isCorrectExecuted && (fOpening.OpeningSettings.CustomTrimmerType.CustomTypeLeft.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints || fOpening.OpeningSettings.CustomTrimmerType.CustomTypeRight.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints);
						if( recreateTrimmersForBottomJoins )
						{
							new TrimmerUpdater( frameManager, frameHost, frame, l, intersectManager ).CreateUpdateTrimmerStuds( fOpening );
							joinsCreator.SetForTrimmers( fOpening, doc );
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds one opening in a fixed order: the top support header and header; the header frame
		/// with its cripple ridges; the sill and sill frame with their ridges; a document
		/// regenerate; trimmers; kings; bottom trimmers; top trimmers; and cripples. createHeaders
		/// and createKings select the two halves. PostUpdate runs in finally, so it also runs on a
		/// cancel return.
		/// </summary>
		private static void CreateUpdate( FramingHost frameHost,
		                                  Document doc,
		                                  FrameOpening fOpening,
		                                  FamilySymbol fs,
		                                  Level l,
		                                  TotalFrame frame,
		                                  double coreLayerWidth,
		                                  IProfileIntersectionProvider intersectManager,
		                                  WallFramingManager frameManager,
		                                  IDeletedVerticalOpeningElementsManager deletedElementManager,
		                                  bool createHeaders = true,
		                                  bool createKings = true )
		{
			// Whether extra header and sill frames exist decides both the complex frame updates
			// and whether top and bottom trimmers and cripples are allowed.
			var hasTopSegment = FrameOpeningUtils.DoesHeaderFrameExists( fOpening, frame.CommonWallFrameInfo.FrameV );
			var hasBottomSegment = FrameOpeningUtils.DoesSillFrameExists( fOpening, frame.CommonWallFrameInfo.FrameV );

			// PreUpdate and the PostUpdate in finally enclose every header, sill and stud change
			// below.
			var slopedSillHeaderBeamsManager = new SlopedSillHeaderManager( hasBottomSegment, hasTopSegment, fOpening );
			slopedSillHeaderBeamsManager.PreUpdate();
			try
			{
				if( createHeaders )
				{
					if( fOpening.OpeningInfo.IsTopValid )
					{
						//top supports may be affected by the presence of sloped headers.
						//after the update of top supports, the lowest segments need to be updated
						try
						{
							TopSupportHeaderManager tmngr = new TopSupportHeaderManager( frameManager,
							                                                             fOpening.OpeningInfo.IsTopValid,
							                                                             fOpening.OpeningHeader.TopSegment.ProfileCurve.GetCurve() as Line );

							// The header position is computed before the top support header is
							// framed.
							tmngr.CalaculateHeaderPosition( new SharedSegmentAndHeaderSimple( new SharedSegmentAndHeader( fOpening, doc, frame ),
							                                                                  doc,
							                                                                  frame.CommonWallFrameInfo.FrameV,
							                                                                  frame.GetCurrentLayerWidth() ) );
							new CustomHeaderFramer( frameManager, StudType.TopSupportHeaderStud ).CreateUpdateOpeningHeader( fOpening,
							                                                                                                 new SharedSegmentAndHeaderSimple( new SharedSegmentAndHeader( fOpening, doc, frame ),
							                                                                                                                                   doc, frame.CommonWallFrameInfo.FrameV,
							                                                                                                                                   frame.GetCurrentLayerWidth() ),
							                                                                                                 new OffsetInfo() );
							// When IsHeaderChagesAllowed is false, the header is framed with
							// recalculated offsets. When it is true, all header beams are deleted
							// and the top segment gets a new beam manager.
							if( !slopedSillHeaderBeamsManager.IsHeaderChagesAllowed() )
							{
								new CustomHeaderFramer( frameManager, StudType.HeaderStud ).CreateUpdateOpeningHeader( fOpening, new SharedSegmentAndHeader( fOpening, doc, frame ), fOpening.GetOffsetInfoWithRecalculations() );
							}
							else
							{
								DocumentUtils.DeleteElements( fOpening.OpeningHeader.GetAllBeams( doc ), doc );
								fOpening.OpeningHeader.TopSegment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager( true );
							}
						}
						catch
						{
							//Do not do anything. If no changes are in Header, that is not a problem as planar segment is handler with
							//previous process
						}
					}
					else
					{
						// A top that is not valid loses both its header and its top support
						// header.
						FrameDeleter.Delete( fOpening.OpeningHeader, doc );
						FrameDeleter.Delete( fOpening.TopSupportHeader, doc );
					}
					if( Progress.IsShown && Progress.WasTerminatedByUser )
						return;

					if( hasTopSegment ) //*Additional headers - multiple profiles
					{
						var updater = new ComplexHeaderUpdater( fOpening, frameManager );
						FamilySymbol topCrippleSymbol = GetTopCrippleSymbol( fOpening, fs, doc, frame.GetCurrentLayerWidth() );
						RidgeBlock ridgeBlock = null;
						try
						{
							// Builds a one-item ridge connection from the top cripple symbol, on
							// external side 1 with a count of 1. If building it throws, ridgeBlock
							// stays null and the header frame is formed without it.
							var rb = new CustomConnectionBase();
							rb.Definition.ConfigurationName = "Ridge";
							var ridgeItem = MigrateTJoinsToCustom.CreateStandard();

							ridgeItem.JoinItemDefinition.Position = Classes.Joins.CustomFramingJoins.Model.JoinItemPossition.ExternalSide1;
							ridgeItem.JoinItemDefinition.Count = 1;
							ridgeItem.TypeDefinition = new SerializedTypeByDepth( topCrippleSymbol );
							rb.Definition.Items.Add( ridgeItem );
							ridgeBlock = new RidgeBlock() { Block = rb };
						}
						catch
						{
							//do nothing
						}

						new HeaderFrameManager( frameManager, fOpening ).FormHeaderFrameProfile( fOpening, updater, ridgeBlock );

						// Uses the overlay manager, which has intersection checks off during the
						// horizontal pass.
						var updaterCrippleRidge = new CrippleRidgeUpdater( frameManager, fOpening, updater, OverlayManagerSingelton, topCrippleSymbol );
						updaterCrippleRidge.CreateUpdateCrippleRidges();
					}
					else if( fOpening.HeaderFrame != null ) //Delete if no changes are allowed
					{
						// With no top segment, each single header frame left over from earlier is
						// deleted.
						foreach( var header in fOpening.HeaderFrame.GetSingleHeaderFrames() )
						{
							FrameDeleter.Delete( header, doc );
						}
					}

					if( fOpening.OpeningInfo.IsBottomValid )
					{
						// Same rule as the header: a false result frames the sill, and a true
						// result deletes its beams and resets its bottom segment's beam manager.
						if( !slopedSillHeaderBeamsManager.IsSillChagesAllowed() )
						{
							new CustomSillFramer( frameManager ).CreateUpdateOpeningSill( fOpening, fOpening.GetOffsetInfoWithRecalculations() );
						}
						else
						{
							DocumentUtils.DeleteElements( fOpening.OpeningSill.GetAllBeams( doc ), doc );
							fOpening.OpeningSill.BottomSegment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager( true );
						}
					}
					else
					{
						// A bottom that is not valid has its sill deleted.
						FrameDeleter.Delete( fOpening.OpeningSill, doc );
					}
					if( hasBottomSegment )
					{
						var updaterSill = new ComplexSillUpdater( fOpening, frameManager );

						FamilySymbol bottomCrippleSymbol = GetBottomCrippleSymbol( fOpening, fs, doc, coreLayerWidth );
						RidgeBlock ridgeBlock = null;
						try
						{
							// Same ridge connection as the header frame, built from the bottom
							// cripple symbol.
							var rb = new CustomConnectionBase();
							rb.Definition.ConfigurationName = "Ridge";
							var ridgeItem = MigrateTJoinsToCustom.CreateStandard();
							ridgeItem.JoinItemDefinition.Position = Classes.Joins.CustomFramingJoins.Model.JoinItemPossition.ExternalSide1;
							ridgeItem.JoinItemDefinition.Count = 1;
							ridgeItem.TypeDefinition = new SerializedTypeByDepth( bottomCrippleSymbol );
							rb.Definition.Items.Add( ridgeItem );
							ridgeBlock = new RidgeBlock() { Block = rb };
						}
						catch
						{
							//do nothing
						}

						new SillFrameManager( frameManager, fOpening ).FormHeaderFrameProfile( fOpening, updaterSill, ridgeBlock );
						var updaterCrippleRidge = new SillCrippleRidgeUpdater( frameManager, fOpening, updaterSill, OverlayManagerSingelton, bottomCrippleSymbol );
						updaterCrippleRidge.CreateUpdateCrippleRidges();
					}
					else if( fOpening.SillFrame != null ) //Delete if no changes are allowed
					{
						foreach( var sill in fOpening.SillFrame.GetSingleHeaderFrames() )
						{
							FrameDeleter.Delete( sill, doc );
						}
					}


					// Regenerates so the kings section, in the same or a later call, sees the new
					// horizontal geometry.
					DocumentRefreshUtils.RegenerateDocument( doc );
				}

				if( createKings )
				{
					if( Progress.IsShown && Progress.WasTerminatedByUser )
						return;

					// Trimmers are placed before kings.
					new TrimmerUpdater( frameManager, frameHost, frame, l, intersectManager ).CreateUpdateTrimmerStuds( fOpening );

					if( Progress.IsShown && Progress.WasTerminatedByUser )
						return;

					new KingUpdater( frameHost, frame, fOpening, l, intersectManager, frameManager, deletedElementManager ).CreateUpdateKingStuds( fOpening );

					if( Progress.IsShown && Progress.WasTerminatedByUser )
						return;

					//BOTTTOM TRIMMER UPDATE
					if( IsBottomCripplesAllowed( fOpening, hasBottomSegment ) )
					{
						// Bottom trimmers are built when the bottom is valid or a sill frame
						// exists. Otherwise their studs are deleted.
						BottomTrimmerUpdaterFactory.Create( frameManager, frameHost, doc, frame, fOpening, l, intersectManager ).Update();
						if( Progress.IsShown && Progress.WasTerminatedByUser )
							return;
					}
					else
					{
						FrameDeleter.Delete( fOpening.BottomTrimmerStudsManager, doc );
					}

					//TOP TRIMMER UPDATE
					if( IsTopCripplesAllowed( fOpening, hasTopSegment ) )
					{
						// Top trimmers follow the same rule with the top flag and the header
						// frame.
						TopTrimmerUpdaterFactory.Create( frameManager, frameHost, doc, frame, fOpening, l, intersectManager ).Update();
						if( Progress.IsShown && Progress.WasTerminatedByUser )
							return;
					}
					else
					{
						FrameDeleter.Delete( fOpening.TopTrimmerStudsManager, doc );
					}

					//CRIPPLE UPDATE
					FamilySymbol topCrippleSymbol = GetTopCrippleSymbol( fOpening, fs, doc, coreLayerWidth, false );

					// Cripples come last, after all trimmers and kings exist.
					CreateUpdateCripples( frameManager, frameHost, doc, fOpening, frame, intersectManager, hasTopSegment, hasBottomSegment, topCrippleSymbol );
				}
			}
			finally
			{
				// Runs even when a cancel check returns early or an exception propagates.
				slopedSillHeaderBeamsManager.PostUpdate();
			}
		}

		/// <summary>
		/// Sets the top end of a beam under an opening. A beam with an end join takes its slope
		/// from the joined element. Otherwise its slope is reset, and its top flange and end
		/// parameters align to the lowest sill beam; with no sill beam the flange is 0. Each end
		/// setter is tried on its own, so one failure does not skip the rest.
		/// </summary>
		public static void SetTopSlopeAndFlangeForBottomOpening( SharedSegmentAndSill openingSill, Element beam, FramingBeam fb, TotalFrame frame )
		{
			try
			{
				if( fb?.JoinstoOnEnd != null ) //If there is join connected to beam we go with this one
				{
					BraceUpdater.SetBracingTopSlope( beam, fb.JoinstoOnEnd.Element as FamilyInstance, frame );
					return;
				}
				BeamCreator.SetTopSlope( beam, null, null ); //default behavior: a null direction resets the slope and rim slope to zero
				if( openingSill != null )
				{
					FamilyInstance allignBeam = openingSill.Sill.GetMostBottomSillBeam( beam.Document );
					// The offset is computed even when there is no sill beam, but it is only
					// applied when one exists.
					openingSill.GetTopOffsetForBottomTrimmer( 0, out var topOffset );
					if( allignBeam != null )
					{
						BeamCreator.SetTopFlange( beam, topOffset );
					}
					else
					{
						BeamCreator.SetTopFlange( beam, 0 );
					}

					try
					{
						BeamCreator.SetEndTF( beam, allignBeam );
					}
					catch
					{
					}

					try
					{
						BeamCreator.SetEndOffset( beam, allignBeam );
					}
					catch
					{
					}

					try
					{
						BeamCreator.SetEndCutOffset( beam, allignBeam );
					}
					catch
					{
					}

					try
					{
						BeamCreator.SetEndExtension( beam, allignBeam );
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sets the bottom end of a beam above an opening, mirroring the bottom-opening version on
		/// the start side. The align beam is the last header beam and is null when the header has
		/// none. With setFlanges false, only the slope is reset.
		/// </summary>
		public static void SetTopSlopeAndFlangeForTopOpening( SharedSegmentAndHeader openingHeader, Element beam, FramingBeam fb, TotalFrame frame, bool setFlanges = true )
		{
			try
			{
				if( fb?.JoinstoOnStart != null ) //If there is join connected to beam we go with this one
				{
					BraceUpdater.SetBracingBottomSlope( beam, fb.JoinstoOnStart.Element as FamilyInstance, frame );
					return;
				}
				// The offset is read before the slope reset and is applied as the bottom flange
				// only when setFlanges is true.
				openingHeader.GetBottomOffsetForTopTrimmer( 0, out var bottomOffset );
				BeamCreator.SetBottomSlope( beam, null, null ); // a null direction resets the slope and rim slope to zero
				if( setFlanges )
				{
					FamilyInstance allignBeam = openingHeader.Header.GetAllBeams( beam.Document ).LastOrDefault();
					BeamCreator.SetBottomFlange( beam, bottomOffset );
					try
					{
						BeamCreator.SetStartTF( beam, allignBeam );
					}
					catch
					{
					}

					try
					{
						BeamCreator.SetStartOffset( beam, allignBeam );
					}
					catch
					{
					}

					try
					{
						BeamCreator.SetStartCutOffset( beam, allignBeam );
					}
					catch
					{
					}

					try
					{
						BeamCreator.SetStartExtension( beam, allignBeam );
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Works out where a beam's end should stop under an opening. If the sill is S0Y0X or the
		/// bottom is not valid, the end moves to the sill frame intersection. Then, for a sloped
		/// single-line sill or a sill not parallel to the frame, the end snaps to a bottom cripple,
		/// or otherwise to the opening's bottom edge when no sill beams exist. Returns the final
		/// point and the force-align flag.
		/// </summary>
		public static InersectionResult GetEndIntersectionWithSillFrameIfNeeded( Document doc, FrameOpening fOpening, XYZ end, FrameVectorBase fv, FramingBeam framingBeam, SharedSegmentAndSill sill, string openingUid, TotalFrame frame )
		{
			bool forceEndAllign = false;
			if( fOpening != null )
			{
				if( fOpening.OpeningSill.SillType == OpeningSillType.S0Y0X || !fOpening.OpeningInfo.IsBottomValid )
				{
					if( fOpening.SillFrame != null )
					{
						var intersection = fOpening.SillFrame.GetIntersection( fOpening, fv, doc, end, false, frame ); //works for sloped sill so left it for not sloped sill as well
						if( intersection != null )
						{
							end = intersection.Point;
							framingBeam.JoinstoOnEnd = intersection;
							if( intersection.AdditionalData != null )
							{
								// Only text that parses as a boolean sets the flag. Any other text
								// leaves it false.
								bool.TryParse( intersection.AdditionalData.ToString(), out forceEndAllign );
							}
						}
					}
				}
			}

			var isSillSlopedAndSingleLine = fOpening != null && fOpening.OpeningInfo.IsSillSlopedAndSingleLine( fv );
			var allignByCrippleCondition =
				isSillSlopedAndSingleLine || !VectorUtils.IsVectorsEqualAnySide( fv.LeftToRight, sill.Sill.BottomSegment.ProfileCurve.GetVector() );
			if( allignByCrippleCondition ) //Allign crippple if asingle beam sill. do not allign when sloped sill-left it at the same height
			{
				// Looks for a bottom cripple of the same opening uid along the bottom-to-top
				// direction from the current end.
				var intersection = OverlayManagerSingelton.Intersector.IntersectWithElement( end, fv.BottomToTop, fv.Normal, openingUid, StudType.BottomCripleStud, false );
				if( intersection != null ) //Bottom cripple allign
				{
					end = intersection.Point;
					framingBeam.JoinstoOnEnd = intersection;
				}
				else
				{
					if( !sill.Sill.GetAllBeams( doc ).Any() ) //Allign to opening only if sill is not present
					{
						//Allign to opening only if sill is single segment and not phantom/algined with top segment
						if( fOpening != null ) //Allign to opening only if not phantom.
						{
							// The vertical line through the end is intersected with the opening's
							// bottom edge including offsets. A hit replaces the end and clears the
							// join, because the point no longer lies on an element.
							var bottomOpeningLine = fOpening.OpeningInfo.GetBottomCurveWithBothOpeningOffsets( fv, fOpening );
							var verticalLine = LineUtils.NewLineUnbound( end, fv.BottomToTop );
							var lineIntersection = IntersectionUtils.GetCurvesIntersectionPoint( bottomOpeningLine, verticalLine );
							if( lineIntersection != null )
							{
								end = lineIntersection;
								framingBeam.JoinstoOnEnd = null;
							}
						}
					}
				}
			}

			return new InersectionResult( end, forceEndAllign );
		}

		/// <summary>
		/// Recalculates joined host openings, then matches host and frame openings with
		/// IsEqualOpenings. Matched frame objects are kept and updated from the host, unmatched
		/// host openings are added, and unmatched frame openings are deleted. Null host entries are
		/// skipped. An exception in a match counts as no match.
		/// </summary>
		public static void GetOpeningChanges( List<FrameOpening> wallOpenings, List<FrameOpening> currentFrameOpenings,
		                                              out List<FrameOpening> openingsToDelete, out List<FrameOpening> openingsToAdd,
		                                              out List<FrameOpening> openingsToUpdate, Document doc,
		                                              FramingHost frameHost, TotalFrame totalWallFrame, FrameDatumPlane profilePlane )
		{
			FrameOpeningUtils.RecalculateJoinedOpenings( wallOpenings, totalWallFrame, frameHost, profilePlane );
			openingsToDelete = new List<FrameOpening>();
			openingsToAdd = new List<FrameOpening>();
			openingsToUpdate = new List<FrameOpening>();
			try
			{
				foreach( var wallOpening in wallOpenings )
				{
					if( wallOpening != null )
					{
						FrameOpening existingOpening = null;
						try
						{
							existingOpening = currentFrameOpenings.Find( x => x.IsEqualOpenings( wallOpening ) );
						}
						catch
						{
						}

						if( existingOpening != null )
						{
							// The existing object keeps its framing managers and only takes the
							// host's validity flags, profile, outline and profile-origin flag.
							existingOpening.OpeningInfo.IsBottomValid = wallOpening.OpeningInfo.IsBottomValid;
							existingOpening.OpeningInfo.IsTopValid = wallOpening.OpeningInfo.IsTopValid;
							existingOpening.OpeningInfo.ProfileOfOpening = wallOpening.OpeningInfo.ProfileOfOpening;
							existingOpening.OpeningInfo.ExtendeOutline = wallOpening.OpeningInfo.ExtendeOutline;
							existingOpening.OpeningInfo.IsOpeningFromProfile = wallOpening.OpeningInfo.IsOpeningFromProfile;
							if( existingOpening.IsJoinedOpening() )
							{
								try
								{
									// Each member of a joined group takes the profile of the host
									// member with the same uid. A member that cannot be found ends
									// the loop through the catch.
									for( int i = 0; i < existingOpening.JoinedOpening.OpeningsInJoin.Count; i++ )
									{
										existingOpening.JoinedOpening.OpeningsInJoin[i].OpeningInfo.ProfileOfOpening =
											wallOpening.JoinedOpening.OpeningsInJoin.Find(
												                                              x => x.OpeningInfo.OpeningUID ==
												                                                   existingOpening.JoinedOpening.OpeningsInJoin[i].OpeningInfo
													                                                   .OpeningUID ).OpeningInfo
											                                               .ProfileOfOpening;
									}
								}
								catch
								{
								}
							}

							openingsToUpdate.Add( existingOpening );
						}
						else
							openingsToAdd.Add( wallOpening );
					}
				}

				foreach( var frameOpening in currentFrameOpenings )
				{
					FrameOpening matchingOpening = null;
					try
					{
						// Frame openings with no equal host opening, including those whose
						// comparison throws, are marked for deletion.
						matchingOpening = wallOpenings.Find( x => x.IsEqualOpenings( frameOpening ) );
					}
					catch
					{
					}

					if( matchingOpening == null )
						openingsToDelete.Add( frameOpening );
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Sets brace insert flags, the row number and optionally build-in-place on a stacked beam.
		/// For example, with rowCount 3: row 0 gets zero spacing on the right, rows 1 and 2 get it
		/// on the left, and row 3 or above gets none. For trimmers, rowCount must exceed 1, so a
		/// single trimmer keeps standard spacing.
		/// </summary>
		public static void SetSpacingType( int row, Element beam, int rowCount, int builInPlaceRowNumber, bool isTrimmer = false, bool applyBuildInPlace = false )
		{
			var nzs = NoggingZeroSpacingType.None; //nzs -> noggingZeroSpacingType
			var allowZeroSpacing = rowCount > 0; //To avoid all three top or bottom trimmers be with 0 spacing. At least one of the trimmers needs to stay with default
			if( isTrimmer )
				allowZeroSpacing = rowCount > 1;

			if( allowZeroSpacing )
			{
				if( row == 0 )
					nzs = NoggingZeroSpacingType.Right;
				if( row == 1 )
					nzs = NoggingZeroSpacingType.Left;
				if( row == 2 )
					nzs = NoggingZeroSpacingType.Left;
			}

			switch( nzs )
			{
				case NoggingZeroSpacingType.None: //standard spacing
					beam.SetParameterValue( GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false );
					beam.SetParameterValue( GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false );
					break;
				case NoggingZeroSpacingType.Left: //0 spacing on left
					beam.SetParameterValue( GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true );
					beam.SetParameterValue( GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false );
					break;
				case NoggingZeroSpacingType.Right: //0 spacing on Right
					beam.SetParameterValue( GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true );
					beam.SetParameterValue( GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false );
					break;
			}

			// The row parameter is 1-based: row 0 is written as 1. Build-in-place is set only on
			// the row whose 1-based number equals builInPlaceRowNumber.
			BeamCreator.SetRowNumber( beam, row + 1 );
			if( applyBuildInPlace )
				BeamCreator.SetBuildInPlace( beam, row + 1 == builInPlaceRowNumber );
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Reset to a new empty list before each opening in both passes, so each opening starts
		/// with an empty list.
		/// </summary>
		public static List<VerticalFrameSegment> _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();

		#endregion
	}
}
