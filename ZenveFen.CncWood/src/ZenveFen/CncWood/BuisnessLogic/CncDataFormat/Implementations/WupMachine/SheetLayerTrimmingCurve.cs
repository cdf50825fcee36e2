/*
 * Holds the trim data for one paneling layer: its plane, the layer objects, their configuration, a
 * per-instance GUID and the ContourCurves dictionary. The constructor seeds all eight categories.
 * Left, Right, Bottom, Top and InternalPartCurves each get one empty inner list that the collector
 * appends to at index 0. The three loop categories start empty and receive one list per loop.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    public class SheetLayerTrimmingCurve
    {
        public LayerType LayerType { get; set; }

        public Plane LayerPlane { get; set; }


        public ParsedLayerPaneling PanelingLayer { get; set; }

        public HostLayer Layer { get; set; }
        /// <summary>
        /// Generated once per instance. The private setter keeps it fixed after construction.
        /// </summary>
        public string GUID { get; private set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// The setter is public, so assigning a dictionary that lacks the seeded keys makes any
        /// ContourCurves[category][0] lookup throw.
        /// </summary>
        public Dictionary<TrimCategoryEnum, List<List<Curve>>> ContourCurves { get; set; } = new Dictionary<TrimCategoryEnum, List<List<Curve>>>();

        public bool IsEmpty
        {
            get
            {
                // True when every category has either no lists or only empty ones. A freshly
                // constructed instance is therefore empty, since its seeded lists hold no curves.
                return ContourCurves.All(x => x.Value.IsNullOrEmptyIList() || x.Value.All(curves => curves.IsNullOrEmptyIList()));
            }
        }

        public FrameAnalyzerConfiguration LayerConfiguration { get; set; }

        public SheetLayerTrimmingCurve()
        {
            ContourCurves.Add(TrimCategoryEnum.Left, new List<List<Curve>>() { new List<Curve>() });

            ContourCurves.Add(TrimCategoryEnum.Right, new List<List<Curve>>() { new List<Curve>() });

            ContourCurves.Add(TrimCategoryEnum.Bottom, new List<List<Curve>>() { new List<Curve>() });

            ContourCurves.Add(TrimCategoryEnum.Top, new List<List<Curve>>() { new List<Curve>() });

            ContourCurves.Add(TrimCategoryEnum.InnerSideLoop, new List<List<Curve>>());

            ContourCurves.Add(TrimCategoryEnum.InnerLoop, new List<List<Curve>>());

            ContourCurves.Add(TrimCategoryEnum.RoundLoop, new List<List<Curve>>());

            ContourCurves.Add(TrimCategoryEnum.InternalPartCurves, new List<List<Curve>>() { new List<Curve>() });
        }
    }
}
