/*
 * Answers width, pass-through and first/last item dimension queries about custom trimmer types,
 * separately for the left and right side of an opening. An instance wraps two
 * CustomTrimmerPassThroughAnalyzer objects, one built from each side's custom type, and each
 * instance method picks one of them by FrameSide. Two static helpers prepare the opening tree.
 * InitEmptyCustomTrimmersJoins fills in CustomTrimmerType values on trimmer managers, and
 * InitTrimmersCustomAnalyzers then has each manager build its analyzer from that type, so it must
 * run second. Both helpers swallow exceptions instead of stopping the frame.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer
{
    public class CustomTypeLeftRightSideAnalyzer
    {
        /// <summary>
        /// Queries with FrameSide.Left go to this analyzer; any other side value goes to the right
        /// one.
        /// </summary>
        private readonly CustomTrimmerPassThroughAnalyzer _analyzerLeft;
        private readonly CustomTrimmerPassThroughAnalyzer _analyzerRight;
        /// <summary>
        /// Kept so GetFirstItemDimension and GetLastItemDimension pass the same LeftToRight and
        /// BottomToTop vectors that the two analyzers were built with.
        /// </summary>
        private FrameVectorBase _fv;

        public CustomTypeLeftRightSideAnalyzer(CustomTrimmerType customTrimmerType, double currentLayerWidth, Document doc, FrameVectorBase fv)
        {
            // Both analyzers get the same layer width, document and vectors, and only the custom
            // type differs. A null customTrimmerType throws here, which is why analyzers are built
            // only after the types are filled in.
            _analyzerLeft = new CustomTrimmerPassThroughAnalyzer(customTrimmerType.CustomTypeLeft, currentLayerWidth, doc, fv.LeftToRight, fv.BottomToTop);
            _analyzerRight = new CustomTrimmerPassThroughAnalyzer(customTrimmerType.CustomTypeRight, currentLayerWidth, doc, fv.LeftToRight, fv.BottomToTop);
            _fv = fv;
        }

        public double GetWidthLeft() => GetWidthBySide(FrameSide.Left);


        public double GetWidthRight() => GetWidthBySide(FrameSide.Right);




        public double GetWidthBySide(FrameSide side)
        {
            double width;
            if (side == FrameSide.Left)
            {
                width = _analyzerLeft.GetWidth();
            }
            else
            {
                width = _analyzerRight.GetWidth();
            }

            return width;
        }

        /// <summary>
        /// Runs the list overload on the frame's openings with the frame's FrameV vectors. A
        /// failure reading the frame, such as a null CommonWallFrameInfo, is swallowed, and then no
        /// analyzers are built.
        /// </summary>
        public static void InitTrimmersCustomAnalyzers(TotalFrame frame, Document doc, double currentLayerWidth)
        {
            try
            {
                InitTrimmersCustomAnalyzers(frame.FrameOpenings, doc, currentLayerWidth, frame.CommonWallFrameInfo.FrameV);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Builds analyzers on every trimmer manager of each opening. A plain opening has its
        /// single TrimmerStudsManager. A joined opening has left and right managers plus the left,
        /// right, middle and rotated-center managers of each in-between group.
        /// </summary>
        public static void InitTrimmersCustomAnalyzers(List<FrameOpening> openings, Document doc, double currentLayerWidth, FrameVectors fv)
        {
            try
            {
                foreach (var openingBase in openings)
                {
                    try
                    {
                    if (openingBase.IsJoinedOpening())
                    {
                        var joinedFrameOpening = openingBase.JoinedOpening;
                        joinedFrameOpening.LeftTrimmerManager?.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv);
                        joinedFrameOpening.RightTrimmerManager?.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv);
                        // If one manager here throws, the remaining managers of this joined
                        // opening are skipped, because the catch wraps the whole opening.
                        joinedFrameOpening.OtherTrimmerManagers?.ForEach(tr =>
                        {
                            tr.Left.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv);
                            tr.Right.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv);
                            tr.Middle.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv);
                            tr.RotatedCenter.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv);
                        });
                    }
                    else
                    {
                        // An exception on one opening skips only that opening; the openings after
                        // it still get their analyzers.
                        openingBase.TrimmerStudsManager.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv);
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
        /// Gives trimmer managers a CustomTrimmerType from the opening's settings. Outer left,
        /// right and single managers keep a type they already have, so repeated calls leave them
        /// alone. The in-between managers are assigned on every call.
        /// </summary>
        public static void InitEmptyCustomTrimmersJoins(List<FrameOpening> openings, TotalFrame frame, FramingHost frameHost)
        {
            try
            {
                foreach (var openingBase in openings)
                {
                    if (openingBase.IsJoinedOpening())
                    {
                        var joinedOpening = openingBase.JoinedOpening;

                        if (joinedOpening.LeftTrimmerManager != null && joinedOpening.LeftTrimmerManager.CustomTrimmerType == null)
                        {
                            joinedOpening.LeftTrimmerManager.CustomTrimmerType = joinedOpening.GetTrimmerSettings(FrameSide.Left, frame,frameHost);
                        }

                        if (joinedOpening.RightTrimmerManager != null && joinedOpening.RightTrimmerManager.CustomTrimmerType == null)
                        {
                            joinedOpening.RightTrimmerManager.CustomTrimmerType = joinedOpening.GetTrimmerSettings(FrameSide.Right, frame, frameHost);
                        }

                        for (var i = 0; i < joinedOpening.OtherTrimmerManagers.Count; i++)
                        {
                            try
                            {
                                var manager = joinedOpening.OtherTrimmerManagers[i];
                                // Manager i pairs with in-between i + 1, so
                                // OtherTrimmerManagers[0] reads InBetweens[1]. If InBetweens is
                                // too short, the index throws, the catch skips that manager and
                                // the loop continues with the next.
                                var inBetween = joinedOpening.InBetweens.InBetweens[i + 1];
                                var preassembled = inBetween.Config.Trimmer.IsPreassembled;
                                // InsertFromRight mirrors the sides, so the left manager takes
                                // RightCustom and the right manager takes LeftCustom. Otherwise
                                // each manager takes its own side's custom type.
                                var trimXamlTrimmerSettings = inBetween.Config.Trimmer.LeftCustom;
                                if (inBetween.InsertFromRight)
                                {
                                    trimXamlTrimmerSettings = inBetween.Config.Trimmer.RightCustom;
                                }
                                TrimmerVM.SetCustomTrimmerManager(manager.Left, trimXamlTrimmerSettings, preassembled);

                                trimXamlTrimmerSettings = inBetween.Config.Trimmer.RightCustom;
                                if (inBetween.InsertFromRight)
                                {
                                    trimXamlTrimmerSettings = inBetween.Config.Trimmer.LeftCustom;
                                }
                                TrimmerVM.SetCustomTrimmerManager(manager.Right, trimXamlTrimmerSettings, preassembled);
                                // Middle and rotated-center managers take the center types
                                // whatever InsertFromRight says, and all four managers share the
                                // in-between's preassembled flag.
                                TrimmerVM.SetCustomTrimmerManager(manager.Middle, inBetween.Config.Trimmer.CenterCustom, preassembled);
                                TrimmerVM.SetCustomTrimmerManager(manager.RotatedCenter, inBetween.Config.Trimmer.CenterCustomRotated, preassembled);
                            }
                            catch
                            {

                            }
                        }

                    }
                    else
                    {
                        // A plain opening's manager takes the opening settings' custom type and is
                        // never marked preassembled here.
                        if (openingBase.TrimmerStudsManager.CustomTrimmerType == null)
                        {
                            TrimmerVM.SetCustomTrimmerManager(openingBase.TrimmerStudsManager, openingBase.OpeningSettings.CustomTrimmerType, false);
                        }
                    }

                }
            }
            catch
            {

            }



        }

        /// <summary>
        /// Gives the chosen side's top pass-through flag, distance and the flange of the element
        /// that stops the pass-through. The analyzer's index of that element is dropped.
        /// </summary>
        public  bool GetPassThroughDistanceTop(Document doc, out double distance, out double flangeOfElementThatStopsPassThrough, StudType topStudType, FrameSide side)
        {
            int indexOfStopingElement;
            if (side == FrameSide.Left)
            {

                return _analyzerLeft.GetPassThroughTopFromJoinStart(out distance, out flangeOfElementThatStopsPassThrough, out indexOfStopingElement, topStudType);
            }
            else
            {
                return _analyzerRight.GetPassThroughTopFromJoinStart(out distance, out flangeOfElementThatStopsPassThrough, out indexOfStopingElement, topStudType);

            };
        }

        public bool GetPassThroughDistanceBottom(Document doc, out double distance, out double flangeOfElementThatStopsPassThrough, FrameSide side)
        {
            int indexOfStopingElement;
            if (side == FrameSide.Left)
            {
                return _analyzerLeft.GetPassThroughBottomFromJoinStart(out distance, out flangeOfElementThatStopsPassThrough, out indexOfStopingElement);

            }
            else
            {
                return _analyzerRight.GetPassThroughBottomFromJoinStart(out distance, out flangeOfElementThatStopsPassThrough, out indexOfStopingElement);

            };
        }


        /// <summary>
        /// Same as the flange overload, except that the analyzer's stopping index is turned into a
        /// Revit instance found through the given manager's segments on the same side.
        /// </summary>
        public bool GetPassThroughDistanceTop(Document doc, out double distance, out FamilyInstance lastElement, StudType topStudType, FrameSide side, SingleTrimmerStudManager manager)
        {
            bool isPassThrough;
            int indexOfStopingElement;
            double lastElementsB;


            if (side == FrameSide.Left)
            {
                isPassThrough= _analyzerLeft.GetPassThroughTopFromJoinStart(out distance, out lastElementsB, out indexOfStopingElement, topStudType);
            }
            else
            {
                isPassThrough= _analyzerRight.GetPassThroughTopFromJoinStart(out distance, out lastElementsB, out indexOfStopingElement, topStudType);
            };


            lastElement = GetStopingElement(doc, manager, indexOfStopingElement, side);
            return isPassThrough;
        }

        public bool GetPassThroughDistanceBottom(Document doc, out double distance, out FamilyInstance lastElement, FrameSide side, SingleTrimmerStudManager manager)
        {
            bool isPassThrough;
            int indexOfStopingElement;
            double lastElementsB;

            if (side == FrameSide.Left)
            {
                isPassThrough = _analyzerLeft.GetPassThroughBottomFromJoinStart(out distance, out lastElementsB, out indexOfStopingElement);
            }
            else
            {
                isPassThrough = _analyzerRight.GetPassThroughBottomFromJoinStart(out distance, out lastElementsB, out indexOfStopingElement);
            };


            lastElement = GetStopingElement(doc, manager, indexOfStopingElement, side);
            return isPassThrough;
        }

        /// <summary>
        /// Treats the index as a position in the framing beams of the side's first segment whose
        /// profile curve has framing beams. Example: index 2 with three beams gives the first
        /// instance GetBeamAndSplittedBeams yields for the third beam. Index 2 with two beams, a
        /// negative index, no matching segment or any exception gives null.
        /// </summary>
        private static FamilyInstance GetStopingElement(Document doc, SingleTrimmerStudManager manager, int indexOfStopingElement, FrameSide side)
        {
            FamilyInstance lastElement=null;
            try
            {


                if (indexOfStopingElement >= 0)
                {
                    var segments = manager.GetLeftSegments();
                    if (side == FrameSide.Right)
                    {
                        segments = manager.GetRightSegments();
                    }

                    // First throws when no segment has framing beams, and the catch below turns
                    // that into a null result.
                    var firstSegmentWithProfileCurve =
                        segments.First(s => s?.ProfileCurve?.HasFramingBeams() == true);

                    if (firstSegmentWithProfileCurve?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.Count >
                        indexOfStopingElement)
                    {
                        lastElement = firstSegmentWithProfileCurve.ProfileCurve.FramingBeamsMngr
                            .FramingBeams[indexOfStopingElement].GetBeamAndSplittedBeams(doc, true).FirstOrDefault();
                    }


                }
            }
            catch
            {

            }

            return lastElement;

        }

        /// <summary>
        /// Dimension of the first item of the side's custom type, measured with the stored vectors;
        /// GetLastItemDimension does the same for the last item.
        /// </summary>
        public double GetFirstItemDimension(FrameSide side)
        {
            double result;
            if (side == FrameSide.Left)
            {
                result=_analyzerLeft.GetCustomDimensionFirstItem(_fv.LeftToRight,_fv.BottomToTop);
            }
            else
            {
                result=_analyzerRight.GetCustomDimensionFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            }

            return result;
        }

        public double GetLastItemDimension(FrameSide side)
        {
            double result;
            if (side == FrameSide.Left)
            {
                result=_analyzerLeft.GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
            }
            else
            {
                result=_analyzerRight.GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
            }

            return result;
        }
    }
}
