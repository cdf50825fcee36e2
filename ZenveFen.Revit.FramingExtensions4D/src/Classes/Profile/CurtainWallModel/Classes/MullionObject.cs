/*
 * Holds one curtain-wall mullion, or a run of collinear same-type mullions merged into one, as
 * data that XmlSerializer can save and that can later be rebuilt as model lines or beam instances.
 * The constructor reads a Revit Mullion. ConnectSameMullionsToOne then merges pieces that touch
 * end to end, works out how far each merged run is lengthened into the mullions it meets, and
 * records those neighbours and ElementIsVertical. FindLeftSideFrame and FindBottomFrame read
 * ElementIsVertical to mark frame sides, and DefineTypeFamilyForMullion and
 * DefinePositionForMullion turn those flags into a type label and a position code.
 * AssignStartAndEndMullionsIdForCut keeps the neighbours as saved ids, while CreateBeam,
 * CutCopeMullion, CutBeam and CopeBeam build beams from the saved end points and cut or cope them
 * against each other.
 */
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    /// <summary>
    /// Members without XmlIgnore form the saved state: ids, saved end points, family names, length,
    /// extensions and the side, frame and cut flags. Revit objects, working curves and points, and
    /// the neighbour lists are not saved, so after loading only locStartXML and locEndXML carry
    /// geometry, and mullionsOnStartPoint, mullionsOnEndPoint and the Revit references are null.
    /// </summary>
    public class MullionObject
    {
        /// <summary>
        /// Integer value of the Revit element id. -1 means unset, and FindMullionById never treats
        /// an object still holding -1 as a direct match.
        /// </summary>
        public int Id = -1;

        /// <summary>
        /// Id of the mullion met at the start, filled by AssignStartAndEndMullionsIdForCut. It
        /// stays -1 when no neighbour resolves, and unlike mullionsOnStartPoint it is saved.
        /// </summary>
        public int StarExtentionMullionId = -1;
        /// <summary>
        /// Same as StarExtentionMullionId, for the end point.
        /// </summary>
        public int EndExtentionMullionId = -1;

        /// <summary>
        /// The live Revit element, set only by the Mullion constructor. ConnectSameMullionsToOne
        /// and the solid intersection search read its type, symbol and geometry.
        /// </summary>
        [XmlIgnore]
        public Mullion Mullion { get; set; }

        /// <summary>
        /// Side code written by DefinePositionForMullion: 0 for inner mullions, and -1 or 1 for
        /// frame pieces depending on their side.
        /// </summary>
        public int Position = 0;

        
        /// <summary>
        /// Revit UniqueId of the source element, copied in ExtractBasicInfo.
        /// </summary>
        public string Guid { get; set; }

        [XmlIgnore]
        public ElementId ElementId { get; set; }

        /// <summary>
        /// Saved start point. Draw, both CreateBeam overloads and CutCopeMullion take their
        /// geometry from here and from locEndXML, not from locStart and locEnd.
        /// </summary>
        public PelreLiaCutPoint locStartXML { get; set; }

        public PelreLiaCutPoint locEndXML { get; set; }

        /// <summary>
        /// Working centre line. It starts as the element's location curve, and
        /// ConnectSameMullionsToOne replaces it with a bound line over the merged and lengthened
        /// run.
        /// </summary>
        [XmlIgnore]
        public Curve LocationCurveCurve { get; set; }

        [XmlIgnore]
        public GridLinesObject LocationCurveGridLinesObject { get; set; }

        /// <summary>
        /// Working end points, kept in step with LocationCurveCurve. The side chaining compares one
        /// piece's locStart with another piece's locEnd.
        /// </summary>
        [XmlIgnore]
        public XYZ locStart { get; set; }
        [XmlIgnore]
        public XYZ locEnd { get; set; }

        /// <summary>
        /// Filled only when the mullion's symbol and family are both present, together with the
        /// other three family fields.
        /// </summary>
        public string FamilyName { get; set; }

        public string FamilyTypeName { get; set; }

        [XmlIgnore]
        public ElementId FamilyId { get; set; }

        [XmlIgnore]
        public ElementId FamilyTypeId { get; set; }

        /// <summary>
        /// Running total built in ConnectSameMullionsToOne: the value of each absorbed piece is
        /// added to the value held by the surviving mullion.
        /// </summary>
        public double MullionLenght { get; set; }


        /// <summary>
        /// Distance by which the start of the run was lengthened. A value above 0.0001 also sets
        /// StartCut.
        /// </summary>
        public double StartExtension { get; set; }

        public double EndExtension { get; set; }

        /// <summary>
        /// True when the start was lengthened and the first mullion hit at the start has isFrame
        /// set.
        /// </summary>
        public bool StartFrame { get; set; }

        public bool EndFrame { get; set; }

        /// <summary>
        /// True when StartExtension is greater than 0.0001.
        /// </summary>
        public bool StartCut { get; set; }

        public bool EndCut { get; set; }

        /// <summary>
        /// Every mullion whose face the cut line met near the start, once per face that was hit.
        /// Index 0 decides StartFrame and the saved start id. The list is null when nothing was
        /// hit.
        /// </summary>
        [XmlIgnore]
        public List<MullionObject> mullionsOnStartPoint { get; set; }
        [XmlIgnore]
        public List<MullionObject> mullionsOnEndPoint { get; set; }

        /// <summary>
        /// Separates inner mullions (true) from frame pieces (false) in DefineTypeFamilyForMullion
        /// and DefinePositionForMullion.
        /// </summary>
        public bool isMullion { get; set; }

        /// <summary>
        /// Not saved. It is read from the first neighbour at each end to set StartFrame and
        /// EndFrame.
        /// </summary>
        [XmlIgnore]
        public bool isFrame { get; set; }

        /// <summary>
        /// Set by FindLeftSideFrame on the chain of vertical frame pieces that begins nearest the
        /// grid origin.
        /// </summary>
        public bool LeftSideFrame { get; set; }
        /// <summary>
        /// Only ever set to true here, by ConnectSameMullionsToOne, when the final line of the run
        /// points vertically.
        /// </summary>
        public bool ElementIsVertical { get; set; }
        /// <summary>
        /// Set by FindBottomFrame on the chain of horizontal frame pieces that begins nearest the
        /// grid origin.
        /// </summary>
        public bool ElementIsBottomFrame { get; set; }

        /// <summary>
        /// Backing store. It stays null until the property getter first runs or a value is
        /// assigned.
        /// </summary>
        [XmlIgnore]
        Dictionary<int, MullionObject> _listOfMullionsConectedToThisMullion;
        /// <summary>
        /// Mullions merged into this one, keyed by their Id. The getter creates an empty dictionary
        /// when the store is null, so reading it never yields null. FindMullionById and
        /// FindIdOfMullionToCutWith use it to map an absorbed piece's id to the mullion that holds
        /// it.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, MullionObject> ListOfMullionsConectedToThisMullion
        {
            get
            {
                if (_listOfMullionsConectedToThisMullion == null)
                {
                    _listOfMullionsConectedToThisMullion = new Dictionary<int, MullionObject>();
                }
                return _listOfMullionsConectedToThisMullion;
            }
            set
            {
                _listOfMullionsConectedToThisMullion = value;
            }
        }

        public bool Busp { get; set; }

        /// <summary>
        /// Label chosen by DefineTypeFamilyForMullion from the orientation, mullion and
        /// bottom-frame flags.
        /// </summary>
        public string TypeFamily { get; set; }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to rebuild objects. Here every Revit
        /// reference stays null and Id stays -1.
        /// </summary>
        public MullionObject()
        {

        }

        /// <summary>
        /// Basic ids and family data are read before the location. A null mullion throws on the
        /// first property read.
        /// </summary>
        public MullionObject(Mullion mullion)
        {
            this.Mullion = mullion;

            ExtractBasicInfo(mullion);

            ExtractLocationInfo(mullion);
        }

        /// <summary>
        /// Caches the location curve and its ends, taken with index 0 for the start and 1 for the
        /// end, as LocationCurveCurve, locStart and locEnd.
        /// </summary>
        private void ExtractLocationInfo(Mullion mullion)
        {
            // Location
            this.LocationCurveCurve = mullion.LocationCurve;
            this.locStart = CurveUtils.GetEndPoint(this.LocationCurveCurve, 0);
            this.locEnd = CurveUtils.GetEndPoint(this.LocationCurveCurve, 1);
        }

        /// <summary>
        /// Copies the element id both as ElementId and as its integer value, plus the UniqueId.
        /// Family and type data are copied only when the whole Symbol to Family chain is non-null;
        /// otherwise those four members keep their defaults.
        /// </summary>
        private void ExtractBasicInfo(Mullion mullion)
        {
            this.ElementId = mullion.Id;
            this.Id = mullion.Id.IntegerValue;
            this.Guid = mullion.UniqueId;


            if (mullion.Symbol != null && mullion.Symbol.Id != null && mullion.Symbol.Family != null && mullion.Symbol.Family.Id != null)
            {
                this.FamilyId = mullion.Symbol.Family.Id;
                this.FamilyTypeId = mullion.Symbol.Id;
                this.FamilyName = mullion.Symbol.Family.Name;
                this.FamilyTypeName = mullion.Symbol.Name;
            }
        }

        /// <summary>
        /// Draws the saved line for inspection. When origin is given, the saved points are treated
        /// as offsets from it: they are shifted by origin and then rotated about origin by
        /// angleForRotation around axisVector. A direction marker is drawn first, then a model line
        /// that is given the Medium Lines style when a style of that exact name is found. Every
        /// exception is swallowed.
        /// </summary>
        public void Draw(Document document, XYZ origin, double angleForRotation, XYZ axisVector)
        {
            try
            {
                XYZ locStart = this.locStartXML.GetXYZ();
                XYZ locEnd = this.locEndXML.GetXYZ();

                // Without an origin the saved points are drawn where they are, with no rotation.
                if (origin != null)
                {
                    // The shift must come before the rotation so that the points turn about origin
                    // itself and not about the model origin.
                    locStart += origin;
                    locEnd += origin;

                    locStart = TransformUtils.GetPointRotated(locStart, origin, axisVector, angleForRotation);
                    locEnd = TransformUtils.GetPointRotated(locEnd, origin, axisVector, angleForRotation);
                }
                try
                {
                    // A failed direction marker must not stop the line itself from being drawn, so
                    // it has its own empty catch.
                    DrawUtils.DrawVector(document, locStart, VectorUtils.GetVector(locStart, locEnd));
                }
                catch
                {

                }

                ModelLine modelLine = DrawUtils.DrawLine(document, locStart, locEnd);

                if (modelLine != null)
                {
                    Element lineStyles = null;
                    // Takes the first style named exactly Medium Lines. If none matches, the line
                    // keeps the style it was created with.
                    foreach (Element lineStyle in SubComponentsUtils.GetLineStyles(modelLine))
                    {
                        if (lineStyle != null && lineStyle.Name.Equals("Medium Lines"))
                        {
                            lineStyles = lineStyle;
                            break;
                        }
                    }

                    if (lineStyles != null)
                    {
                        modelLine.LineStyle = lineStyles;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Every inner mullion gets EU_TS-Beam whatever its direction. A vertical frame piece gets
        /// EU_ES-Beam. A horizontal frame piece gets EU_OD-Beam when it is the bottom frame and
        /// EU_ES-Beam otherwise. The label depends on ElementIsVertical and ElementIsBottomFrame,
        /// so it reflects the frame layout only once those flags are set. A null argument is
        /// ignored.
        /// </summary>
        internal static void DefineTypeFamilyForMullion(ref MullionObject mullionObject)
        {
            if (mullionObject != null)
            {
                if (mullionObject.ElementIsVertical)
                {
                    if (mullionObject.isMullion)
                    {
                        mullionObject.TypeFamily = "EU_TS-Beam";
                    }
                    else
                    {
                        mullionObject.TypeFamily = "EU_ES-Beam";
                    }
                }
                else
                {
                    if (mullionObject.isMullion)
                    {
                        mullionObject.TypeFamily = "EU_TS-Beam";
                    }
                    else
                    {
                        if (mullionObject.ElementIsBottomFrame)
                        {
                            mullionObject.TypeFamily = "EU_OD-Beam";
                        }
                        else
                        {
                            mullionObject.TypeFamily = "EU_ES-Beam";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inner mullions get 0. A vertical frame piece gets -1 on the left side and 1 otherwise. A
        /// horizontal frame piece gets 1 when marked bottom and -1 otherwise. For example, a
        /// vertical frame piece with LeftSideFrame false ends with 1. A null argument is ignored.
        /// </summary>
        internal static void DefinePositionForMullion(ref MullionObject mullionObject)
        {
            if (mullionObject != null)
            {
                if (mullionObject.isMullion)
                {
                    mullionObject.Position = 0;
                }
                else
                {
                    if (mullionObject.ElementIsVertical)
                    {
                        if (mullionObject.LeftSideFrame)
                        {
                            mullionObject.Position = -1;
                        }
                        else
                        {
                            mullionObject.Position = 1;
                        }
                    }
                    else
                    {
                        if (mullionObject.ElementIsBottomFrame)
                        {
                            mullionObject.Position = 1;
                        }
                        else
                        {
                            mullionObject.Position = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups the collection by Revit family and mullion type into four dictionaries supplied
        /// by the caller, all keyed by integer element ids. They map family id to Family, type id
        /// to MullionType, type id to that type's objects in input order, and family id to a map of
        /// its type ids in which key and value are the same type id. Objects lacking a Mullion,
        /// type, symbol or family are skipped and appear in no dictionary. Entries already present
        /// are extended, not replaced.
        /// </summary>
        internal static void FillFamiliesAndTypesAndInstanceDictionariesForMullions(List<MullionObject> mullionCollection, Dictionary<int, Family> mullionFamilies, Dictionary<int, Dictionary<int, int>> mullionFamillyTypeFamilyConnectionDictionary, Dictionary<int, MullionType> mullionTypes, Dictionary<int, List<MullionObject>> mullionTypeInstances)
        {
            foreach (MullionObject mullionObject in mullionCollection)
            {
                if (mullionObject != null && mullionObject.Mullion != null && mullionObject.Mullion.MullionType != null && mullionObject.Mullion.MullionType.Id != null && mullionObject.Mullion.Symbol != null && mullionObject.Mullion.Symbol.Family != null && mullionObject.Mullion.Symbol.Family.Id != null)
                {
                    if (!mullionFamilies.ContainsKey(mullionObject.Mullion.Symbol.Family.Id.IntegerValue))
                    {
                        mullionFamilies.Add(mullionObject.Mullion.Symbol.Family.Id.IntegerValue, mullionObject.Mullion.Symbol.Family);
                    }

                    // The first object of a type creates that type's instance list, and later
                    // objects of the same type are appended to it.
                    if (!mullionTypes.ContainsKey(mullionObject.Mullion.MullionType.Id.IntegerValue))
                    {
                        mullionTypes.Add(mullionObject.Mullion.MullionType.Id.IntegerValue, mullionObject.Mullion.MullionType);
                        mullionTypeInstances.Add(mullionObject.Mullion.MullionType.Id.IntegerValue, new List<MullionObject>() { mullionObject });
                    }
                    else if (mullionTypes.ContainsKey(mullionObject.Mullion.MullionType.Id.IntegerValue))
                    {
                        mullionTypeInstances[mullionObject.Mullion.MullionType.Id.IntegerValue].Add(mullionObject);
                    }

                    // if contains key - add different mulltyp (add mullltype id)
                    if (!mullionFamillyTypeFamilyConnectionDictionary.ContainsKey(mullionObject.Mullion.Symbol.Family.Id.IntegerValue))
                    {
                        mullionFamillyTypeFamilyConnectionDictionary.Add(mullionObject.Mullion.Symbol.Family.Id.IntegerValue, new Dictionary<int, int>());

                        if (!mullionFamillyTypeFamilyConnectionDictionary[mullionObject.Mullion.Symbol.Family.Id.IntegerValue].ContainsKey(mullionObject.Mullion.MullionType.Id.IntegerValue))
                        {
                            mullionFamillyTypeFamilyConnectionDictionary[mullionObject.Mullion.Symbol.Family.Id.IntegerValue].Add(mullionObject.Mullion.MullionType.Id.IntegerValue, mullionObject.Mullion.MullionType.Id.IntegerValue);
                        }
                    }
                    else if (!mullionFamillyTypeFamilyConnectionDictionary[mullionObject.Mullion.Symbol.Family.Id.IntegerValue].ContainsKey(mullionObject.Mullion.MullionType.Id.IntegerValue))
                    {
                        mullionFamillyTypeFamilyConnectionDictionary[mullionObject.Mullion.Symbol.Family.Id.IntegerValue].Add(mullionObject.Mullion.MullionType.Id.IntegerValue, mullionObject.Mullion.MullionType.Id.IntegerValue);
                    }
                }
            }
        }

        /// <summary>
        /// Merges collinear same-type mullions that touch end to end into one surviving object,
        /// lengthens each survivor into the mullions it runs into, and replaces the list with the
        /// survivors. Mullions are visited family by family and type by type, in the grouping
        /// order, and a piece already absorbed is never processed as a survivor. Each survivor
        /// receives its merged centre line and end points, the extensions, the cut and frame flags,
        /// the neighbour lists and ElementIsVertical.
        /// </summary>
        public static void ConnectSameMullionsToOne(ref List<MullionObject> mullionsCollection, bool isFrameMullion, UIApplication uiapp, CurtainGridObject _curtainGridObject, Dictionary<int, MullionObject> _contourMullionsCollection, Dictionary<int, MullionObject> _insideMullionsCollection, List<GridLinesObject> _gridLinesCollectionV, List<GridLinesObject> _gridLinesCollectionU)
        {
            if (mullionsCollection != null && mullionsCollection.Count > 0)
            {
                Dictionary<int, Family> mullionFamilies = new Dictionary<int, Family>();
                Dictionary<int, Dictionary<int, int>> mullionFamillyTypeFamilyConnectionDictionary = new Dictionary<int, Dictionary<int, int>>();
                Dictionary<int, MullionType> mullionTypes = new Dictionary<int, MullionType>();
                Dictionary<int, List<MullionObject>> mullionTypeInstances = new Dictionary<int, List<MullionObject>>();

                FillFamiliesAndTypesAndInstanceDictionariesForMullions(mullionsCollection, mullionFamilies, mullionFamillyTypeFamilyConnectionDictionary,
                    mullionTypes, mullionTypeInstances);

                // An empty dictionary here means no object passed the grouping checks, and then
                // the caller's list is left untouched.
                if (mullionFamilies != null && mullionFamilies.Count > 0 && mullionFamillyTypeFamilyConnectionDictionary != null && mullionFamillyTypeFamilyConnectionDictionary.Count > 0 && mullionTypes != null && mullionTypes.Count > 0 && mullionTypeInstances != null && mullionTypeInstances.Count > 0)
                {
                    List<MullionObject> mullionsCollectionFinal = new List<MullionObject>();
                    List<MullionObject> mullions = new List<MullionObject>();
                    List<MullionObject> currMullions = new List<MullionObject>();

                    // Ids of absorbed pieces. The dictionary is shared across all families and
                    // types, so a piece is absorbed at most once and is skipped when its own turn
                    // comes.
                    Dictionary<int, MullionObject> mullionsAddedToThisMullion = new Dictionary<int, MullionObject>();

                    foreach (KeyValuePair<int, Family> familyKeyValuePair in mullionFamilies)
                    {
                        if (familyKeyValuePair.Value != null)
                        {
                            foreach (KeyValuePair<int, int> typeKeyValuePair in mullionFamillyTypeFamilyConnectionDictionary[familyKeyValuePair.Key])
                            {
                                // The list scanned for merge partners is the current type's
                                // instance list, so only pieces of the same type are ever merged.
                                List<MullionObject> sameTypeMullions = mullionTypeInstances[typeKeyValuePair.Key];

                                foreach (MullionObject mullionObject in mullionTypeInstances[typeKeyValuePair.Key])
                                {
                                    // Ids the intersection search ignores: the survivor itself and
                                    // every piece merged into it below, so a run is never
                                    // lengthened against its own parts.
                                    HashSet<int> elementIdsToExclude = new HashSet<int>();
                                    elementIdsToExclude.Add(mullionObject.Mullion.Id.IntegerValue);

                                    if (mullionObject != null && !mullionsAddedToThisMullion.ContainsKey(mullionObject.ElementId.IntegerValue))
                                    {
                                        // Working ends of the growing run. They move out to the
                                        // far ends of the absorbed pieces.
                                        XYZ locStart = CurveUtils.GetEndPoint(mullionObject.LocationCurveCurve, 0);
                                        XYZ locEnd = CurveUtils.GetEndPoint(mullionObject.LocationCurveCurve, 1);

                                        // Looks for a piece that is collinear with the survivor's
                                        // original curve and shares an end with the run within
                                        // 0.0001. On a match, the touching end of the run jumps to
                                        // that piece's far end and the scan restarts at index 0,
                                        // because the moved end may now touch a piece already
                                        // passed. Example: run A from 0 to 1 with list order [B 2
                                        // to 3, C 1 to 2]. C shares 1, so the end moves to 2 and
                                        // the scan restarts; B then shares 2, so the end moves to
                                        // 3 and the run covers 0 to 3.
                                        for (int i = 0; i < sameTypeMullions.Count; i++)
                                        {
                                            if (sameTypeMullions[i] != null && sameTypeMullions[i].ElementId.IntegerValue != mullionObject.ElementId.IntegerValue && !mullionsAddedToThisMullion.ContainsKey(sameTypeMullions[i].ElementId.IntegerValue))
                                            {
                                                XYZ currLocStart = CurveUtils.GetEndPoint(sameTypeMullions[i].LocationCurveCurve, 0);
                                                XYZ currLocEnd = CurveUtils.GetEndPoint(sameTypeMullions[i].LocationCurveCurve, 1);

                                                bool isCollinearCurves = CurveUtils.IsCollinearCurves(mullionObject.LocationCurveCurve, sameTypeMullions[i].LocationCurveCurve);

                                                if (isCollinearCurves)
                                                {
                                                    if (locStart.DistanceTo(currLocStart) < 0.0001 || locStart.DistanceTo(currLocEnd) < 0.0001 ||
                                                            locEnd.DistanceTo(currLocStart) < 0.0001 || locEnd.DistanceTo(currLocEnd) < 0.0001)
                                                    {
                                                        // Only the first matching pair is applied, tested in
                                                        // the order start-start, start-end, end-start,
                                                        // end-end. The enclosing test guarantees that one
                                                        // pair matches, so check always ends true and the
                                                        // scan always restarts.
                                                        bool check = false;
                                                        if (!check && locStart.DistanceTo(currLocStart) < 0.0001)
                                                        {
                                                            locStart = currLocEnd;
                                                            check = true;
                                                        }

                                                        if (!check && locStart.DistanceTo(currLocEnd) < 0.0001)
                                                        {
                                                            locStart = currLocStart;
                                                            check = true;
                                                        }

                                                        if (!check && locEnd.DistanceTo(currLocStart) < 0.0001)
                                                        {
                                                            locEnd = currLocEnd;
                                                            check = true;
                                                        }

                                                        if (!check && locEnd.DistanceTo(currLocEnd) < 0.0001)
                                                        {
                                                            locEnd = currLocStart;
                                                            check = true;
                                                        }

                                                        // The absorbed piece is recorded under its Id, and
                                                        // mullionsAddedToThisMullion keeps it both out of
                                                        // later merge scans and out of the survivor list.
                                                        mullionObject.ListOfMullionsConectedToThisMullion.Add(sameTypeMullions[i].Id, sameTypeMullions[i]);
                                                        mullionObject.MullionLenght += sameTypeMullions[i].MullionLenght;

                                                        if (!mullionsAddedToThisMullion.ContainsKey(sameTypeMullions[i].ElementId.IntegerValue))
                                                            mullionsAddedToThisMullion.Add(sameTypeMullions[i].ElementId.IntegerValue, sameTypeMullions[i]);
                                                        
                                                        if (!elementIdsToExclude.Contains(sameTypeMullions[i].ElementId.IntegerValue))
                                                            elementIdsToExclude.Add(sameTypeMullions[i].ElementId.IntegerValue);

                                                        // Setting i to -1 makes the loop's increment restart
                                                        // the scan at index 0.
                                                        if (check)
                                                            i = -1;
                                                    }
                                                }
                                            }
                                        }

                                        // Check all items on start and end points - do lengthening if needed
                                        XYZ direction = VectorUtils.GetVectorOfCurve(mullionObject.LocationCurveCurve);

                                        Line mullionLine = LineUtils.NewLineBound(locStart, locEnd);

                                        // Sets the direction of the run. A horizontal run pointing
                                        // the same way as the grid's LocationCurveDirection is
                                        // reversed. A vertical run pointing opposite to the first
                                        // V grid line is reversed, so that it then runs along that
                                        // line. Runs in any other direction, and vertical runs
                                        // when no V grid lines are given, keep their order.
                                        if (CurveUtils.IsHorizontal(mullionLine))
                                        {
                                            XYZ currDivideDirectionY = mullionLine.Direction;
                                            if (currDivideDirectionY.IsAlmostEqualTo(_curtainGridObject.LocationCurveDirection))
                                            {
                                                XYZ changeLocation = locStart;
                                                locStart = locEnd;
                                                locEnd = changeLocation;
                                                mullionLine = LineUtils.NewLineBound(locStart, locEnd);
                                            }
                                        }
                                        else if (VectorUtils.IsVertical(mullionLine.Direction) && _gridLinesCollectionV != null && _gridLinesCollectionV.Count > 0)
                                        {
                                            XYZ currDivideDirectionX = mullionLine.Direction;

                                            Line gridLinesXCollectionFirstElement = _gridLinesCollectionV[0].Curve as Line;
                                            XYZ gridLinesXDirection = gridLinesXCollectionFirstElement.Direction;

                                            if (mullionLine.Direction.IsAlmostEqualTo(-((Line)_gridLinesCollectionV[0].Curve).Direction))
                                            {
                                                XYZ changeLocation = locStart;
                                                locStart = locEnd;
                                                locEnd = changeLocation;
                                                mullionLine = LineUtils.NewLineBound(locStart, locEnd);
                                            }
                                        }

                                        // The far view-bound offset of the mullion type serves as
                                        // a depth: both ends are moved that far against the wall's
                                        // Orientation to form the cut line that is tested against
                                        // the faces of neighbours. Example: a depth of 0.1 and an
                                        // orientation of (0,1,0) move a start at (2,0,0) to
                                        // (2,-0.1,0). Without the parameter the depth is 0 and the
                                        // cut line is the centre line.
                                        Parameter thickness = mullionObject.Mullion.MullionType.get_Parameter(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR);

                                        double distance = 0;

                                        if (thickness != null)
                                        {
                                            distance = thickness.AsDouble();
                                        }

                                        XYZ locStartCutLine = locStart + (-_curtainGridObject.CurtainGridWall.Orientation) * distance;
                                        XYZ locEndCutLine = locEnd + (-_curtainGridObject.CurtainGridWall.Orientation) * distance;

                                        Line lineForIntersection = LineUtils.NewLineBound(locStartCutLine, locEndCutLine);

                                        double startExtension = 0;
                                        double endExtension = 0;
                                        List<MullionObject> startPointMullions = null;
                                        List<MullionObject> endPointMullions = null;

                                        // The candidates are all contour and inside mullions,
                                        // including absorbed pieces, and elementIdsToExclude
                                        // handles the exclusions. An object found in both
                                        // dictionaries is listed twice.
                                        List<MullionObject> allMullions = new List<MullionObject>();

                                        foreach (KeyValuePair<int, MullionObject> kvp in _contourMullionsCollection)
                                        {
                                            allMullions.Add(kvp.Value);
                                        }

                                        foreach (KeyValuePair<int, MullionObject> kvp in _insideMullionsCollection)
                                        {
                                            allMullions.Add(kvp.Value);
                                        }

                                        // The four ref values start at 0 and null, so a run that
                                        // hits nothing keeps a zero extension and null neighbour
                                        // lists.
                                        SolidIntersectionOfSelectedMullionInGroupedCurtainWall(uiapp, lineForIntersection, elementIdsToExclude, allMullions, _contourMullionsCollection, _insideMullionsCollection, ref startExtension, ref endExtension, ref startPointMullions, ref endPointMullions, _curtainGridObject.CurtainGridWall.Orientation, isFrameMullion);

                                        mullionObject.StartExtension = startExtension;
                                        mullionObject.EndExtension = endExtension;

                                        // An extension of 0.0001 or less counts as none and leaves
                                        // both the cut and the frame flag false. Only the first
                                        // neighbour in each list decides the frame flag.
                                        if (mullionObject.StartExtension > 0.0001)
                                        {
                                            mullionObject.StartCut = true;
                                            if (startPointMullions != null && startPointMullions[0].isFrame)
                                            {
                                                mullionObject.StartFrame = true;

                                            }
                                        }

                                        if (mullionObject.EndExtension > 0.0001)
                                        {
                                            mullionObject.EndCut = true;
                                            if (endPointMullions != null && endPointMullions[0].isFrame)
                                            {
                                                mullionObject.EndFrame = true;
                                            }
                                        }

                                        mullionObject.mullionsOnStartPoint = startPointMullions;
                                        mullionObject.mullionsOnEndPoint = endPointMullions;

                                        // The extensions are applied to both ends, passed by ref,
                                        // before the final line is built, so LocationCurveCurve,
                                        // locStart and locEnd all describe the lengthened run.
                                        LineUtils.LengthenLine(ref locStart, ref locEnd, startExtension, endExtension);

                                        mullionObject.LocationCurveCurve = LineUtils.NewLineBound(locStart, locEnd);

                                        mullionObject.locStart = locStart;
                                        mullionObject.locEnd = locEnd;

                                        // This only ever sets the flag, so a value that is already
                                        // true stays true even when the run is not vertical.
                                        if (VectorUtils.IsVertical((mullionObject.LocationCurveCurve as Line).Direction))
                                        {
                                            mullionObject.ElementIsVertical = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The second pass keeps every grouped object that was not absorbed, in family
                    // and type order. Absorbed pieces, and objects that failed the grouping
                    // checks, therefore drop out of the list.
                    foreach (KeyValuePair<int, Family> familyKeyValuePair in mullionFamilies)
                    {
                        if (familyKeyValuePair.Value != null)
                        {
                            foreach (KeyValuePair<int, int> typeKeyValuePair in mullionFamillyTypeFamilyConnectionDictionary[familyKeyValuePair.Key])
                            {
                                foreach (MullionObject mullionObject in mullionTypeInstances[typeKeyValuePair.Key])
                                {
                                    if (!mullionsAddedToThisMullion.ContainsKey(mullionObject.ElementId.IntegerValue))
                                        mullionsCollectionFinal.Add(mullionObject);
                                }
                            }
                        }
                    }

                    // The caller's variable is replaced through ref; the original list object
                    // itself is not changed.
                    mullionsCollection = mullionsCollectionFinal;
                }
            }
        }

        /// <summary>
        /// Finds which mullions the cut line runs into and how far the run must be lengthened at
        /// each end. For each mullion that is not excluded and whose type name does not contain
        /// dummy (the comparison is case-sensitive), the fine-detail instance solids are searched
        /// face by face, and each face the line crosses becomes a start hit or an end hit. Every
        /// hit overwrites the matching extension and appends the mullion to its list, so the last
        /// face processed sets the value. Any exception ends the search and keeps what was already
        /// found.
        /// </summary>
        public static void SolidIntersectionOfSelectedMullionInGroupedCurtainWall(UIApplication uiapp, Line mullionLine, HashSet<int> elementIdsToExclude, List<MullionObject> allMullions, Dictionary<int, MullionObject> contourMullionsCollection, Dictionary<int, MullionObject> insideMullionsCollection, ref double startExtension, ref double endExtension, ref List<MullionObject> startPointMullions, ref List<MullionObject> endPointMullions, XYZ curtainOrientation, bool isFrameMullion = false)
        {
            try
            {
                XYZ locStart = CurveUtils.GetEndPoint(mullionLine, 0);
                XYZ locEnd = CurveUtils.GetEndPoint(mullionLine, 1);

                foreach (MullionObject mullionObject in allMullions)
                {
                    if (!elementIdsToExclude.Contains(mullionObject.ElementId.IntegerValue))
                    {
                        GeometryElement geomElement = GeometryObjectUtils.GetGeometryElement(mullionObject.Mullion, uiapp.Application.Create, null, true, false, ViewDetailLevel.Fine, null);
                        if (!mullionObject.Mullion.MullionType.Name.Contains("dummy"))
                        {
                            if (geomElement != null)
                            {
                                foreach (GeometryObject gObj in geomElement)
                                {
                                    if (gObj != null && gObj is GeometryInstance)
                                    {
                                        GeometryInstance gObjGeomInstance = gObj as GeometryInstance;

                                        GeometryElement geomInstanceElement = gObjGeomInstance.GetInstanceGeometry();

                                        if (geomInstanceElement != null)
                                        {
                                            foreach (GeometryObject geomInstance in geomInstanceElement)
                                            {
                                                if (geomInstance != null && geomInstance is Solid)
                                                {
                                                    Solid solid = geomInstance as Solid;

                                                    if (solid.Faces != null)
                                                    {
                                                        FaceArrayIterator faces = solid.Faces.ForwardIterator();

                                                        while (faces.MoveNext())
                                                        {
                                                            if (faces.Current is Face)
                                                            {
                                                                Face face = faces.Current as Face;

                                                                // Revit reports Overlap when the line meets the
                                                                // face, and any other result skips the face.
                                                                SetComparisonResult setComparisonResult = face.Intersect(mullionLine);

                                                                if (setComparisonResult == SetComparisonResult.Overlap)
                                                                {
                                                                    // Both ends of the cut line are projected onto the
                                                                    // face that was hit. A start lying on the face
                                                                    // within 0.001 makes this a start hit; otherwise any
                                                                    // projection of the end counts as an end hit.
                                                                    XYZ locStartProj = ProjectionUtils.GetPointProjected(face, locStart);
                                                                    XYZ locEndProj = ProjectionUtils.GetPointProjected(face, locEnd);

                                                                    // Two widths are read from the hit mullion's type:
                                                                    // the near view-bound offset, falling back to
                                                                    // mullion width 1, and the bottom view-bound offset,
                                                                    // falling back to width 2. Each width that cannot be
                                                                    // read counts as 0.
                                                                    Parameter wView = ParameterUtils.GetParameter(mullionObject.Mullion.MullionType, BuiltInParameter.VIEWER_BOUND_OFFSET_NEAR);
                                                                    Parameter wOuter = ParameterUtils.GetParameter(mullionObject.Mullion.MullionType, BuiltInParameter.VIEWER_BOUND_OFFSET_BOTTOM);

                                                                    if (wView == null)
                                                                    {
                                                                        wView = ParameterUtils.GetParameter(mullionObject.Mullion.MullionType, BuiltInParameter.RECT_MULLION_WIDTH1);
                                                                    }

                                                                    if (wOuter == null)
                                                                    {
                                                                        wOuter = ParameterUtils.GetParameter(mullionObject.Mullion.MullionType, BuiltInParameter.RECT_MULLION_WIDTH2);
                                                                    }

                                                                    double elementOrdinaryWidth = 0;
                                                                    double elementViewWidth = 0;

                                                                    if (wView != null)
                                                                    {
                                                                        elementOrdinaryWidth += wView.AsDouble();
                                                                    }

                                                                    if (wOuter != null)
                                                                    {
                                                                        elementViewWidth += wOuter.AsDouble();
                                                                    }

                                                                    // The hit mullion's own centre line is offset
                                                                    // against the wall orientation by its far offset, in
                                                                    // the same way as the cut line. That offset line is
                                                                    // then intersected with the cut line and tested for
                                                                    // a right angle. If any of this throws, the point
                                                                    // stays null and the flag stays true.
                                                                    XYZ intersectionPointWithMullionLineAndMullionCenterLine = null;

                                                                    bool isMullionLinePeprendicularToMullionCenterLine = true;

                                                                    // take offset of curve and find intersection point and check if mullion line is perpendicular to offset line

                                                                    try
                                                                    {
                                                                        Parameter thickness = ParameterUtils.GetParameter(mullionObject.Mullion.MullionType, BuiltInParameter.VIEWER_BOUND_OFFSET_FAR);

                                                                        double distance = 0;

                                                                        if (thickness != null)
                                                                        {
                                                                            distance = thickness.AsDouble();
                                                                        }

                                                                        // This is the hit mullion's stored curve, which for
                                                                        // a survivor handled earlier is already its merged
                                                                        // and lengthened line.
                                                                        XYZ origin = CurveUtils.GetEndPoint(mullionObject.LocationCurveCurve, 0);
                                                                        XYZ end = CurveUtils.GetEndPoint(mullionObject.LocationCurveCurve, 1);

                                                                        XYZ locStartCutLine = origin + (-curtainOrientation) * distance;
                                                                        XYZ locEndCutLine = end + (-curtainOrientation) * distance;

                                                                        Line lineForIntersection = LineUtils.NewLineBound(locStartCutLine, locEndCutLine);

                                                                        intersectionPointWithMullionLineAndMullionCenterLine = LineUtils.GetLinesIntersectionPoint(mullionLine, lineForIntersection);
                                                                        isMullionLinePeprendicularToMullionCenterLine = LineUtils.IsLinesPerpendicular(mullionLine, lineForIntersection);
                                                                    }
                                                                    catch
                                                                    {

                                                                    }

                                                                    // Start hit. On a contour mullion the extension is
                                                                    // the sum of both widths, e.g. 0.05 + 0.03 = 0.08.
                                                                    // It becomes 0 for a frame run whose offset lines
                                                                    // cross exactly at the start, and 0 for an inner run
                                                                    // that meets the offset line at an angle other than
                                                                    // a right angle. A hit on a mullion outside the
                                                                    // contour set lengthens the start by the second
                                                                    // width only.
                                                                    if (locStartProj != null && locStartProj.DistanceTo(locStart) < 0.001)
                                                                    {
                                                                        if (contourMullionsCollection.ContainsKey(mullionObject.ElementId.IntegerValue))
                                                                        {
                                                                            startExtension = elementOrdinaryWidth + elementViewWidth;

                                                                            // if is frame and offseted curve and mullion line interesection is on start point
                                                                            if (isFrameMullion && intersectionPointWithMullionLineAndMullionCenterLine != null && intersectionPointWithMullionLineAndMullionCenterLine.DistanceTo(locStart) < 0.001)
                                                                            {
                                                                                startExtension = 0;
                                                                            }

                                                                            // if is mullion and offseted mullion line and mullion intersection line is not perpendicular
                                                                            if (!isFrameMullion && !isMullionLinePeprendicularToMullionCenterLine)
                                                                            {
                                                                                startExtension = 0;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            startExtension = elementViewWidth;
                                                                        }

                                                                        if (startPointMullions == null)
                                                                        {
                                                                            startPointMullions = new List<MullionObject>();
                                                                        }

                                                                        startPointMullions.Add(mullionObject);
                                                                    }
                                                                    else if (locEndProj != null)
                                                                    {
                                                                        if (contourMullionsCollection.ContainsKey(mullionObject.ElementId.IntegerValue))
                                                                        {
                                                                            endExtension = elementOrdinaryWidth + elementViewWidth;

                                                                            // if is frame and offseted curve and mullion line interesection is on end point
                                                                            if (isFrameMullion && intersectionPointWithMullionLineAndMullionCenterLine != null && intersectionPointWithMullionLineAndMullionCenterLine.DistanceTo(locEnd) < 0.001)
                                                                            {
                                                                                endExtension = 0;
                                                                            }

                                                                            // if is mullion and offseted mullion line and mullion intersection line is not perpendicular
                                                                            if (!isFrameMullion && !isMullionLinePeprendicularToMullionCenterLine)
                                                                            {
                                                                                endExtension = 0;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            endExtension = elementOrdinaryWidth;
                                                                        }

                                                                        if (endPointMullions == null)
                                                                        {
                                                                            endPointMullions = new List<MullionObject>();
                                                                        }

                                                                        endPointMullions.Add(mullionObject);
                                                                    }

                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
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
        }

        /// <summary>
        /// Marks the left frame side. Among vertical frame pieces that have a curve, the one whose
        /// start point lies nearest the grid origin is flagged, with ties going to the first piece
        /// found, and then the chain of vertical pieces continuing from its end is flagged too. The
        /// result depends on ElementIsVertical already being set. Errors are swallowed.
        /// </summary>
        public static void FindLeftSideFrame(ref List<MullionObject> frameMullions, CurtainGridObject curtainGridObject)
        {
            try
            {
                if (frameMullions != null && frameMullions.Count > 0 && curtainGridObject != null && curtainGridObject.origin != null)
                {
                    int id = -1;
                    double dist = double.MaxValue;

                    foreach (MullionObject mullionObject in frameMullions)
                    {
                        if (mullionObject != null && mullionObject.ElementIsVertical && mullionObject.LocationCurveCurve != null)
                        {
                            double tempDistance = curtainGridObject.origin.DistanceTo(CurveUtils.GetEndPoint(mullionObject.LocationCurveCurve, 0));

                            if (tempDistance < dist)
                            {
                                dist = tempDistance;
                                id = mullionObject.Id;
                            }
                        }
                    }

                    // id stays -1 when no vertical piece qualifies, and then nothing is marked.
                    if (id != -1)
                    {
                        foreach (MullionObject mullionObject in frameMullions)
                        {
                            if (mullionObject != null && mullionObject.Id == id)
                            {
                                mullionObject.LeftSideFrame = true;
                                SetAllConnectedVerticalMullionsAsLeftSideMullions(mullionObject, ref frameMullions);
                                break;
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
        /// Follows the chain one step at a time: the first other vertical piece whose locStart is
        /// within 0.001 of m.locEnd is flagged and becomes the next m. Only end-to-start links are
        /// followed. Example: A from 0 to 3 flags B from 3 to 6, which then flags C from 6 to 9,
        /// while a piece ending at 0 is never reached.
        /// </summary>
        private static void SetAllConnectedVerticalMullionsAsLeftSideMullions(MullionObject m, ref List<MullionObject> frameMullions)
        {
            foreach (MullionObject mullionObject in frameMullions)
            {
                if (mullionObject != null && mullionObject.Id != m.Id && mullionObject.ElementIsVertical && mullionObject.LocationCurveCurve != null && mullionObject.locStart.DistanceTo(m.locEnd) < 0.001)
                {
                    mullionObject.LeftSideFrame = true;
                    SetAllConnectedVerticalMullionsAsLeftSideMullions(mullionObject, ref frameMullions);
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the bottom frame in the same way, seeding from horizontal pieces that are not
        /// vertical and not flagged as left side, and choosing the one whose start lies nearest the
        /// grid origin.
        /// </summary>
        public static void FindBottomFrame(ref List<MullionObject> frameMullions, CurtainGridObject curtainGridObject)
        {
            try
            {
                if (frameMullions != null && frameMullions.Count > 0 && curtainGridObject != null && curtainGridObject.origin != null)
                {
                    int id = -1;
                    double dist = double.MaxValue;

                    foreach (MullionObject mullionObject in frameMullions)
                    {
                        if (mullionObject != null && !mullionObject.ElementIsVertical && !mullionObject.LeftSideFrame && mullionObject.LocationCurveCurve != null && CurveUtils.IsHorizontal(mullionObject.LocationCurveCurve))
                        {
                            double tempDistance = curtainGridObject.origin.DistanceTo(CurveUtils.GetEndPoint(mullionObject.LocationCurveCurve, 0));

                            if (tempDistance < dist)
                            {
                                dist = tempDistance;
                                id = mullionObject.Id;
                            }
                        }
                    }

                    if (id != -1)
                    {
                        foreach (MullionObject mullionObject in frameMullions)
                        {
                            if (mullionObject != null && mullionObject.Id == id)
                            {
                                mullionObject.ElementIsBottomFrame = true;
                                SetAllConnectedHorizontalMullionsAsBottomFrameMullions(mullionObject, ref frameMullions);
                                break;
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
        /// Uses the same end-to-start chaining as the vertical case, limited to horizontal,
        /// non-vertical pieces not flagged as left side.
        /// </summary>
        private static void SetAllConnectedHorizontalMullionsAsBottomFrameMullions(MullionObject m, ref List<MullionObject> frameMullions)
        {
            foreach (MullionObject mullionObject in frameMullions)
            {
                if (mullionObject != null && mullionObject.Id != m.Id && !mullionObject.ElementIsVertical && !mullionObject.LeftSideFrame && mullionObject.LocationCurveCurve != null && CurveUtils.IsHorizontal(mullionObject.LocationCurveCurve) && mullionObject.locStart.DistanceTo(m.locEnd) < 0.001)
                {
                    mullionObject.ElementIsBottomFrame = true;
                    SetAllConnectedHorizontalMullionsAsBottomFrameMullions(mullionObject, ref frameMullions);
                    break;
                }
            }
        }

        /// <summary>
        /// Searches the frame list first and falls back to the inside list only when nothing was
        /// found there, so a frame match wins when both lists hold the id.
        /// </summary>
        public static MullionObject FindMullionById(int id, List<MullionObject> frameMullions, List<MullionObject> insideMullions)
        {
            MullionObject mullionObject = null;

            try
            {
                if (frameMullions != null && frameMullions.Count > 0)
                {
                    mullionObject = FindMullionById(id, frameMullions);
                }

                if (mullionObject == null && insideMullions != null)
                {
                    mullionObject = FindMullionById(id, insideMullions);
                }
            }
            catch
            {

            }

            return mullionObject;
        }

        /// <summary>
        /// Returns the first object whose own Id equals id or, failing that, the first object that
        /// absorbed id. A direct match stops the scan. A connected match is kept while the scan
        /// goes on, so a later direct match replaces it. Returns null when nothing matches.
        /// </summary>
        public static MullionObject FindMullionById(int id, List<MullionObject> mullions)
        {
            MullionObject mullionObject = null;

            try
            {
                if (mullions != null && mullions.Count > 0)
                {
                    foreach (MullionObject mullion in mullions)
                    {
                        if (mullion != null && mullion.Id != -1 && mullion.Id == id)
                        {
                            mullionObject = mullion;
                            break;
                        }

                        if (mullionObject == null && mullion.ListOfMullionsConectedToThisMullion != null && mullion.ListOfMullionsConectedToThisMullion.Count > 0 && mullion.ListOfMullionsConectedToThisMullion.ContainsKey(id))
                        {
                            mullionObject = mullion;
                        }
                    }
                }
            }
            catch
            {

            }

            return mullionObject;
        }

        /// <summary>
        /// Places a structural beam on level along the saved line, moved by originAssembly and with
        /// yOffset added to the Y of both ends. Revit allows NewFamilyInstance only inside an open
        /// transaction. Any failure is logged and null is returned.
        /// </summary>
        public FamilyInstance CreateBeam(Document doc, FamilySymbol familySymbol, Level level, double sillHeight, double yOffset, XYZ originAssembly)
        {
            FamilyInstance fi = null;

            try
            {
                XYZ locStart = locStartXML.GetXYZ();
                XYZ locEnd = locEndXML.GetXYZ();

                locStart += originAssembly;
                locEnd += originAssembly;

                locStart = new XYZ(locStart.X, locStart.Y + yOffset, locStart.Z);
                locEnd = new XYZ(locEnd.X, locEnd.Y + yOffset, locEnd.Z);

                Curve curve = LineUtils.NewLineBound(locStart, locEnd);

                fi = doc.Create.NewFamilyInstance(curve, familySymbol, level, StructuralType.Beam);

            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex.Message);
                fi = null;
            }

            return fi;
        }

        /// <summary>
        /// Moves both saved ends by yOffset on Y and sillHeight on Z. A generic-model symbol is
        /// placed on the Center (Front/Back) reference plane through FamilyCreate. A
        /// structural-framing symbol is placed as a beam through NewInstances. Any other category,
        /// or a symbol with no category, returns null.
        /// </summary>
        public FamilyInstance CreateBeam(Document doc, FamilySymbol familySymbol, Level level, double sillHeight, double yOffset)
        {
            FamilyInstance fi = null;

            try
            {
                XYZ locStart = locStartXML.GetXYZ();
                XYZ locEnd = locEndXML.GetXYZ();

                double dif1 = locStart.X - locEnd.X;
                double dif2 = locStart.Y - locEnd.Y;

                XYZ xyzStart = null;

                // Start X is moved by a tiny fixed amount whenever start X is not more than 0.0001
                // above end X. Example: start 2 and end 5 give -3, so it moves; start 5 and end 2
                // give 3, so it does not.
                if (locStart.X - locEnd.X < 0.0001)
                {
                    xyzStart = new XYZ(locStart.X - 0.000000000000003, locStart.Y + yOffset, locStart.Z + sillHeight);
                }
                else
                {
                    xyzStart = new XYZ(locStart.X, locStart.Y + yOffset, locStart.Z + sillHeight);
                }

                XYZ xyzEnd = null;

                xyzEnd = new XYZ(locEnd.X, locEnd.Y + yOffset, locEnd.Z + sillHeight);

                Curve curve = null;

                try
                {
                    if (familySymbol.Category != null && familySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                    {
                        // Both ends are projected onto this plane, so the line lies in the plane
                        // whose reference hosts the new instance.
                        ReferencePlane fRefPlane = CollectorUtils.GetRefPlaneByName("Center (Front/Back)", doc);

                        Plane fRefPlaneGeom = fRefPlane.GetPlane();

                        XYZ xyzStartRefPlaneXYZ = ProjectionUtils.PointProjectionOnPlane(fRefPlaneGeom, xyzStart);
                        XYZ xyzEndRefPlaneXYZ = ProjectionUtils.PointProjectionOnPlane(fRefPlaneGeom, xyzEnd);

                        curve = LineUtils.NewLineBound(xyzStartRefPlaneXYZ, xyzEndRefPlaneXYZ);

                        fi = doc.FamilyCreate.NewFamilyInstance(fRefPlane.GetReference(), curve as Line, familySymbol);

                        return fi;
                    }
                    else if (familySymbol.Category != null && familySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    {
                        curve = LineUtils.NewLineBound(xyzStart, xyzEnd);

                        FamilyInstanceCreationData fiCreationData = doc.Application.Create.NewFamilyInstanceCreationData(curve, familySymbol, level, StructuralType.Beam);

                        List<FamilyInstanceCreationData> fiCreationDataList = new List<FamilyInstanceCreationData>();
                        fiCreationDataList.Add(fiCreationData);

                        ElementSet createdInstances = null;

                        // If the batch creation throws, a localised message is logged and null is
                        // returned at once.
                        try
                        {
                            createdInstances = FamilyDocumentUtils.NewInstances(doc, fiCreationDataList);
                        }
                        catch
                        {
                            Logger.WriteLine(Localization.GetString("message007"));
                            return null;
                        }

                        // Returns the first non-null created element, cast to FamilyInstance,
                        // which gives null if that element is of another kind.
                        if (createdInstances != null && createdInstances.Size > 0)
                        {
                            foreach (Element el in createdInstances)
                            {
                                if (el != null)
                                {
                                    fi = el as FamilyInstance;
                                    return fi;
                                }
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                catch
                {
                    fi = null;
                }

                


            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex.Message);
            }

            return fi;
        }

        /// <summary>
        /// Cuts or copes mullionInstance against each other inserted beam whose saved line meets
        /// this object's saved line at one of this line's two ends, within 0.0001. Other beams are
        /// looked up by element id in instanceMullionObjectInfo, and beams not found there are
        /// skipped. With cope false CutBeam is used; with cope true CopeBeam is used with
        /// copingDistance. An error on one beam does not stop the others.
        /// </summary>
        public void CutCopeMullion(Document doc, FamilyInstance mullionInstance, Dictionary<int, MullionObject> instanceMullionObjectInfo, List<FamilyInstance> allInsertedMullions, double copingDistance = 0, bool cope = false)
        {
            try
            {
                XYZ locStart = locStartXML.GetXYZ();
                XYZ locEnd = locEndXML.GetXYZ();

                Line curve = LineUtils.NewLineBound(locStart, locEnd);

                foreach (FamilyInstance instance in allInsertedMullions)
                {
                    try
                    {
                        if (instance.Id.IntegerValue != mullionInstance.Id.IntegerValue && instanceMullionObjectInfo.ContainsKey(instance.Id.IntegerValue))
                        {
                            XYZ locStartInstance = instanceMullionObjectInfo[instance.Id.IntegerValue].locStartXML.GetXYZ();
                            XYZ locEndInstance = instanceMullionObjectInfo[instance.Id.IntegerValue].locEndXML.GetXYZ();

                            Line curveInstance = LineUtils.NewLineBound(locStartInstance, locEndInstance);

                            XYZ intersectionPoint = LineUtils.GetLinesIntersectionPoint(curve, curveInstance);

                            if (intersectionPoint != null)
                            {
                                if (locStart.DistanceTo(intersectionPoint) < 0.0001 || locEnd.DistanceTo(intersectionPoint) < 0.0001)
                                {
                                    if (!cope)
                                    {
                                        CutBeam(doc, mullionInstance, instance);
                                    }
                                    else
                                    {
                                        CopeBeam(mullionInstance, instance, copingDistance);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    { }

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Copes mullionInstance with instance, then writes copingDistance into the coping distance
        /// parameter when that parameter exists. The result is true when neither step throws, even
        /// if the parameter is absent. Otherwise both beams are logged as Family:Type:ID - n and
        /// the result is false.
        /// </summary>
        public static bool CopeBeam(FamilyInstance mullionInstance, FamilyInstance instance, double copingDistance)
        {
            bool success = false;

            try
            {
                mullionInstance.AddCoping(instance);

                Parameter copingSizeParameter = ParameterUtils.GetParameter(mullionInstance, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);

                if (copingSizeParameter != null)
                {
                    ParameterUtils.SetParameterValue(copingSizeParameter, copingDistance);
                }

                success = true;
            }
            catch (Exception ex)
            {
                string mullionName = mullionInstance.Symbol.Family.Name + ":" + mullionInstance.Symbol.Name + ":ID - " + mullionInstance.Id.IntegerValue.ToString();
                string mullionToCutWithName = instance.Symbol.Family.Name + ":" + instance.Symbol.Name + ":ID - " + instance.Id.IntegerValue.ToString();
                Logger.WriteLine(string.Format("During cope of mullion '{0}' with mullion '{1}' error occured:'{2}'", mullionName, mullionToCutWithName, ex.Message));
            }

            return success;
        }

        /// <summary>
        /// The main beam is cut by oBeam. A void cut is tried when CanCutVoids returns true. If it
        /// returns false, or the void cut throws, a solid-to-solid cut is tried. A refusal or an
        /// error on that path is logged with both names. The return value is true only when one of
        /// the cuts was added.
        /// </summary>
        public static bool CutBeam(Document doc, FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            // Set only when a cut was actually added.
            bool cutSuccess = false;

            // Means that the solid-to-solid fallback is needed, not that a cut succeeded.
            bool normalCutSuccess = false;



            try
            {
                if (BeamUtils.CanCutVoids(oMainBeam, oBeam))
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(doc, oMainBeam, oBeam);
                    cutSuccess = true;
                }
                else
                {
                    normalCutSuccess = true;
                }
            }
            catch
            {
                normalCutSuccess = true;
            }

            if (normalCutSuccess)
            {
                try
                {
                    // oBeam is tested as the element that cuts and oMainBeam as the one being cut,
                    // and failureReason receives the reason when Revit refuses.
                    CutFailureReason failureReason = default(CutFailureReason);

                    if (SolidSolidCutUtils.CanElementCutElement(oBeam, oMainBeam, out failureReason))
                    {
                        // Passing false leaves the faces of the cutting solid unsplit.
                        SolidSolidCutUtils.AddCutBetweenSolids(doc, oMainBeam, oBeam, false);
                        cutSuccess = true;
                    }
                    else
                    {
                        string mullionName = oMainBeam.Symbol.Family.Name + ":" + oMainBeam.Symbol.Name + ":ID - " + oMainBeam.Id.IntegerValue.ToString();
                        string mullionToCutWithName = oBeam.Symbol.Family.Name + ":" + oBeam.Symbol.Name + ":ID - " + oBeam.Id.IntegerValue.ToString();
                        Logger.WriteLine(string.Format("During cut of mullion '{0}' with mullion '{1}' error occured:'{2}'", mullionName, mullionToCutWithName, failureReason.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    string mullionName = oMainBeam.Symbol.Family.Name + ":" + oMainBeam.Symbol.Name + ":ID - " + oMainBeam.Id.IntegerValue.ToString();
                    string mullionToCutWithName = oBeam.Symbol.Family.Name + ":" + oBeam.Symbol.Name + ":ID - " + oBeam.Id.IntegerValue.ToString();
                    Logger.WriteLine(string.Format("During cut of mullion '{0}' with mullion '{1}' error occured:'{2}'", mullionName, mullionToCutWithName, ex.Message));
                }

            }

            return cutSuccess;
        }

        /// <summary>
        /// Turns the first neighbour found at each end into a saved id. It looks in mullions first
        /// and then in frameMullions, and resolves an absorbed piece to the mullion that contains
        /// it. An end with no neighbours keeps its current id. It must run while
        /// mullionsOnStartPoint and mullionsOnEndPoint are still set, because they are not saved.
        /// </summary>
        internal void AssignStartAndEndMullionsIdForCut(List<MullionObject> mullions, List<MullionObject> frameMullions)
        {
            if (this.mullionsOnStartPoint != null)
            {
                if (this.mullionsOnStartPoint != null && this.mullionsOnStartPoint.Count > 0)
                {
                    StarExtentionMullionId = FindIdOfMullionToCutWith(mullions, mullionsOnStartPoint[0].Id);

                    if (StarExtentionMullionId == -1)
                    {
                        StarExtentionMullionId = FindIdOfMullionToCutWith(frameMullions, mullionsOnStartPoint[0].Id);
                    }
                }
            }

            if (this.mullionsOnEndPoint != null)
            {
                if (this.mullionsOnEndPoint != null && this.mullionsOnEndPoint.Count > 0)
                {
                    EndExtentionMullionId = FindIdOfMullionToCutWith(mullions, mullionsOnEndPoint[0].Id);

                    if (EndExtentionMullionId == -1)
                    {
                        EndExtentionMullionId = FindIdOfMullionToCutWith(frameMullions, mullionsOnEndPoint[0].Id);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Id of the first object other than this one whose Id equals id, or whose
        /// connected dictionary contains id. Example: if piece 12 was merged into 7, asking for 12
        /// returns 7. Returns -1 when nothing matches.
        /// </summary>
        private int FindIdOfMullionToCutWith(List<MullionObject> mullions, int id)
        {
            int returnId = -1;

            foreach (MullionObject m in mullions)
            {
                if (Id != m.Id)
                {
                    if (m.Id == id || (m.ListOfMullionsConectedToThisMullion != null && m.ListOfMullionsConectedToThisMullion.ContainsKey(id)))
                    {
                        returnId = m.Id;
                        break;
                    }
                }
            }

            return returnId;
        }
    }
}
