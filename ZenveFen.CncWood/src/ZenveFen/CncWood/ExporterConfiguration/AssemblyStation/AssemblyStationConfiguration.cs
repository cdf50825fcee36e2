/*
 * Holds the assembly-station export options as bindable properties and derives a set of XmlIgnore
 * flags from Core.SawType that tell which options apply to the current CNC type. XmlSerializer
 * leaves out the XmlIgnore members when it writes these settings.
 * FillAvailableFileJoinedFileNameParameters builds the candidate list for JoinedFileNameParameter
 * from sample walls, floors, roofs and trusses of a document. It puts the entry from
 * GetDefaultCombinedFrameMarksParameterInfoBase first, then rebinds JoinedFileNameParameter to a
 * matching list entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Utilities.Comparers;

namespace ZenveFen.CncWood.ExporterConfiguration.AssemblyStation
{
    public class AssemblyStationConfiguration : BindableBase
    {
        #region FieldsProperties
        private bool _exportAsMultiPanelInOneFile;
        public bool ExportAsMultiPanelInOneFile
        {
            get => _exportAsMultiPanelInOneFile;
            set => SetProperty(ref _exportAsMultiPanelInOneFile, value);
        }
        private bool _jointToOneFile;
        public bool JointToOneFile
        {
            get => _jointToOneFile;
            set => SetProperty(ref _jointToOneFile, value);
        }

        /// <summary>
        /// True for Paragon, PBSmartFrame, PBSmartPanel, PBJobEditor and Demo, and false for any
        /// other Core.SawType. It is recomputed on every read, and nothing in this class raises a
        /// change notification for it.
        /// </summary>
        [XmlIgnore]
        public bool JointToOneFileVisible
        {
            get => Core.SawType == CncType.Paragon ||
                   Core.SawType == CncType.PBSmartFrame ||
                   Core.SawType == CncType.PBSmartPanel ||
                   Core.SawType == CncType.PBJobEditor ||
                   Core.SawType == CncType.Demo;
        }

        private double _clearSpacing;
        public double ClearSpacing
        {
            get => _clearSpacing;
            set => SetProperty(ref _clearSpacing, value);
        }

        /// <summary>
        /// Shares PBSmartPanel, PBJobEditor and PBSmartFrame with JointToOneFileVisible, adds
        /// Homag, and leaves out Paragon and Demo.
        /// </summary>
        [XmlIgnore]
        public bool ClearSpacingVisible
        {
            get => Core.SawType == CncType.PBSmartPanel ||
                   Core.SawType == CncType.PBJobEditor ||
                   Core.SawType == CncType.Homag ||
                   Core.SawType == CncType.PBSmartFrame;
        }

        private bool _keepTrailingZeros;

        public bool KeepTrailingZeros
        {
            get => _keepTrailingZeros;
            set => SetProperty(ref _keepTrailingZeros, value);
        }

        [XmlIgnore]
        public bool KeepTrailingZerosVisible
        {
            get => Core.SawType == CncType.Homag;
        }
        #region Assembly Station
        /// <summary>
        /// This is an inverted test: every CNC type except Hundegger, Doors and EasyFrameCut gives
        /// true, so any other CncType value is included as well.
        /// </summary>
        [XmlIgnore]
        public bool AssemblyStationSettingsVisible
        {
            get => Core.SawType != CncType.Hundegger &&
                   Core.SawType != CncType.Doors &&
                   Core.SawType != CncType.EasyFrameCut;
        }
        [XmlIgnore]
        public bool MultiPanelExportVisible
        {
            get { return false;}
        }

        [XmlIgnore]
        public Document Doc { get; set; }

        /// <summary>
        /// This is the same condition that gates FillAvailableFileJoinedFileNameParameters, so only
        /// Paragon gets a candidate list built.
        /// </summary>
        [XmlIgnore]
        public bool JoinedFileNameParameterVisible
        {
            get => Core.SawType == CncType.Paragon;
        }
        private ParameterInfoBase _joinedFileNameParameter;
        public ParameterInfoBase JoinedFileNameParameter
        {
            get => _joinedFileNameParameter;
            set => SetProperty(ref _joinedFileNameParameter, value);
        }

        private bool _separateFramesByFileNameParameter;
        public bool SeparateFramesByFileNameParameter
        {
            get => _separateFramesByFileNameParameter;
            set => SetProperty(ref _separateFramesByFileNameParameter, value);
        }

        /// <summary>
        /// It is used only for UI to select Parameter to be used as 
        /// JoinedFileNameParameter
        /// </summary>
        [XmlIgnore]
        private List<ParameterInfoBase> _availableFileJoinedFileNameParameters;
        [XmlIgnore]
        public List<ParameterInfoBase> AvailableFileJoinedFileNameParameters
        {
            get => _availableFileJoinedFileNameParameters;
            set => _availableFileJoinedFileNameParameters = value;
        }

        /// <summary>
        /// Runs only for Paragon and only while the candidate list is null or empty. Because the
        /// list is created and then gets the default entry inserted, a later call normally does
        /// nothing, and the list keeps reflecting the document passed first.
        /// </summary>
        internal void FillAvailableFileJoinedFileNameParameters(Document doc)
        {
            if (JoinedFileNameParameterVisible &&
                _availableFileJoinedFileNameParameters.IsNullOrEmptyIList())
            {
                try
                {
                    // The list is created before sampling so that the duplicate check below and
                    // the final Insert have a list even when the inner try fails.
                    AvailableFileJoinedFileNameParameters = new List<ParameterInfoBase>();

                    try
                    {
                        // Takes one instance, with element types excluded, from each of walls,
                        // floors, roofs and structural trusses. Categories with no instances are
                        // skipped, so a document with none of them yields only the default entry.
                        Element sampleElement1 = new FilteredElementCollector(doc)
                                        .WhereElementIsNotElementType()
                                        .OfCategoryId(new ElementId(BuiltInCategory.OST_Walls))
                                        .FirstOrDefault();
                        Element sampleElement2 = new FilteredElementCollector(doc)
                        .WhereElementIsNotElementType()
                        .OfCategoryId(new ElementId(BuiltInCategory.OST_Floors))
                        .FirstOrDefault();

                        Element sampleElement3 = new FilteredElementCollector(doc)
                        .WhereElementIsNotElementType()
                        .OfCategoryId(new ElementId(BuiltInCategory.OST_Roofs))
                        .FirstOrDefault();

                        Element sampleElement4 = new FilteredElementCollector(doc)
                        .WhereElementIsNotElementType()
                        .OfCategoryId(new ElementId(BuiltInCategory.OST_StructuralTruss))
                        .FirstOrDefault();

                        List<Element> es = new List<Element>();
                        if (sampleElement1 != null) es.Add(sampleElement1);
                        if (sampleElement2 != null) es.Add(sampleElement2);

                        if (sampleElement3 != null) es.Add(sampleElement3);
                        if (sampleElement4 != null) es.Add(sampleElement4);

                        if (es.Count > 0)
                        {
                            foreach (Element element in es)
                            {
                                // Collects text parameters in the Identity Data group and adds the
                                // type mark. The instance Mark is then removed, as is any
                                // parameter that AreEqual matches to one gathered from an earlier
                                // sample. Example: if the wall yields A and B and the floor yields
                                // B and C, the floor's B is dropped and the list holds A, B and C.
                                List<ParameterInfoBase> pl = ParameterInfoBase.GetAllParametersFromElement(element, false, ParameterType.Text).FindAll(x => x.ParameterGroup == BuiltInParameterGroup.PG_IDENTITY_DATA);
                                Parameter pM = element.GetParameter(BuiltInParameter.ALL_MODEL_TYPE_MARK);
                                if (pM != null) pl.Add(ParameterInfoBase.CreateParameterInfoBase(pM, true));
                                if (!pl.IsNullOrEmptyIList())
                                {
                                    pl.RemoveAll(p => p.BuiltinParam == BuiltInParameter.ALL_MODEL_MARK ||
                                                      AvailableFileJoinedFileNameParameters.Any(ap => ParameterInfoBase.AreEqual(ap, p)));
                                    if (!pl.IsNullOrEmptyIList())
                                        _availableFileJoinedFileNameParameters.AddRange(pl);
                                }
                            }

                            // Sorting replaces the list instance. The default entry is inserted
                            // only after this step, so it sits at index 0 whatever its name.
                            if (!_availableFileJoinedFileNameParameters.IsNullOrEmptyIList())
                                _availableFileJoinedFileNameParameters = _availableFileJoinedFileNameParameters
                                                                            .OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                        }
                    }
                    catch { }

                    // Reached even when sampling threw, because the inner catch swallows the
                    // error, so the default entry is present at index 0 for the selection step.
                    AvailableFileJoinedFileNameParameters.Insert(0, GetDefaultCombinedFrameMarksParameterInfoBase());

                    // With no prior value, or a prior value that AreEqual matches to no candidate,
                    // this falls back to the default at index 0. Otherwise the matching list
                    // instance replaces the stored one, so the selected value is an element of the
                    // list.
                    JoinedFileNameParameter = _joinedFileNameParameter == null
                                              ? AvailableFileJoinedFileNameParameters[0]
                                              : AvailableFileJoinedFileNameParameters.Any(x => ParameterInfoBase.AreEqual(x, _joinedFileNameParameter))
                                                ? AvailableFileJoinedFileNameParameters.Find(x => ParameterInfoBase.AreEqual(x, _joinedFileNameParameter))
                                                : AvailableFileJoinedFileNameParameters[0];
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns a new instance on each call, which is why the code here matches entries with
        /// ParameterInfoBase.AreEqual and not by reference.
        /// </summary>
        public ParameterInfoBase GetDefaultCombinedFrameMarksParameterInfoBase()
        {
            return new ParameterInfoBase()
            {
                Name = "Default (Combined frame Marks)",
                mlCode = "labelDefaultCombinedFrameMarks"
            };
        }
        #endregion
        #endregion
    }

}
