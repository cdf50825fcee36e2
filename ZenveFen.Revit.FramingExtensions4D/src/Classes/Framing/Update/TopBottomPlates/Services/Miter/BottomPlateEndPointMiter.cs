/*
 * Sets the end planes of a frame's bottom-plate segments. The left and right segment groups are
 * merged into one ordered sequence, which is first mitered end point to end point. For non-opening
 * profiles it is then mitered by a miter chosen from the plate type. Finally, when bottom corner
 * ridges are configured or the profile belongs to an opening, it is cut against a stepped ridge.
 * All steps share that sequence and one rotate-by-slope flag, so each later step works on the
 * planes the earlier ones left.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class BottomPlateEndPointMiter : PlatesEndPointMiterBase
    {
        readonly Document _doc;

        private readonly bool _isOpeningProfile;
        private readonly RidgeBlock _externalRidgeBlock;

        /// <summary>
        /// It's not IsSill for SillFrame, because there BottomPlate is for IsSill = false
        /// </summary>
        bool _isSillFrame;

        /// <summary>
        /// The external ridge block and both flags have defaults, so a plain bottom plate needs
        /// only the frame and document.
        /// </summary>
        public BottomPlateEndPointMiter(TotalFrame frame, Document doc, RidgeBlock externalRidgeBlock = null, 
            bool isOpeningProfile = false, bool isSillFrame = false)
            : base(frame) 
        {
            _isSillFrame = isSillFrame;
            _externalRidgeBlock = externalRidgeBlock;
            this._isOpeningProfile = isOpeningProfile;
            this._doc = doc;
        }

        public void FillPlanes(
            LeftProfileSegmentGroup<BottomProfileSegment> leftSegments, 
            RightProfileSegmentGroup<BottomProfileSegment> rightSegments,
            StudType plateType)
        {
            // Any exception in these steps is caught and dropped, so the steps after the failing
            // one are skipped and the caller sees no error.
            try
            {
                // Read once here so every miter step below uses the same slope rotation setting.
                bool rotateBySlope = this._frameToMiter.IsBottomRotateBySlope();

                var segmentsInSeqience = GetSegmentsInSequence(leftSegments, rightSegments);
                this.EndPointToEndPointMiter(segmentsInSeqience, rotateBySlope);

                if (this._isOpeningProfile == false)
                {
                    // Opening profiles skip this plate-type miter and go straight from the
                    // end-to-end miter to the ridge step.
                    PlateMiterFactory.Create(this._frameToMiter, plateType).Miter(segmentsInSeqience, rotateBySlope);
                }

                //если предполагаем запиливание под nonsquared тик сверху
                if (this._frameToMiter.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges()
                    || _isOpeningProfile)
                {
                    // The frame's stepped bottom-plate ridge is the default; an external block
                    // replaces it only for opening profiles and is ignored otherwise.
                    var ridgeBlock = this._frameToMiter.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge;
                    
                    //in case if this is opening frame
                    if(_isOpeningProfile && _externalRidgeBlock != null)
                    {
                        ridgeBlock = _externalRidgeBlock;
                    }

                    // A sill frame gives the ridge miter StudType.TopStud; every other frame gives
                    // BottomStud.
                    if (_isSillFrame)
                    {
                        MiterToSteppedRidge modifiedStudsRidgeProfiles
                            = new MiterToSteppedRidge(
                                this._frameToMiter, ridgeBlock, this._doc, StudType.TopStud);
                        modifiedStudsRidgeProfiles.FillPlanesHorInPerpendicularToRidge(segmentsInSeqience, rotateBySlope);
                        
                    }
                    else
                    {
                        MiterToSteppedRidge modifiedStudsRidgeProfiles
                            = new MiterToSteppedRidge(
                                this._frameToMiter, ridgeBlock, this._doc, StudType.BottomStud);
                        modifiedStudsRidgeProfiles.FillPlanesHorInPerpendicularToRidge(segmentsInSeqience, rotateBySlope);
                    }
                }
            }
            catch { }

        }
    }
}
