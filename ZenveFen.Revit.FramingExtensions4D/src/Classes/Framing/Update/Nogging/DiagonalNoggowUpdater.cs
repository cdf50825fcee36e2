/*
 * Builds and refreshes the noggings of a framed wall, and copies stud parameter values onto
 * horizontal noggings. ParameterCopierFromAnyStudInstanceToHorizonatalNoggings takes the frame's
 * first stud. It groups the horizontal noggings by family and reads one list of destination and
 * source parameter names per family. Each nogging in that family then receives the stud's values.
 * DiagonalNoggingUpdater chooses a straight or inclined manager for the upper and lower nogging
 * arrays from the settings, then hands each one to NoggingsUpdater with array index 1 or 2. Most
 * of the work runs inside empty catch blocks, so failures there are discarded without reaching the
 * caller.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Config = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using DC = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class ParameterCopierFromAnyStudInstanceToHorizonatalNoggings
    {
        /// <summary>
        /// Frame whose studs and horizontal noggings are read and written through _doc.
        /// </summary>
        readonly TotalFrame _frame;
        readonly Document _doc;
        public ParameterCopierFromAnyStudInstanceToHorizonatalNoggings(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Does nothing unless both frame and document are set. Only the first stud returned is
        /// used, so every nogging gets its values from that single stud.
        /// </summary>
        public void Copy()
        {
            if (_frame != null && _doc != null)
            {
                var stud = _frame.GetStudBeams(_doc).FirstOrDefault();
                var horizontalNoggings = _frame?.GetHorizontalNoggingBeams(_doc);

                Copy(horizontalNoggings, stud);
            }
        }
        /// <summary>
        /// Exceptions are swallowed here, so a failure while setting one nogging also skips all
        /// noggings after it. No error is reported.
        /// </summary>
        private void Copy(IEnumerable<FamilyInstance> horizontalNoggings, Element stud)
        {
            try
            {
                if (horizontalNoggings != null && stud != null)
                {
                    // Grouping by family means parameter names are looked up once per family. For
                    // example, five noggings from two families cause two calls to
                    // GetParameterValues, not five.
                    var groups = horizontalNoggings.GroupBy(x => x.Symbol.Family.Id);
                    foreach (var group in groups)
                    {
                        // The name pairs from this nogging are applied to every nogging of the
                        // same family. This relies on all of them carrying the same parameters.
                        var firstNogging = group.FirstOrDefault();


                        var parameterValues = GetParameterValues(firstNogging, stud);


                        foreach (var nogging in group)
                        {
                            foreach (var pv in parameterValues)
                            {
                                FramingParameterUtils.SetParameterValue(nogging, pv.DestinationParameterName, pv.ParameterValue);
                            }


                        }



                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds the list of values to write. Item1 of each pair is the destination parameter on
        /// the nogging, and Item2 is the source parameter whose value is read from the stud.
        /// </summary>
        private static List<ParameterValueAndDestinationParameterName> GetParameterValues(Element nogging, Element stud)
        {
            var destinationParameterNamesWithSourceParameterNames = NoggingUpdaterUtils.GetConstructionGroupParameterWithHashtag(nogging);


            var parameterValues = new List<ParameterValueAndDestinationParameterName>();

            foreach (var dpspn in destinationParameterNamesWithSourceParameterNames)
                parameterValues.Add(new ParameterValueAndDestinationParameterName()
                {
                    SourceParameterName = dpspn.Item2,
                    DestinationParameterName = dpspn.Item1,
                    ParameterValue = ParameterUtils.GetParameterValue(stud, dpspn.Item2)
                });

            // Drops pairs whose source value came back null, such as a parameter the stud lacks.
            // Null is therefore never passed to SetParameterValue.
            parameterValues.RemoveAll(x => x.ParameterValue == null);
            return parameterValues;

        }
        /// <summary>
        /// Carries one source parameter name, the destination name on the nogging, and the value
        /// read from the stud.
        /// </summary>
        class ParameterValueAndDestinationParameterName
        {
            public string SourceParameterName { get; set; }
            public string DestinationParameterName { get; set; }
            public object ParameterValue { get; set; }
        }
    }




    public class DiagonalNoggingUpdater
    {


        /// <summary>
        /// Forwards every argument unchanged to CreateUpdateNoggingsMetalOrCutHoles inside its own
        /// empty catch.
        /// </summary>
        public static void CreateUpdateNoggings(NoggingsManager nm, FramePolygon framePolygon, Document doc, TotalFrame frame, FramingHost frameHost, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, bool isCutOpenings, FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {

            try
            {

                CreateUpdateNoggingsMetalOrCutHoles(
                    nm,
                    framePolygon,
                    doc,
                    frame,
                    frameHost,
                    wallsProfile,
                    framingUpdater,
                    openingBoxes,
                    openingBoxesRealHeight,
                    isCutOpenings,
                    verticalSymbol,
                    openingBoxesFromElements);


            }
            catch { }


        }
        /// <summary>
        /// Picks one manager for array 1 (upper) and one for array 2 (lower). Each gets the same
        /// InitData arguments, and both are then created or updated in that order.
        /// </summary>
        public static void CreateUpdateNoggingsMetalOrCutHoles(NoggingsManager nm, FramePolygon framePolygon, Document doc, TotalFrame frame, FramingHost frameHost, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, bool isCutOpenings, FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {

            try
            {
                // Configuration type for this frame, given to every manager constructor below.
                var fc = nm.Settings.Settings.GetConfigurationType(frame);
                // Any nonzero placement type switches both arrays to diagonal noggings, whatever
                // the per-array attach settings say.
                var isDiagonal = nm.Settings.Settings.DiagonalSettings.PlacementType != 0;

                TwoArrayNoggingsManager nogginsUpper = null;
                TwoArrayNoggingsManager nogginsLower = null;

                if (isDiagonal)
                {

                    nogginsUpper = new DiagonalTwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, fc);

                    nogginsUpper.InitData(
                        wallsProfile,
                        openingBoxes,
                        openingBoxesRealHeight,
                        framingUpdater._frameManager,
                        framingUpdater,
                        null,
                        null,
                        null,
                        false,
                        false);

                    // In diagonal mode the upper and lower managers are the same object. The inner
                    // updater therefore receives it twice, once as array 1 and once as array 2.
                    nogginsLower = nogginsUpper;
                }
                else
                {
                    // True when array 1 is not attached to the top or bottom plate side. In that
                    // case array 1 gets a straight manager, otherwise an inclined one.
                    var a1 = !nm.Settings.Settings.Array1.AttachToTopBottomPlateSide;
                    // Same test for array 2, which drives the lower manager.
                    var a2 = !nm.Settings.Settings.Array2.AttachToTopBottomPlateSide;

                    if (a1)
                    {
                        nogginsUpper = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, fc);
                        // The trailing three nulls and two false flags are identical in every
                        // InitData call here, so only the manager type differs between branches.
                        nogginsUpper.InitData(
                            wallsProfile,
                            openingBoxes,
                            openingBoxesRealHeight,
                            framingUpdater._frameManager,
                            framingUpdater,
                            null,
                            null,
                            null,
                            false,
                            false);

                    }

                    else
                    {
                        //CREATE INCLINED NOGGING UPPER
                        nogginsUpper = new DiagonalTwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, fc);
                        // The inclined manager is used when array 1 is attached to a plate side.
                        nogginsUpper.InitData(
                            wallsProfile,
                            openingBoxes,
                            openingBoxesRealHeight,
                            framingUpdater._frameManager,
                            framingUpdater,
                            null,
                            null,
                            null,
                            false,
                            false);
                    }

                    // Mirrors the upper choice, but for array 2.
                    if (a2)
                    {
                        nogginsLower = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, fc);
                        nogginsLower.InitData(
                            wallsProfile,
                            openingBoxes,
                            openingBoxesRealHeight,
                            framingUpdater._frameManager, framingUpdater,
                            null,
                            null,
                            null,
                            false,
                            false);

                    }
                    else
                    {
                        //CREATE INCLINED NOGGING LOWER
                        nogginsLower = new DiagonalTwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, fc);
                        // The inclined manager is used when array 2 is attached to a plate side.
                        nogginsLower.InitData(
                            wallsProfile,
                            openingBoxes,
                            openingBoxesRealHeight,
                            framingUpdater._frameManager,
                           framingUpdater,
                           null,
                           null,
                           null,
                           false,
                           false);
                    }


                }


                // Upper manager is processed as array 1.
                NoggingsUpdater.CreateUpdateNoggngsInner(nogginsUpper, nm, doc, frame, frameHost, framingUpdater, isCutOpenings, 1, verticalSymbol, openingBoxesFromElements);

                // Lower manager is processed as array 2. If an exception is thrown during the
                // upper call, this line is skipped because both calls share one try block.
                NoggingsUpdater.CreateUpdateNoggngsInner(nogginsLower, nm, doc, frame, frameHost, framingUpdater, isCutOpenings, 2, verticalSymbol, openingBoxesFromElements);

            }
            catch { }


        }
    }





}
