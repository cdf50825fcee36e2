/*
 * Cuts a frame's horizontal additional nogging beams against the frame beams that run along its
 * bottom-to-top direction, with opening elements passed along for void cutting. The parameterless
 * Cut gathers the target beams and openings once, stores them in the two fields, then cuts every
 * horizontal segment without gathering them again. Cut for a single segment gathers them again
 * unless told not to. Each segment's cut runs in its own try block, so an exception there ends
 * only that segment.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    public class AdditionalHorizontalNoggingsCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        /// <summary>
        /// Filled by Cut. Calling Cut with initBeams false requires that an earlier call has
        /// already filled both lists.
        /// </summary>
        private List<FamilyInstance> _toCutAgainst;
        private List<FamilyInstance> _openingElementsToCuttingWithVoid;

        public AdditionalHorizontalNoggingsCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Cut()
        {
            
            try
            {
                if (_frame.AdditionalElementsManager?.Horizontal?.Any() == true)
                {
                    _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                    _openingElementsToCuttingWithVoid = NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
                    foreach (var segment in _frame.AdditionalElementsManager.GetAllHorizontal())
                        Cut(segment, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pass initBeams as false only when the target lists from an earlier gathering are still
        /// valid for this frame.
        /// </summary>
        public void Cut(AdditionalElementCreateData currentSegment, bool initBeams = true)
        {
           if(initBeams)
            {
                _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                _openingElementsToCuttingWithVoid = NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
            }
            
                CutHorizontalAdditionalNoggings(currentSegment, _toCutAgainst); 
        }
        private void CutHorizontalAdditionalNoggings(AdditionalElementCreateData currentSegment, List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
        {
            try
            {
                var currentSegmentBeams = currentSegment?.GetAllBeams(_doc);
                if (currentSegmentBeams != null && currentSegmentBeams.Any())
                {
                    // Removes the segment's own beams from the targets, so a nogging is never cut
                    // against itself or its siblings. ElementComparer decides which beams count as
                    // the same.
                    var toCutAgainst = allFrameBeamsToCutAgainstNoggings.Except(currentSegmentBeams, new ElementComparer<FamilyInstance>()).ToList();
                    NoggingCutter.NullifyExtensionsIfSteelTool(currentSegmentBeams);
                    var cutter = CustomConnectionCutterDoubleCutSettingsFactory.Create(currentSegment.NoggingSettings.Block.Block, currentSegmentBeams, toCutAgainst, _openingElementsToCuttingWithVoid, false);
                        cutter.Cut();
                    
                } 
            }
            catch
            {
            }
        }

        private static List<FamilyInstance> GetBeamsToCutAgainst(TotalFrame frame, Document doc)
        {
            
            // Keeps beams parallel to the frame's bottom-to-top vector in either direction, so a
            // beam drawn top-to-bottom is still kept.
            return frame?.GetAllFrameBeams(doc,true)?.FindAll(x =>
                x.GetVectorOfElementLocationCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.BottomToTop));


        }
    }
}
