/*
 * Computes the parameter values to write onto an inserted sleeper, pairing each value with a
 * provider that finds the target parameter by name (non-shared) or by built-in id. Provide calls
 * the angle getters in turn; each returns null when it throws, so that parameter is simply left
 * out. It then adjusts the start and end angles for curve-based families and appends the sleeper
 * number last. The angles come from the sleeper's location curve and from the bottom-to-top and
 * normal vectors of the host's selected face. Values are changed in place after being added, so
 * the list sees the adjusted numbers.
 */
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations.Parameters;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.CommonControls;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers
{
    public class SleeperParametersProvider : IValueProvider<InsertedSleeperData, List<ValueAndParamInfo>>
    {
        private DocumentContainer _docH;

        public SleeperParametersProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<ValueAndParamInfo> Provide(InsertedSleeperData item)
        {
            List<ValueAndParamInfo> valueAndParamInfos = new List<ValueAndParamInfo>();

            try
            {
                // The face's slope goes to "#Slope_Angle" and the location curve's own slope to
                // "Slope_Angle"; the two can differ when the curve does not run along the face's
                // bottom-to-top direction.
                var faceSlopeVAndP = GetFaceSlopeAngle(item, "#Slope_Angle");
                if (faceSlopeVAndP != null)
                {
                    valueAndParamInfos.Add(faceSlopeVAndP);
                }


                var angleVAndP = GetSlopeAngle(item, "Slope_Angle");
                if (angleVAndP != null)
                {
                    valueAndParamInfos.Add(angleVAndP);
                }

                var angleVAndP2 = GetSlopeAngleStart(item, "Slope_Angle_Start");
                if (angleVAndP2 != null)
                {
                    valueAndParamInfos.Add(angleVAndP2);
                }

                // The end angle comes from the same method as the start, with only the parameter
                // name changed, so both hold the same value before the curve-based adjustment.
                var angleVAndP3 = GetSlopeAngleStart(item, "Slope_Angle_End");
                if (angleVAndP3 != null)
                {
                    valueAndParamInfos.Add(angleVAndP3);
                }


                // The side is decided here, before the block below takes absolute values and the
                // sign is lost; the end angle is preferred, and the start angle is used when the
                // end is missing.
                var angleVAndP4 = GetIsLeftOrRightSide(item, angleVAndP3 ?? angleVAndP2);
                if (angleVAndP4 != null)
                {
                    valueAndParamInfos.Add(angleVAndP4);
                }

                // GetSlopeAngleStart leaves curve-based angles unconverted, so here the start
                // becomes -(π/2 - |a|) and the end just |a|. Example: a = -0.3 gives start
                // -(1.5708 - 0.3) = -1.2708 and end 0.3. These objects are already in the list, so
                // the list holds the changed values.
                if(item.PlacementType == FamilyPlacementType.CurveBased)
                {
                    if(angleVAndP2 != null)
                    {
                        if((double)angleVAndP2.Value < 0)
                        {
                            angleVAndP2.Value = Math.Abs((double)angleVAndP2.Value);
                        }

                        angleVAndP2.Value = -(Math.PI / 2 - (double)angleVAndP2.Value);
                    }

                    if (angleVAndP3 != null)
                    {
                        if ((double)angleVAndP3.Value < 0)
                        {
                            angleVAndP3.Value = Math.Abs((double)angleVAndP3.Value);
                        }
                    }
                }
                
                var sleeperIndexVAndP = GetSleeperIndex(item); //must be after all other properties updated
                if (sleeperIndexVAndP != null)
                {
                    valueAndParamInfos.Add(sleeperIndexVAndP);
                }
            }
            catch(Exception)
            {
            }

            // If any step throws, the entries added before it are still returned, so callers may
            // get a partial list but never null.
            return valueAndParamInfos;
        }

        /// <summary>
        /// Writes the item's SleeperIndex, 1 unless set, to the integer parameter "Sleeper Number";
        /// unlike the angle getters it has no try block and never returns null.
        /// </summary>
        private ValueAndParamInfo GetSleeperIndex(InsertedSleeperData item)
        {
            var paramInfo = new ParamInfo()
            {
                ParameterProvider = new ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Integer.IntegerByParamValueProvider(
                                            new ZenveFen.Common.ValueProviders.Implementations.Parameters.ParameterByParameterNameProviderAndSharedOrNot("Sleeper Number", false)),
            };

            return new ValueAndParamInfo()
            {
                P = paramInfo,
                Value = item.SleeperIndex
            };
        }

        private ValueAndParamInfo GetSlopeAngleT(InsertedSleeperData insertionData)
        {
            try
            {
                var paramInfo = new ParamInfo()
                {
                    ParameterProvider = new ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Double.DoubleByParamValueProvider(
                                                new ZenveFen.Common.ValueProviders.Implementations.Parameters.ParameterByParameterNameProviderAndSharedOrNot("#Slope_T_Angle", false))
                };

                XYZ LineVector = insertionData.Sleeper.FacingOrientation;

                XYZ midPoint = insertionData.LC.Evaluate(0.5, true);

                XYZ pointOnLC = midPoint + LineVector * 10;

                Curve line = LineUtils.NewLineBound(midPoint, pointOnLC);

                double angle = AngleUtils.GetAngleWithHorizontalPlain(line, false);

                return new ValueAndParamInfo()
                {
                    P = paramInfo,
                    Value = angle
                };
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Builds a 10-unit segment from the location curve's midpoint along the face's
        /// bottom-to-top vector and measures it against the horizontal plane. The value therefore
        /// follows the face direction, not the sleeper's own curve. A null anywhere in the host or
        /// face chain throws, is caught, and yields null.
        /// </summary>
        private ValueAndParamInfo GetFaceSlopeAngle(InsertedSleeperData insertionData, string paramName) //# instance parameter
        {
            try
            {
                var paramInfo = new ParamInfo()
                {
                    ParameterProvider = new ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Double.DoubleByParamValueProvider(
                                                new ZenveFen.Common.ValueProviders.Implementations.Parameters.ParameterByParameterNameProviderAndSharedOrNot(paramName, false)),
                };

                FrameVectorBase frameVector = insertionData.HostModel.HostModel.SelectedFace.FaceVectors;

                XYZ LineVector = frameVector.BottomToTop;

                XYZ midPoint = insertionData.LC.Evaluate(0.5, true); //NOTICE midpoint is from Location Line Not from curve

                XYZ pointOnLC = midPoint + LineVector * 10;

                Curve line = LineUtils.NewLineBound(midPoint, pointOnLC);

                double angle = AngleUtils.GetAngleWithHorizontalPlain(line, false);

                return new ValueAndParamInfo()
                {
                    P = paramInfo,
                    Value = angle
                };
            }
            catch
            {

            }

            return null;
        }


        /// <summary>
        /// Sets exactly one of the integer parameters "Left" (angle ≥ 0) or "Right" (angle &lt; 0)
        /// to 1 and leaves the other untouched; returns null when no angle is available. Example:
        /// an end angle of -0.2 selects "Right".
        /// </summary>
        private ValueAndParamInfo GetIsLeftOrRightSide(InsertedSleeperData item, ValueAndParamInfo endAngleParamInfo)
        {
            if(endAngleParamInfo != null)
            {
                string paramName = "Left";
                if ((double)endAngleParamInfo.Value < 0)
                {
                    paramName = "Right";
                }


                var paramInfo = new ParamInfo()
                {
                    ParameterProvider = new ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Integer.IntegerByParamValueProvider(
                                                new ZenveFen.Common.ValueProviders.Implementations.Parameters.ParameterByParameterNameProviderAndSharedOrNot(paramName, false)),
                };

                return new ValueAndParamInfo()
                {
                    P = paramInfo,
                    Value = 1
                };
            }
            

            return null;
        }

        /// <summary>
        /// Measures the location curve's direction against the face's bottom-to-top vector on the
        /// face plane, using the reversed face normal as the plane normal.
        /// </summary>
        private ValueAndParamInfo GetSlopeAngleStart(InsertedSleeperData item, string paramName)
        {
            try
            {
                var paramInfo = new ParamInfo()
                {
                    ParameterProvider = new ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Double.DoubleByParamValueProvider(
                                                new ZenveFen.Common.ValueProviders.Implementations.Parameters.ParameterByParameterNameProviderAndSharedOrNot(paramName, false)),
                };

                FrameVectorBase frameVector = item.HostModel.HostModel.SelectedFace.FaceVectors;

                XYZ planeNormal = frameVector.Normal.Negate();

                XYZ lineOnPlane = VectorUtils.GetVectorOfCurveByToPositiveDirection(item.LC);

                var angle = AngleUtils.GetAngleOnPlane(lineOnPlane, frameVector.BottomToTop, planeNormal, false);

                // When Is0Or180 or IsAnglePerpendicular accepts the angle, it becomes 0.
                // Non-curve-based families then get π/2 through the else branch; for curve-based
                // ones Provide turns the start into -π/2.
                if (AngleUtils.Is0Or180(angle) || AngleUtils.IsAnglePerpendicular(angle))
                {
                    angle = 0;
                }

                // Angles past 270° are wrapped to negative values, and non-curve-based families
                // then take -π/2 minus that. Example: 5.5 rad becomes 5.5 - 6.2832 = -0.7832, then
                // -1.5708 + 0.7832 = -0.7876.
                if (angle > 3 * Math.PI / 2) //270
                {
                    angle = angle - 2 * Math.PI;
                    if(item.PlacementType != FamilyPlacementType.CurveBased)
                    {
                        angle = -Math.PI / 2 - angle;
                    }
                    
                }
                else
                {
                    // Otherwise non-curve-based families take π/2 - a, so 0.5 rad gives 1.0708;
                    // curve-based angles stay raw for Provide to convert.
                    if (item.PlacementType != FamilyPlacementType.CurveBased)
                    {
                        angle = Math.PI / 2 - angle;
                    }
                }

                return new ValueAndParamInfo()
                {
                    P = paramInfo,
                    Value = angle
                };
            }
            catch(Exception)
            {
            }

            return null;
        }



        /// <summary>
        /// Measures the face normal against the sleeper's facing orientation on the plane whose
        /// normal is the hand orientation, then subtracts π before writing the result to built-in
        /// STRUCTURAL_BEND_DIR_ANGLE, so a measured π becomes 0.
        /// </summary>
        public static ValueAndParamInfo GetCrossRotationParameter(InsertedSleeperData insertionData)
        {
            try
            {
                var paramInfo = new ParamInfo()
                {
                    ParameterProvider = new ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Double.DoubleByParamValueProvider(
                                                new ZenveFen.Common.ValueProviders.Implementations.Parameters.ParameterByBuiltInProvider(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE)),
                };

                double angle = AngleUtils.GetAngleOnPlane(insertionData.HostModel.HostModel.SelectedFace.FaceVectors.Normal,
                                           insertionData.Sleeper.FacingOrientation,
                                           insertionData.Sleeper.HandOrientation, false);

                angle -= Math.PI;

                return new ValueAndParamInfo()
                {
                    P = paramInfo,
                    Value = angle
                };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Writes the location curve's angle with the horizontal plane to the named parameter; it
        /// needs only the LC and returns null if measuring fails.
        /// </summary>
        public static ValueAndParamInfo GetSlopeAngle(InsertedSleeperData insertionData, string paramName)
        {
            try
            {
                var paramInfo = new ParamInfo()
                {
                    ParameterProvider = new ZenveFen.Common.ValueProviders.Implementations.ParameterValues.Double.DoubleByParamValueProvider(
                                                new ZenveFen.Common.ValueProviders.Implementations.Parameters.ParameterByParameterNameProviderAndSharedOrNot(paramName, false)),
                };

                double angle = AngleUtils.GetAngleWithHorizontalPlain(insertionData.LC, false);

                return new ValueAndParamInfo()
                {
                    P = paramInfo,
                    Value = angle
                };
            }
            catch
            {

            }

            return null;
        }
    }
}
