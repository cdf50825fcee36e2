/*
 * Turns Revit elements into dimensions and text notes in a view, along two paths. For a set of
 * elements, MeasureElements has a factory build a SystemMeasurementInfo and the measurer measures
 * each of its infos. ManageMeasurements then merges grid and level references, joins measurements
 * by direction and element position into one MeasurementManager and adds totals, and dimensions
 * and optional text notes are created from what that manager holds. For a single element,
 * MeasureElement measures its outside faces and openings, and the public CreateDimensions offsets
 * them with MeasurementSorter instances and dimensions them. Both paths share the BaseOffset and
 * Offset properties, the view and document providers, and the parallel-vector comparer behind
 * IsVertical and IsHorizontal; because Measure is lazy, nothing is joined until dimension creation
 * enumerates it, so text notes can only be made after the dimensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils.DimensionsUtils;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Manager;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Service;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;
using ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters;
using ZenveFen.WorkshopDrawings.Model;
using ZenveFen.WorkshopDrawings.TextNote;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;
using Reference = Autodesk.Revit.DB.Reference;
using TextNoteType = Autodesk.Revit.DB.TextNoteType;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers {
    /// <summary>
    /// Keeps the measurer, dimensioner and providers it gets at construction and builds a new
    /// MeasurementManager on each public call, except where the caller passes one in.
    /// </summary>
    public class ElementMeasurerGeneric {
        /// <summary>
        /// Supplies the right and up directions that decide every IsVertical and IsHorizontal test
        /// and that seed the manager built in MeasureElements.
        /// </summary>
        private IMeasurer _measurer;
        /// <summary>
        /// Only the public CreateDimensions uses this dimensioner; the private overload makes a new
        /// Dimensioner for each measurement instead.
        /// </summary>
        private IDimensioner _dimensioner;
        private IProvider<View> _viewProvider;
        private IEqualityComparer<XYZ> _parallelVectorEqualityComparer;
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        /// <summary>
        /// Asked at each use rather than cached, so element lookups, dimension creation and note
        /// formulas all use the document the provider returns at that moment.
        /// </summary>
        private readonly IProvider<Document> _docProvider;
        /// <summary>
        /// Writes each measurement's MeasurementSettingsFromDimensionConfig onto its Revit
        /// Dimension once the private CreateDimensions has created it.
        /// </summary>
        private readonly IValueSetter<Dimension, MeasurementSettingsFromDimensionConfig> _dimesnionSettingsPersister = new DimensionSettingsPersister();
        private IDictionary<IncludeElementsForMeasure, IFilter<ElementWithFaceMeasure>> _elementMeasuresToIncludeMap;

        /// <summary>
        /// Passed as the first value of the sorter in MeasureElements and doubled as the extra
        /// distance for totals in the element path, where the face chains use the rule's BaseOffset
        /// instead.
        /// </summary>
        public double BaseOffset { get; set; }
        /// <summary>
        /// Passed as the second sorter value in both paths and negated for the opening sorter.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Unlike the four-argument constructor, these setters refuse null.
        /// </summary>
        public IMeasurer Measurer {
            get => _measurer;
            set {
                if ( value == null )
                    throw new ArgumentNullException( "Dimensioner cannot be null" );
                _measurer = value;
            }
        }

        public IDimensioner Dimensioner {
            get => _dimensioner;
            set {
                if ( value == null )
                    throw new ArgumentNullException( "Dimensioner cannot be null" );
                _dimensioner = value;
            }
        }

        /// <summary>
        /// Asked again on every call, so a new provider takes effect on the next call, while the
        /// measurer keeps the view it was built with.
        /// </summary>
        public IProvider<View> ViewProvider {
            get => _viewProvider;
            set {
                if ( value == null )
                    throw new ArgumentNullException( "Dimensioner cannot be null" );
                _viewProvider = value;
            }
        }

        /// <summary>
        /// The measurer is built for the view returned here, during construction, while the
        /// separate ActiveViewProvider instance stored as ViewProvider is asked again on every
        /// later call.
        /// </summary>
        public ElementMeasurerGeneric( UIDocument uiDoc ) : this( new Measurer( new ActiveViewProvider( uiDoc ).Provide() ),
                                                                         new Dimensioner( uiDoc.Document.Create ),
                                                                         new ActiveViewProvider( uiDoc ),
                                                                         new QuickProvider<Document>( uiDoc.Document ) ) {
        }

        /// <summary>
        /// viewProvider.Provide() runs once here for the measurer; replacing ViewProvider later
        /// does not change the view object the measurer was given.
        /// </summary>
        public ElementMeasurerGeneric( UIDocument uiDoc, IProvider<View> viewProvider ) : this( new Measurer( viewProvider.Provide() ),
                                                                                                       new Dimensioner( uiDoc.Document.Create ),
                                                                                                       viewProvider,
                                                                                                       new QuickProvider<Document>( uiDoc.Document ) ) {
        }

        /// <summary>
        /// Arguments are stored without the null checks the properties perform.
        /// </summary>
        public ElementMeasurerGeneric( IMeasurer measurer, IDimensioner dimensioner, IProvider<View> viewProvider, IProvider<Document> docProvider ) {
            _measurer = measurer;
            _dimensioner = dimensioner;
            _viewProvider = viewProvider;
            _docProvider = docProvider;
            // Initialize sets BaseOffset and Offset to 1, so any other values have to be set after
            // construction.
            Initialize();
        }

        /// <summary>
        /// Uses the view scale and the current BaseOffset and Offset to build a fresh manager for
        /// each call.
        /// </summary>
        public IList<Dimension> MeasureElements( IEnumerable<Element> elements, IFactory<SystemMeasurementInfo, IEnumerable<Element>> elementMeasureBuilder, out IList<TextNote> textNotes ) {
            // The view is read here only for its scale; the overload below reads it again for
            // dimension creation.
            var view = _viewProvider.Provide();
            var scale = view.Scale;
            // The manager's directions come from the measurer rather than the view, unlike the
            // manager built in the public CreateDimensions.
            var measurementManager = new MeasurementManager( _measurer.RightDirection, _measurer.UpDirection,
                                                     new MeasurementSorter( BaseOffset, Offset, scale ) );
            return MeasureElements( elements, elementMeasureBuilder, measurementManager, out textNotes );
        }
        
        /// <summary>
        /// Lets the caller supply the manager, and with it the sorter; the manager is filled during
        /// this call, and CreateTextNotes reads it afterwards.
        /// </summary>
        public IList<Dimension> MeasureElements( IEnumerable<Element> elements, IFactory<SystemMeasurementInfo, IEnumerable<Element>> elementMeasureBuilder, MeasurementManager measurementManager, out IList<TextNote> createdTextNotes, bool createTextNotes = true ) {
            var view = _viewProvider.Provide();
            // Nothing runs yet: Measure is lazy, so the factory, the measuring and the joining all
            // happen when CreateDimensions enumerates it below, and that is also when
            // measurementManager gets filled.
            var measurments = Measure( elements, elementMeasureBuilder, measurementManager);
            // Only measurements with more than one segment become dimensions, since a dimension
            // needs at least two references.
            var createdDimensions = CreateDimensions( measurments.Where( m => m.Measurement.MeasureSegments.Count > 1 ), view );
            // CreateTextNotes must come after CreateDimensions because it reads the bounds of
            // measurementManager, which holds measurements only once the lazy Measure has run;
            // either branch assigns a non-null list to the out parameter.
            if ( createTextNotes )
                createdTextNotes = CreateTextNotes( measurementManager, createdDimensions );
            else
                createdTextNotes = new List<TextNote>();
            // Only the Revit dimensions are returned; each one's pairing with its DimensionMeasure
            // is kept only long enough to create the notes.
            return createdDimensions.Select( x => x.Item1 ).ToList();
        }

        /// <summary>
        /// Text notes are created per dimension only when the measurement has note text and its
        /// settings allow notes. A failure for one note skips that note, and any failure outside
        /// that returns the notes made so far.
        /// </summary>
        private IList<TextNote> CreateTextNotes( MeasurementManager measurementManager, List<Tuple<Dimension, DimensionMeasure>> createdDimensions ) {
            IList<TextNote> createdTextNotes = new List<TextNote>();
            try {
                if ( createdDimensions.Any() ) {
                    // Computed once from the whole manager, so every note in this call is placed
                    // against the same extent.
                    var extentBounds = measurementManager.GetBoundOfMesurement();
                    // One formula evaluator, built from the current document, serves every note of
                    // this call.
                    var formulaConverter = new TextNoteFormuleEvaluatorFactory(_docProvider.Provide()).Create();
                
                    foreach ( var item in createdDimensions ) {
                        // Measurements without note text are skipped before their settings are
                        // read, so those settings are never touched for them.
                        if ( item.Item2.Measurement?.TextNoteText != null ) {
                            if ( item.Item2.Measurement.MainTextNoteSettings.TextNoteSettings.CreateTextNotes ) {
                                try {
                                    // The note type is looked up again by id in the current
                                    // document; if that element is not a TextNoteType, the cast
                                    // gives null and that null is passed on to the note manager.
                                    var textType = _docProvider.Provide().GetElement( item.Item2.Measurement.MainTextNoteSettings.TextNoteSettings.TextNoteType.Id ) as TextNoteType;
                                    // A separate note manager is built for each dimension, using
                                    // that measurement's own note settings but the shared extent
                                    // and evaluator.
                                    var manager = new TextNoteManagerSmartDimensions(extentBounds, textType, _viewProvider.Provide(), item.Item2.Measurement.MainTextNoteSettings.TextNoteSettings, formulaConverter);
                                    // The note is placed relative to the created dimension, on the
                                    // side the measurement records as its simplified position,
                                    // using the measurement's formula and note text.
                                    var textNote = manager.CreateTextNotesSmartDimensions(item.Item1, item.Item2.Measurement.SimplifiedDimensionPositionOnSide, item.Item2.Measurement.MainTextNoteSettings.Formula, item.Item2.Measurement.TextNoteText);
                                    // A null result is not added, so the list holds only notes
                                    // that were actually created.
                                    if (textNote != null)
                                        createdTextNotes.Add(textNote);
                                }
                                catch ( Exception ) {
                                }
                            }
                        }
                    }
                }
            }
            catch ( Exception ) {
            }
            return createdTextNotes;
        }

        public IList<Dimension> MeasureElement( Element element ) {
            // Only BaseOffset is copied into the new rule; every other rule setting keeps its
            // default.
            return MeasureElement( element, new ElementMeasureRule { BaseOffset = BaseOffset } );
        }

        /// <summary>
        /// Returns an empty list when the element has no outside faces in the view. Openings are
        /// measured apart and offset the other way, using negated base offset and offset.
        /// </summary>
        public IList<Dimension> MeasureElement( Element element, ElementMeasureRule rule ) {
            // Read once and used for the faces, the openings and both sorters' scale.
            View view = _viewProvider.Provide();
            IList<FaceAndTransfom> openingFaceAndTransfoms = null;
            // The opening faces come back through the out parameter of the same call, so they too
            // are found only in this view.
            var outsideFaces = element.OutsideFaces( out openingFaceAndTransfoms, view );
            // With no outside faces, the openings are not measured either.
            if ( outsideFaces.Count == 0 ) {
                return new List<Dimension>();
            }
            // Face chains use the rule's BaseOffset with this instance's Offset. For example, with
            // a rule BaseOffset of 2 and an Offset of 1 the sorter gets 2 and 1, and with an
            // opening BaseOffset of 3 the opening sorter gets -3 and -1.
            var sideSorter = new MeasurementSorter( rule.BaseOffset, Offset, view.Scale );
            var openingSideSorter = new MeasurementSorter( -rule.OpeningSettings.BaseOffset, -Offset, view.Scale );
            // Outside faces are measured joined, with the element and the rule, while the openings
            // below are measured from their faces alone.
            var measurementFaceFaceAndOpenings = _measurer.MeasureFacesJoined( outsideFaces, element, rule );
            var dims = CreateDimensions( measurementFaceFaceAndOpenings, view, sideSorter, rule );
            if ( rule.OpeningSettings.IncludeOpenings ) {
                if ( dims == null )
                    dims = new List<Dimension>();
                var measurementOpenings = _measurer.MeasureFaces( openingFaceAndTransfoms );
                // Opening dimensions are appended after the face dimensions, in one list.
                dims.AddRange( CreateDimensions( measurementOpenings, view, openingSideSorter, rule ) );
            }
            return dims;
        }

        /// <summary>
        /// Lazily yields first every measurement held by the manager, then the totals. All joining
        /// and total computing runs when enumeration starts, and enumerating twice repeats the
        /// whole pass over the same infos.
        /// </summary>
        private IEnumerable<DimensionMeasure> Measure( IEnumerable<Element> elements, IFactory<SystemMeasurementInfo, IEnumerable<Element>> elementMeasuresFactory, MeasurementManager measurementManager) {
            // The factory runs again on each enumeration, so every pass builds a new
            // SystemMeasurementInfo from the same elements.
            var systemMeasure = elementMeasuresFactory.Create(elements);
            // Infos are measured in the order the system gives them, and that order later decides
            // which info becomes each joiner's representative.
            foreach (var measureInfo in systemMeasure.MeasureInfos) {
                // Each info carries its own strategy, join strategy and element comparer, so infos
                // in one system can be measured in different ways.
                var measurements = _measurer.Measure(measureInfo.Measurables, measureInfo.WholeSystem, measureInfo.MeasurementStrategy, measureInfo.MeasurementJoinStrategy, measureInfo.ElementEqualityComparer);
                // The info's settings are copied onto every measurement so that, once joining
                // mixes measurements from different infos, each still carries its own dimension
                // type and note settings.
                measurements.ForEachExt(m => {
                    m.DimensionType = measureInfo.DimensionType;
                    m.TextNoteText = measureInfo.TextNoteText;
                    m.MainTextNoteSettings = measureInfo.MainTextNoteSettings;
                    m.DontAddReferencesFromTotalMeasurements = measureInfo.DontAddReferencesFromTotalMeasurements;
                    // The fifth argument is false for ordinary measurements and true for the
                    // totals built in GetTotalMeasurements; the last argument carries the info's
                    // join flag.
                    m.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(measureInfo.VerticalSide, measureInfo.HorizontalSide, measureInfo.TextNoteText, measureInfo.MainTextNoteSettings,false, measureInfo.JoinMeasures);
                    // Counts segments plus duplicate references, before any joining changes the
                    // segment count.
                    m.MeasurementSettingsFromDimensionConfig.TotalMeasuredElementWithoutTotal = m.TotalSegements + m.DuplicateReferences.Count;
                });
                // Stored on the info because ManageMeasurements reads info.Measurements rather
                // than this local list.
                measureInfo.Measurements.AddRange(measurements);
            }
            // ManageMeasurements fills the manager and registers its totals, so
            // GetTotalMeasurements has to run after it.
            ManageMeasurements( measurementManager, systemMeasure );
            var totalMeasurements = GetTotalMeasurements( measurementManager, systemMeasure );
            // AllMeasurements is yielded here, whereas the public CreateDimensions uses
            // UniqueMeasurements; the totals come last, so their dimensions are created after all
            // the others.
            foreach ( var dimensionMeasure in measurementManager.AllMeasurements.Select( m => new DimensionMeasure( m, m.DimensionType ) ) )
                yield return dimensionMeasure;
            foreach ( var dimensionMeasure in totalMeasurements.Select( m => new DimensionMeasure( m, m.DimensionType ) ) )
                yield return dimensionMeasure;
        }

        /// <summary>
        /// Builds the dimensions for one element: horizontal and vertical totals are added and
        /// placed by the rule's sides, except sloped structural framing, which keeps its own
        /// direction. Face measurements with at most one segment are not dimensioned.
        /// </summary>
        public List<Dimension> CreateDimensions( FacesMeasurement faceMeasurement, View view, MeasurementSorter sideSorter, ElementMeasureRule rule ) {
            // Stays 0 when the dimensioner has no dimension type, and then offsets use no snap
            // distance.
            double snapDist = 0;
            Maybe<Autodesk.Revit.DB.DimensionType>.Some( _dimensioner.DimensionType ).Do(
                d => {
                    // The snap distance of the dimensioner's type is applied in every
                    // OffsetDimension call below.
                    snapDist = d.GetSnapDistance();
                });
            // This manager uses the view's directions and the given sorter, and it exists only for
            // this call.
            var measurementManager = new MeasurementManager( view.RightDirection, view.UpDirection, sideSorter );
            measurementManager.AddTotal( faceMeasurement.TotalHorizontal );
            measurementManager.AddTotal( faceMeasurement.TotalVertical );
            // Totals on sloped structural framing are not moved to the rule's sides; they are
            // offset along their own direction further down.
            if (faceMeasurement.TotalHorizontal != null && !faceMeasurement.TotalHorizontal.IsSlopedStrFraming())
                measurementManager.MoveToSide( faceMeasurement.TotalHorizontal, rule.VerticalTotalDimensionSide, rule.HorizontalTotalDimensionSide );
            if (faceMeasurement.TotalVertical != null && !faceMeasurement.TotalVertical.IsSlopedStrFraming())
                measurementManager.MoveToSide( faceMeasurement.TotalVertical, rule.VerticalTotalDimensionSide, rule.HorizontalTotalDimensionSide );
            // Copied to a list so that the offset pass and the filter below work on the same
            // objects.
            var measurements = faceMeasurement.Measurements?.ToList();
            if (measurements != null) {
                measurements.ForEachExt(m => {
                    // Every measurement is offset, including those with a single segment that the
                    // next step leaves out.
                    sideSorter.OffsetDimension(m, snapDist);
                });

                // A measurement needs more than one segment to be added, since a dimension needs
                // at least two references.
                measurementManager.AddRange(
                measurements.Where( m => m.TotalSegements > 1 )
            );
            }
            // A total is added only when the rule asks for it and it has at least one segment; a
            // null total makes the comparison false, so it is skipped.
            if ( rule.MeasureVerticalTotal ) {
                if ( faceMeasurement.TotalVertical?.TotalSegements > 0 ) {
                    // With Left, the vertical total is offset against the view's right direction;
                    // with any other side, along it.
                    var dir = rule.VerticalTotalDimensionSide == HorizontalDirection.Left ? -view.RightDirection : view.RightDirection;
                    // The TotalHorizontal check is used on both branches; for sloped framing the
                    // offset direction is chosen from the real measurement direction, or its
                    // perpendicular for the horizontal total.
                    if (faceMeasurement.TotalHorizontal.IsSlopedStrFraming()) {
                        dir = VectorUtils.PickVector(faceMeasurement.TotalHorizontal.RealMeasurementDirectionInSlopedStrFraming, dir);
                    }
                    // Totals are pushed twice the base offset out so they sit beyond the chains of
                    // single elements.
                    sideSorter.OffsetDimension( faceMeasurement.TotalVertical, dir, snapDist, 2*BaseOffset);
                    measurementManager.Add( faceMeasurement.TotalVertical );
                }
            }
            if ( rule.MeasureHorizontalTotal ) {
                if ( faceMeasurement.TotalHorizontal?.TotalSegements > 0 ) {
                    // With Bottom, the horizontal total is offset against the view's up direction;
                    // with any other side, along it.
                    var dir = rule.HorizontalTotalDimensionSide == VerticalDirection.Bottom ? -view.UpDirection : view.UpDirection;
                    // For sloped framing, PickVector chooses between the perpendicular to the real
                    // measurement direction and the default view direction.
                    if (faceMeasurement.TotalHorizontal.IsSlopedStrFraming()) {
                        dir = VectorUtils.PickVector(faceMeasurement.TotalHorizontal.PerpendicularToRealMeasurementDirectionInSlopedStrFraming, dir);
                    }
                    sideSorter.OffsetDimension( faceMeasurement.TotalHorizontal, dir, snapDist, 2*BaseOffset);
                    measurementManager.Add( faceMeasurement.TotalHorizontal );
                }
            }
            // Only the manager's unique measurements are dimensioned and null results are dropped,
            // so the list can be shorter than the number of measurements added.
            return measurementManager.UniqueMeasurements.Select( m => _dimensioner.CreateDimension( view, m ) ).Where( d => d != null ).ToList();
        }

        /// <summary>
        /// Each measurement gets its own dimensioner so the dimension type set from that
        /// measurement does not carry over to the next. Dimensions that come back null are dropped
        /// before the settings are written onto the created dimensions.
        /// </summary>
        private List<Tuple<Dimension, DimensionMeasure>> CreateDimensions( IEnumerable<DimensionMeasure> measurements, View view ) {
            IDimensioner dimensioner;
            // Read once and shared by every dimensioner made in this call.
            var doc = _docProvider.Provide();
            var result = new List<Tuple<Dimension, DimensionMeasure>>();
            foreach ( var item in measurements ) {
                dimensioner = new Dimensioner(doc.Create);
                // When the measurement has no dimension type, the new dimensioner keeps its
                // default type.
                item.DimensionType.Do(  
                    d => {
                        // The type is read again by id from the current document; an element that
                        // is not a dimension type gives null.
                        dimensioner.DimensionType = doc.GetElement( d.Id ) as Autodesk.Revit.DB.DimensionType;
                    });
                // When this is called from MeasureElements, enumerating the measurements here is
                // what runs the lazy Measure.
                var dimension = dimensioner.CreateDimension( view, item.Measurement );
                if ( dimension != null )
                    result.Add( new Tuple<Dimension, DimensionMeasure>( dimension, item ) );
            }
            
            // Settings are written only after every dimension exists, in the order the dimensions
            // were created.
            result.ForEach(dim => {
                // A pair without a measurement passes null settings to the persister.
                _dimesnionSettingsPersister.SetValue(dim.Item1, dim.Item2?.Measurement?.MeasurementSettingsFromDimensionConfig);
            });
            return result;
        }

        /// <summary>
        /// Fills the manager for a whole system in a fixed order: totals, grid and level merging,
        /// joining across tabs, the direction joiners, infos without joining, diagonal offsets and
        /// finally joining everything to the totals.
        /// </summary>
        private void ManageMeasurements( MeasurementManager manager, SystemMeasurementInfo systemMeasure ) {
            // The eight joiners pair the element's position in the view (horizontal, vertical,
            // section or diagonal) with the direction of its measurements; each joiner joins only
            // the groups added to it.
            var horizontalElementHorizontalMeasurementsJoiner = new MeasurementsJoiner();
            var verticalElementVerticalMeasurementsJoiner = new MeasurementsJoiner();
            
            var verticalElementHorizontalMeasurementsJoiner = new MeasurementsJoiner();
            var horizontalElementVerticalMeasurementsJoiner = new MeasurementsJoiner();

            var sectionElementVerticalMeasurementsJoiner = new MeasurementsJoiner();
            var sectionElementHorizontalMeasurementsJoiner = new MeasurementsJoiner();
            
            var diagonalElementVerticalMeasurementsJoiner = new MeasurementsJoiner();
            var diagonalElementHorizontalMeasurementsJoiner = new MeasurementsJoiner();
            
            // Attaches diagonal measurements of infos without joining to their hosts, in the view
            // returned here.
            var diagonalJoiner = new MeasurementJoinerToHost(_viewProvider.Provide());
            
            // Totals come from every total measurable, including ones whose info has no
            // measurements. Empty totals are skipped so the manager never gets a zero-segment
            // total.
            systemMeasure.TotalMeasurables.ForEachExt( measurable => {
                var hor = measurable.GetHorizontalTotal();
                var ver = measurable.GetVerticalTotal();
                if ( hor.TotalSegements > 0 )
                    manager.AddTotal( hor );
                if ( ver.TotalSegements > 0 )
                    manager.AddTotal( ver );
            });

            // An info counts as grid or level by its first measurable alone; an info with no
            // measurables matches neither list.
            var gridMeasures = systemMeasure.MeasureInfos.FindAll(info =>
                info.Measurables.FirstOrDefault()?.Element is Grid).ToList();
            var levelMeasures = systemMeasure.MeasureInfos.FindAll(info =>
                info.Measurables.FirstOrDefault()?.Element is Level).ToList();

            // Grid and level references are merged into the first non-empty measurement's siblings
            // before joining, so the later joiners see the combined references.
            systemMeasure.MeasureInfos.Where(info => info.IncludeToMeasureSettings?.HasIncludes() ?? false).ForEachExt(info => {
                // The first non-empty measurement only chooses the direction in JoinTo; every
                // non-empty measurement of the info receives the references.
                var first = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0);
                if ( first != null ) {
                    // Grids are merged before levels, and both can be merged into the same info.
                    if ( info.IncludeToMeasureSettings.IncludeGrids && gridMeasures.Any() )
                        JoinTo(first, info, gridMeasures);
                    if ( info.IncludeToMeasureSettings.IncludeLevels && levelMeasures.Any() )
                        JoinTo(first, info, levelMeasures);
                }
            });

            // Must run after the grid/level merge and before the per-direction joining below,
            // since it reads and changes the same measurement infos.
            new JoinSameRuleDifferentTabsOnRespectiveSides( this,  manager).Join( systemMeasure );

            // Each representative stays null until an info reaches its joiner, so a joiner that
            // stays empty keeps a null representative.
            MeasurementInfo verticalElementVerticalMeasurementInfo = null;
            MeasurementInfo horizontalElementHorizontalMeasurementInfo = null;
            
            MeasurementInfo horizontalElementVerticalMeasurementInfo = null;
            MeasurementInfo verticalElementHorizontalMeasurementInfo = null;
            
            MeasurementInfo sectionElementHorizontalMeasurementInfo = null;
            MeasurementInfo sectionElementVerticalMeasurementInfo = null;
            
            MeasurementInfo diagonalElementHorizontalMeasurementInfo = null;
            MeasurementInfo diagonalElementVerticalMeasurementInfo = null;
            
            bool totalMeasureExists = false;
            
            // Decides the order the joined groups are added in: the first join-enabled info with a
            // non-empty measurement settles it, a vertical element setting the flag and a
            // horizontal element stopping the scan without it. Infos in other positions are
            // skipped until one of those two is found.
            foreach (var item in systemMeasure.MeasureInfos.Where(info => info.JoinMeasures)) {
                // Infos whose measurements are all empty are passed over and cannot decide the
                // order.
                var first = item.Measurements.FirstOrDefault(m => m.TotalSegements > 0);
                if (first != null) {
                    // For example, join-enabled infos in the order section, vertical, horizontal
                    // set the flag at the vertical one, while the order horizontal, vertical
                    // leaves it false.
                    if (item.ElementPositionInView == ElementViewType.Vertical) {
                        totalMeasureExists = true;
                        break;
                    }
                    if (item.ElementPositionInView == ElementViewType.Horizontal) {
                        break;
                    }
                }
            }
            
            // These two lists hold back grid and level infos in sections, and part or column
            // infos, until the framing joiners are filled.
            List<MeasurementInfo> gridOrLevelJoinedMeasurementInfo = new List<MeasurementInfo>();
            
            List<MeasurementInfo> partsJoinedMeasurementInfo = new List<MeasurementInfo>();
            
            // Sorts each join-enabled info into one of eight joiners by measurement direction and
            // by how the element lies in the view. The first info reaching a joiner becomes its
            // representative, and later AddJoinedMeasurements calls use that info's dimension
            // type, sides and reference-trimming rule for the whole joined group.
            systemMeasure.MeasureInfos.Where(info => info.JoinMeasures).ForEachExt(info => {
                var first = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0);
                if (first != null) {
                    // The direction comes only from the first non-empty measurement. A
                    // join-enabled info whose direction is neither vertical nor horizontal reaches
                    // no joiner here, and the loop for infos without joining does not take it
                    // either.
                    if (IsVertical(first.OrderDirection)) {
                        // Part and column infos are held back and handled after the framing
                        // joiners are filled, because they may only join groups that already
                        // exist.
                        if (info.Measurables.FirstOrDefault()?.Element is Part || ElementGroupingByMeasureConfig.IsColumn(info.Measurables.FirstOrDefault()?.Element)) {
                            partsJoinedMeasurementInfo.Add(info);
                        } else if((info.Measurables.FirstOrDefault()?.Element is Grid || info.Measurables.FirstOrDefault()?.Element is Level) && info.ElementPositionInView == ElementViewType.Section) {
                            gridOrLevelJoinedMeasurementInfo.Add(info);
                        }else {
                            if (info.ElementPositionInView == ElementViewType.Vertical) {
                                if (verticalElementVerticalMeasurementInfo == null) {
                                    verticalElementVerticalMeasurementInfo = info;
                                }
                                // Only measurements with segments are grouped, the same filter
                                // that chose the measurement deciding the direction.
                                verticalElementVerticalMeasurementsJoiner.AddGroup(
                                    info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            } else if (info.ElementPositionInView == ElementViewType.Horizontal) {
                                if (horizontalElementVerticalMeasurementInfo == null) {
                                    horizontalElementVerticalMeasurementInfo = info;
                                }
                                horizontalElementVerticalMeasurementsJoiner.AddGroup(
                                    info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            } else if (info.ElementPositionInView == ElementViewType.Section) {
                                if (sectionElementVerticalMeasurementInfo == null) {
                                    sectionElementVerticalMeasurementInfo = info;
                                }
                            
                                sectionElementVerticalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            } else if (info.ElementPositionInView == ElementViewType.Diagonal) {
                                if (diagonalElementVerticalMeasurementInfo == null) {
                                    diagonalElementVerticalMeasurementInfo = info;
                                }
                            
                                diagonalElementVerticalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                        
                        }
                    }
                    else if (IsHorizontal(first.OrderDirection)) {
                        if (info.Measurables.FirstOrDefault()?.Element is Part || ElementGroupingByMeasureConfig.IsColumn(info.Measurables.FirstOrDefault()?.Element)) {
                            partsJoinedMeasurementInfo.Add(info);
                        } else if((info.Measurables.FirstOrDefault()?.Element is Grid || info.Measurables.FirstOrDefault()?.Element is Level) && info.ElementPositionInView == ElementViewType.Section) {
                            gridOrLevelJoinedMeasurementInfo.Add(info);
                        }
                        else {
                            if (info.ElementPositionInView == ElementViewType.Horizontal) {
                                if (horizontalElementHorizontalMeasurementInfo == null) {
                                    horizontalElementHorizontalMeasurementInfo = info;
                                }
                                horizontalElementHorizontalMeasurementsJoiner.AddGroup(
                                    info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            } else if (info.ElementPositionInView == ElementViewType.Vertical) {
                                if (verticalElementHorizontalMeasurementInfo == null) {
                                    verticalElementHorizontalMeasurementInfo = info;
                                }
                                verticalElementHorizontalMeasurementsJoiner.AddGroup(
                                    info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            } else if (info.ElementPositionInView == ElementViewType.Section) {
                                if (sectionElementHorizontalMeasurementInfo == null) {
                                    sectionElementHorizontalMeasurementInfo = info;
                                }
                        
                                sectionElementHorizontalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            } else if (info.ElementPositionInView == ElementViewType.Diagonal) {
                                if (diagonalElementHorizontalMeasurementInfo == null) {
                                    diagonalElementHorizontalMeasurementInfo = info;
                                }
                            
                                diagonalElementHorizontalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                        
                        }
                    }
                }
            });
                
            // Parts and columns never form a joiner group of their own; they are added only to
            // joiners that already hold groups from framing elements in the same direction. A part
            // whose direction has no framing group is left out of every joiner here.
            foreach ( var item in partsJoinedMeasurementInfo ) {
                var measurement = item.Measurements.FirstOrDefault( m => m.TotalSegements > 0 );
                if ( measurement != null ) {
                    if ( IsVertical( measurement.OrderDirection ) ) {
                        // A vertical part can join several joiners in turn (horizontal-element,
                        // then section, then vertical-element) and adds the same measurements to
                        // each.
                        if (horizontalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if ( horizontalElementVerticalMeasurementInfo == null )
                                horizontalElementVerticalMeasurementInfo = item;
                            horizontalElementVerticalMeasurementsJoiner.AddGroup(item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (sectionElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if ( sectionElementVerticalMeasurementInfo == null )
                                sectionElementVerticalMeasurementInfo = item;
                            sectionElementVerticalMeasurementsJoiner.AddGroup(item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }
                        
                        if (verticalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if ( verticalElementVerticalMeasurementInfo == null )
                                verticalElementVerticalMeasurementInfo = item;
                            verticalElementVerticalMeasurementsJoiner.AddGroup(item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }
                    }
                    else if ( IsHorizontal( measurement.OrderDirection ) ) {
                        if (verticalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if ( verticalElementHorizontalMeasurementInfo == null )
                                verticalElementHorizontalMeasurementInfo = item;
                            verticalElementHorizontalMeasurementsJoiner.AddGroup(item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (sectionElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if ( sectionElementHorizontalMeasurementInfo == null )
                                sectionElementHorizontalMeasurementInfo = item;
                            sectionElementHorizontalMeasurementsJoiner.AddGroup(item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (horizontalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if ( horizontalElementHorizontalMeasurementInfo == null )
                                horizontalElementHorizontalMeasurementInfo = item;
                            horizontalElementHorizontalMeasurementsJoiner.AddGroup(item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }
                    }
                }
            }
            
            // Grid and level measurements in a section join horizontal-element or vertical-element
            // groups first. They fall back to the section joiner only when neither that joiner nor
            // the opposite-element joiner holds a group, so a grid is never joined to a section
            // group alone while framing groups exist.
            foreach ( var item in gridOrLevelJoinedMeasurementInfo ) {
                var measurement = item.Measurements.FirstOrDefault( m => m.TotalSegements > 0 );
                if ( measurement != null ) {
                    // Worked case: a vertical grid in a section joins the horizontal-element
                    // joiner when that joiner has groups, and also joins the section joiner when
                    // that one has groups. When both are empty, it starts the section joiner alone
                    // and becomes its representative. The vertical-element joiner is never tried.
                    if ( IsVertical( measurement.OrderDirection ) ) {
                        if (horizontalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if ( horizontalElementVerticalMeasurementInfo == null )
                                horizontalElementVerticalMeasurementInfo = item;
                            horizontalElementVerticalMeasurementsJoiner.AddGroup(item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }
                        

                        if (item.ElementPositionInView == ElementViewType.Section)
                        {
                            if (sectionElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                            {
                                if ( sectionElementVerticalMeasurementInfo == null )
                                    sectionElementVerticalMeasurementInfo = item;
                                sectionElementVerticalMeasurementsJoiner.AddGroup(
                                    item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                            else if (!horizontalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                            {
                                if ( sectionElementVerticalMeasurementInfo == null )
                                    sectionElementVerticalMeasurementInfo = item;
                                sectionElementVerticalMeasurementsJoiner.AddGroup(
                                    item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                        }
                        
                    }
                    else if ( IsHorizontal( measurement.OrderDirection ) ) {
                        if (verticalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if ( verticalElementHorizontalMeasurementInfo == null )
                                verticalElementHorizontalMeasurementInfo = item;
                            verticalElementHorizontalMeasurementsJoiner.AddGroup(item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (item.ElementPositionInView == ElementViewType.Section)
                        {
                            if (sectionElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                            {
                                if ( sectionElementHorizontalMeasurementInfo == null )
                                    sectionElementHorizontalMeasurementInfo = item;
                                sectionElementHorizontalMeasurementsJoiner.AddGroup(
                                    item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                            else if (!verticalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                            {
                                if ( sectionElementHorizontalMeasurementInfo == null )
                                    sectionElementHorizontalMeasurementInfo = item;
                                sectionElementHorizontalMeasurementsJoiner.AddGroup(
                                    item.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                        }
                        
                    }
                }
            }
            
            // The two branches add the same eight joiners and differ only in order;
            // vertical-element joiners go first when the first deciding info belonged to a
            // vertical element, horizontal-element joiners first otherwise. The manager receives
            // them in this order, so reordering these calls can change the result.
            if(totalMeasureExists ){
                AddJoinedMeasurements( manager, verticalElementVerticalMeasurementsJoiner, verticalElementVerticalMeasurementInfo );
                AddJoinedMeasurements( manager, horizontalElementVerticalMeasurementsJoiner, horizontalElementVerticalMeasurementInfo );
                
                AddJoinedMeasurements( manager, verticalElementHorizontalMeasurementsJoiner, verticalElementHorizontalMeasurementInfo );
                AddJoinedMeasurements( manager, horizontalElementHorizontalMeasurementsJoiner, horizontalElementHorizontalMeasurementInfo );

                AddJoinedMeasurements( manager, sectionElementVerticalMeasurementsJoiner, sectionElementVerticalMeasurementInfo );
                AddJoinedMeasurements( manager, sectionElementHorizontalMeasurementsJoiner, sectionElementHorizontalMeasurementInfo );
                
                AddJoinedMeasurements( manager, diagonalElementVerticalMeasurementsJoiner, diagonalElementVerticalMeasurementInfo );
                AddJoinedMeasurements( manager, diagonalElementHorizontalMeasurementsJoiner, diagonalElementHorizontalMeasurementInfo );
            } else{
                AddJoinedMeasurements( manager, horizontalElementHorizontalMeasurementsJoiner, horizontalElementHorizontalMeasurementInfo );
                AddJoinedMeasurements( manager, verticalElementHorizontalMeasurementsJoiner, verticalElementHorizontalMeasurementInfo );
                
                AddJoinedMeasurements( manager, horizontalElementVerticalMeasurementsJoiner, horizontalElementVerticalMeasurementInfo );
                AddJoinedMeasurements( manager, verticalElementVerticalMeasurementsJoiner, verticalElementVerticalMeasurementInfo );
                
                AddJoinedMeasurements( manager, sectionElementVerticalMeasurementsJoiner, sectionElementVerticalMeasurementInfo );
                AddJoinedMeasurements( manager, sectionElementHorizontalMeasurementsJoiner, sectionElementHorizontalMeasurementInfo );
                
                AddJoinedMeasurements( manager, diagonalElementVerticalMeasurementsJoiner, diagonalElementVerticalMeasurementInfo );
                AddJoinedMeasurements( manager, diagonalElementHorizontalMeasurementsJoiner, diagonalElementHorizontalMeasurementInfo );
            }
            
            // Infos with joining off are the ones left for the loop below.
            Func<MeasurementInfo, bool> includeToJoined = info => info.JoinMeasures;
            
            
            
            // Infos without joining are handled one by one: diagonal ones are attached to their
            // host first, then only measurements the manager does not already hold are added and
            // placed on their sides.
            systemMeasure.MeasureInfos.Where(info => !includeToJoined(info)).ForEachExt(info => {
                var firstMeasurement = info.Measurements.FirstOrDefault();
                // Only the first measurement, empty or not, decides whether the info is attached
                // to a host.
                if (firstMeasurement != null && IsDiagonal(firstMeasurement.OrderDirection))
                    diagonalJoiner.JoinToHost(info);
                
                // Measurements the manager already holds are not added again.
                IEnumerable<Measurement> uniqueMeasurements = manager.FilterUniqueMeasurements(info.Measurements);
                // Trimming runs after the unique filter, so only the measurements about to be
                // added are trimmed.
                uniqueMeasurements = RemoveReferencesFromMeasurementsIfNeeded( uniqueMeasurements, info );
                manager.AddRange( uniqueMeasurements );
                // Each info moves its own measurements, using its own dimension type and sides.
                manager.MoveToSides( uniqueMeasurements, info.DimensionType, info.HorizontalSide, info.VerticalSide );
            });
            // Diagonal offsets and the join to totals are done last, after every measurement is in
            // the manager; done earlier they would miss measurements added later.
            manager.OffsetDiagonal(systemMeasure.HorizontalDimensionType.GetSnapDistance());
            manager.JoinAllToTotals();
        }

        /// <summary>
        /// Copies grid or level measurements into each non-empty measurement of info. Only
        /// measurements running the same way as the given measurement are taken: vertical ones for
        /// horizontal or section elements, horizontal ones for vertical or section elements.
        /// </summary>
        private void JoinTo(Measurement measurement, MeasurementInfo info, List<MeasurementInfo> gridOrLevelMeasures) {
            // Other positions, such as diagonal, and directions that are neither vertical nor
            // horizontal receive nothing.
            if (IsVertical(measurement.OrderDirection)) {
                if (info.ElementPositionInView == ElementViewType.Horizontal ||
                    info.ElementPositionInView == ElementViewType.Section) {
                    foreach (var target in info.Measurements.Where(m => m.TotalSegements > 0)) {
                        // The list is rebuilt for every target, so every target receives the same
                        // grid measurements.
                        var measurements = gridOrLevelMeasures?.Where(m => IsVertical(m.Measurements.FirstOrDefault(me => me.TotalSegements > 0)?.OrderDirection))
                            ?.SelectMany(x => x.Measurements).Where(x => x.TotalSegements > 0).ToList();
                        // For example, two vertical grid infos with one non-empty measurement each
                        // give every target both grid measurements.
                        if (measurements.Any()) {
                            // The grid or level measurements are merged into the target itself, so
                            // the joiners that run later work with the enlarged measurement.
                            target.AddRange(measurements);
                        }
                    }
                }
            } else if (IsHorizontal(measurement.OrderDirection)) {
                if (info.ElementPositionInView == ElementViewType.Vertical ||
                         info.ElementPositionInView == ElementViewType.Section) {
                    foreach (var target in info.Measurements.Where(m => m.TotalSegements > 0)) {
                        // The same selection, taking horizontal grid or level measurements
                        // instead.
                        var measurements = gridOrLevelMeasures?.Where(m => IsHorizontal(m.Measurements.FirstOrDefault(me => me.TotalSegements > 0)?.OrderDirection))
                            ?.SelectMany(x => x.Measurements).Where(x => x.TotalSegements > 0).ToList();
                        if (measurements.Any()) {
                            target.AddRange(measurements);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Materialized with ToList, so the trimming and the returned list act on the same
        /// measurement objects; with the flag off, the list comes back untrimmed.
        /// </summary>
        private List<Measurement> RemoveReferencesFromMeasurementsIfNeeded(IEnumerable<Measurement> uniqueMeasurements, MeasurementInfo info) {
            var res = uniqueMeasurements.ToList();
            if (info.OnlyMeasureTwoReferencesClosestToStartEnd) {
                res.ForEach(x => {
                    x.RemoveSegmentsOnlyMeasureTwoReferencesClosestToStartEnd();
                });
            }
            return res;
        }

        /// <summary>
        /// Horizontal and vertical totals are taken from the manager, so ManageMeasurements must
        /// have run first. A null total is skipped.
        /// </summary>
        private List<Measurement> GetTotalMeasurements(MeasurementManager measurementManager, SystemMeasurementInfo systemMeasure ) {
            var result = new List<Measurement>();
            if ( systemMeasure.AddHorizontalTotal ) {
                // The manager builds this horizontal total from the totals added in
                // ManageMeasurements.
                var hor = measurementManager.GetHorizontalTotal();
                if ( hor != null ) {
                    hor.DimensionType = systemMeasure.HorizontalDimensionType;
                    hor.TextNoteText = systemMeasure.HorizontalTextNoteText;
                    hor.MainTextNoteSettings = systemMeasure.MainTextNoteSettings;
                    // Both totals get the same two total directions, with the total flag true and
                    // the join flag false.
                    hor.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(systemMeasure.HorizontalTotalDirection, systemMeasure.VerticalTotalDirection, hor.TextNoteText, hor.MainTextNoteSettings, true, false);
                    result.Add( hor );
                }
            }
            if ( systemMeasure.AddVerticalTotal ) {
                var ver = measurementManager.GetVerticalTotal();
                if ( ver != null ) {
                    // The vertical total takes the vertical dimension type and the vertical note
                    // text, but shares the main note settings with the horizontal one.
                    ver.DimensionType = systemMeasure.VerticalDimensionType;
                    ver.TextNoteText = systemMeasure.VerticalTextNoteText;
                    ver.MainTextNoteSettings = systemMeasure.MainTextNoteSettings;
                    ver.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(systemMeasure.HorizontalTotalDirection, systemMeasure.VerticalTotalDirection, ver.TextNoteText, ver.MainTextNoteSettings, true, false);
                    result.Add( ver );
                }
            }
            // The horizontal dimension type is passed for both totals when they are moved to their
            // sides.
            measurementManager.MoveToSides( result, systemMeasure.HorizontalDimensionType, systemMeasure.VerticalTotalDirection, systemMeasure.HorizontalTotalDirection );
            // The diagonal total measures along the vector between the horizontal and vertical
            // directions and keeps only the first and last of all total references. Any exception
            // leaves the diagonal total out and keeps the horizontal and vertical totals.
            if ( systemMeasure.AddDiagonalTotal ) {
                try {
                    // References from every total measurable, as key and value pairs that
                    // Measurement.Add accepts.
                    var allReferences = systemMeasure.TotalMeasurables.SelectMany( x => x.GetAllReferences() ).ToList();
                    // The directions are read straight from the manager's fields.
                    var vec = VectorUtils.GetVectorBetweenVectors( measurementManager._horizontalDirection, measurementManager._verticalDirection );
                    // The diagonal vector is the order direction, and its cross product with the
                    // up direction, normalized, is passed as the second direction.
                    var diagonalTotalMeasurement = new Measurement(vec, vec.CrossProduct(measurementManager._upDirection).Normalize());

                    // All references are added only so that FirstMeasure and LastMeasure can be
                    // found along the diagonal.
                    allReferences.ForEachExt(x => diagonalTotalMeasurement.Add(x.Key, x.Value));
                    // A second measurement with the same directions keeps just the two outermost
                    // references, so the dimension shows one overall span.
                    var dimension = new Measurement(diagonalTotalMeasurement.OrderDirection, diagonalTotalMeasurement.Direction);
                    dimension.Add(diagonalTotalMeasurement.FirstMeasure, diagonalTotalMeasurement[diagonalTotalMeasurement.FirstMeasure]);
                    dimension.Add(diagonalTotalMeasurement.LastMeasure, diagonalTotalMeasurement[diagonalTotalMeasurement.LastMeasure]);
                    
                    if ( dimension != null ) {
                        // The last point is projected onto the plane through the first point that
                        // is normal to the up direction, so the measure line lies in that plane.
                        diagonalTotalMeasurement.LastMeasureNonProjected = ProjectionUtils.PointProjectionOnPlane(PlaneUtils.NewPlane(measurementManager._upDirection, diagonalTotalMeasurement.FirstMeasureNonProjected), diagonalTotalMeasurement.LastMeasureNonProjected);
                        // The measure line starts at the first point and runs toward the projected
                        // last point.
                        dimension.MeasureLine = Geometry.LineUtils.NewLineUnbound( diagonalTotalMeasurement.FirstMeasureNonProjected, VectorUtils.GetVector(diagonalTotalMeasurement.FirstMeasureNonProjected, diagonalTotalMeasurement.LastMeasureNonProjected));
                        // The tag marks this measurement as the diagonal total.
                        dimension.Tag = "DiagonalTotal";
                        dimension.DimensionType = systemMeasure.DiagonalDimensionType;
                        // The diagonal total reuses the vertical note text.
                        dimension.TextNoteText = systemMeasure.VerticalTextNoteText;
                        dimension.MainTextNoteSettings = systemMeasure.MainTextNoteSettings;
                        // Set like the other totals, plus a seventh argument set to true that only
                        // this measurement passes.
                        dimension.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(systemMeasure.HorizontalTotalDirection, systemMeasure.VerticalTotalDirection, dimension.TextNoteText, dimension.MainTextNoteSettings, true, false, true);
                        // Its simplified position for text notes is always the right side.
                        dimension.SimplifiedDimensionPositionOnSide = PositionType.Right;

                        result.Add( dimension );
                    }
                    
                }
                catch ( Exception ) {
                }
                
                
            }
            
            // The list holds the horizontal, vertical and diagonal totals in that order, each one
            // only when it was requested and found.
            return result;
        }

        /// <summary>
        /// A direction that is null counts as diagonal, since both tests below return false for
        /// null.
        /// </summary>
        private bool IsDiagonal( XYZ direction ) {
            return !IsVertical( direction ) && !IsHorizontal( direction );
        }

        /// <summary>
        /// Parallel test: a direction opposite to up also counts as vertical.
        /// </summary>
        public bool IsVertical( XYZ direction ) {
            return direction != null && _parallelVectorEqualityComparer.Equals( direction, _measurer.UpDirection );
        }

        /// <summary>
        /// Works like IsVertical but tests against the measurer's right direction, so a direction
        /// pointing the opposite way also counts as horizontal.
        /// </summary>
        public bool IsHorizontal( XYZ direction ) {
            return direction != null && _parallelVectorEqualityComparer.Equals( direction, _measurer.RightDirection );
        }

        /// <summary>
        /// A dimDirection of -1 mirrors both offsets to the other side of the element.
        /// </summary>
        private IDictionary<XYZ, MeasurementSorter> GetSorterMapper( View view, ElementMeasureRule settings, int dimDirection = 1) {
            var offset = dimDirection * Offset;
            var offsetFromElement = dimDirection * settings.BaseOffset;
            return new Dictionary<XYZ, MeasurementSorter>( _parallelVectorEqualityComparer ) {
                { view.RightDirection, new MeasurementSorter(offsetFromElement, offset, view.Scale ) },
                { view.UpDirection, new MeasurementSorter( offsetFromElement, offset, view.Scale ) }
            };
        }

        /// <summary>
        /// Joined measurements are grouped by dimension type element id, with -1 for ones without a
        /// type, and each group is added with the representative info's settings.
        /// </summary>
        private void AddJoinedMeasurements( MeasurementManager manager, MeasurementsJoiner measurementsJoiner, MeasurementInfo measurementInfo ) {
            // GetJoined is called once, and its result is grouped.
            var joinedMeasurements = measurementsJoiner.GetJoined();
            // For example, measurements whose types have ids 10, 10 and none form two groups,
            // keyed 10 and -1.
            foreach ( var item in joinedMeasurements.GroupBy( m => ( m.DimensionType as Autodesk.Revit.DB.Element )?.Id.IntegerValue ?? -1 ) ) {
                // The trimming rule, dimension type and sides all come from the representative
                // info, not from the info each measurement came from.
                var restMeasurement = RemoveReferencesFromMeasurementsIfNeeded( item, measurementInfo );
                manager.AddRange( restMeasurement );
                manager.MoveToSides( restMeasurement, measurementInfo.DimensionType, measurementInfo.HorizontalSide, measurementInfo.VerticalSide );
            }
        }

        /// <summary>
        /// Offsets default to 1. The parallel comparer is built on the point comparer and decides
        /// every direction test in this class.
        /// </summary>
        private void Initialize() {
            // Runs inside the constructor, so these defaults hold until a caller sets the
            // properties.
            BaseOffset = 1;
            Offset = 1;
            _pointEqualityComparer = new PointEqualityComparer();
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer( _pointEqualityComparer );
            _elementMeasuresToIncludeMap = new Dictionary<IncludeElementsForMeasure, IFilter<ElementWithFaceMeasure>>() {
                { IncludeElementsForMeasure.All, new EmptyFilter<ElementWithFaceMeasure>() },
                { IncludeElementsForMeasure.Intersecting, new ElementsIntersectingViewFilter( _viewProvider ) },
                { IncludeElementsForMeasure.NotIntersecting, new InverseFilter<ElementWithFaceMeasure>( new ElementsIntersectingViewFilter( _viewProvider )) }
            };
        }
    }
}
