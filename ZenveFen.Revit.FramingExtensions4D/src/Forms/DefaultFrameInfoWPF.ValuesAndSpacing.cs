/*
 * Keeps the vertical stud spacing values and the rule parameter groups of the framing defaults
 * window in step. When a stud rule parameter changes, VerticalStudPropertyChanged calls
 * RecalculateStudDistances and RecalculateDGR1. These read SPLM, SPACING, the frame width and the
 * side offsets, write the first and last stud distances (DGL1, DGR1), and push them into the
 * spacing view model according to the chosen SpacingType. CopyValuesSetReadOnly walks the vertical
 * and horizontal rule parameter collections of joins, noggings, plates, ridges and additional
 * elements, and applies CommonSettingsVm.SetForAll to each. Beam type changes refresh a 128 by 128
 * type preview image. Most methods swallow exceptions, so a failure stops the work silently at
 * that point.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.Forms.VM;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Principal;
using System.Windows.Interop;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Drawing;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
	public partial class DefaultFrameInfoWPF
	{
		/// <summary>
		/// Applies CommonSettingsVm.SetForAll to the vertical groups when vertical is true and to
		/// the horizontal groups when horizontal is true, passing copyValues and onlyDepthByCore
		/// through unchanged. The first SetForAll argument is false for most groups. It is true for
		/// the vertical free noggings in the vertical pass, and for plates, standard noggings and
		/// the horizontal additional element in the horizontal pass.
		/// </summary>
		private void CopyValuesSetReadOnly(bool copyValues, bool onlyDepthByCore = false,
			bool setForAllIsTrue = true, bool vertical = true, bool horizontal = true)
		{
			try
			{
				if (vertical)
				{
					// The pass runs when setForAllIsTrue is set, or when neither copyValues nor
					// onlyDepthByCore is set. For example, setForAllIsTrue false with copyValues
					// true skips the whole vertical pass, while all three false still runs it.
					if (setForAllIsTrue || !(copyValues || onlyDepthByCore))
					{
						CommonSettingsVm.SetForAll(false, _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters,
							_defaultsFrameInfo.DefaultVerticalStudsInfo.GroupName, copyValues, onlyDepthByCore);

						CommonSettingsVm.SetForAll(false, lJoinInfoOuter.RuleParameters, "CommonTypeInfoBase",
							copyValues, onlyDepthByCore);

						CommonSettingsVm.SetForAll(false, lJoinInfoInternal.RuleParameters, "CommonTypeInfoBase",
							copyValues, onlyDepthByCore);

						CommonSettingsVm.SetForAll(false, tJoinInfo.RuleParameters, "CommonTypeInfoBase",
							copyValues, onlyDepthByCore);

						// Each join manager hands every one of its rule parameter collections to
						// the delegate, so each V join and free join gets the common type group.
						// The null-conditional call skips frame-end modifiers when
						// _bothFrameEndsModifyVm is null.
						VJoinsManager.ExecuteOnRuleParameters(delegate(ObservableCollectionEx<RuleParameterExtended> x)
						{
							CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore);
						});

						FreeJoinsManager.ExecuteOnRuleParameters(delegate(ObservableCollectionEx<RuleParameterExtended> x)
						{
							CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore);
						});

						_bothFrameEndsModifyVm?.ExecuteOnRuleParameters(delegate(ObservableCollectionEx<RuleParameterExtended> x)
						{
							CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore);
						});


						// The LNonRotatableType pass has its own try, so a failure there is
						// swallowed without skipping the ridge, nogging and additional element
						// calls that follow.
						try
						{
							CommonSettingsVm.SetForAll(false, lJoinInfoOuter.RuleParameters, "LNonRotatableType", copyValues, onlyDepthByCore);

							CommonSettingsVm.SetForAll(false, lJoinInfoInternal.RuleParameters, "LNonRotatableType", copyValues, onlyDepthByCore);

							CommonSettingsVm.SetForAll(false, tJoinInfo.RuleParameters, "LNonRotatableType", copyValues, onlyDepthByCore);

							FreeJoinsManager.ExecuteOnRuleParameters(delegate(ObservableCollectionEx<RuleParameterExtended> x)
							{
								CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore);
							});

							_bothFrameEndsModifyVm?.ExecuteOnRuleParameters(delegate(ObservableCollectionEx<RuleParameterExtended> x)
							{
								CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore);
							});

							VJoinsManager.ExecuteOnRuleParameters(delegate(ObservableCollectionEx<RuleParameterExtended> x)
							{
								CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore);
							});
						} catch
						{
						}

						// Ridges use an empty group name. The null-conditional skips them when
						// there is no ridge manager, and the try keeps a failure from stopping the
						// nogging calls.
						try
						{
							_ridgeVmsManager?.ExecuteOnRuleParameters(delegate(ObservableCollectionEx<RuleParameterExtended> x)
							{
								CommonSettingsVm.SetForAll(false, x, "", copyValues, onlyDepthByCore);
							});
						} catch
						{
						}


						// Noggings pass their own RuleParameters and GroupName rather than a
						// shared group name.
						VerticalNoggingsManager.ExecuteOnRuleParameters(delegate(NoggingBlockVm x)
						{
							CommonSettingsVm.SetForAll(false, x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore);
						});

						VerticalFreeNoggingsManager.ExecuteOnRuleParameters(delegate(NoggingBlockVm x)
						{
							CommonSettingsVm.SetForAll(true, x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore);
						});

						CommonSettingsVm.SetForAll(false, _verAdditionalElementInfoVM.RuleParameters,
							_verAdditionalElementInfoVM.GroupName, copyValues, onlyDepthByCore);
					}
				}

				if (horizontal)
				{
					// Uses the same gate as the vertical pass. All horizontal calls share one try,
					// so a failure in plates skips the noggings and the horizontal additional
					// element.
					if (setForAllIsTrue || !(copyValues || onlyDepthByCore))
					{

						try
						{
							_plateVmsManager?.ExecuteOnRuleParameters(delegate (ObservableCollectionEx<RuleParameterExtended> x)
							{
								CommonSettingsVm.SetForAll(true, x, "", copyValues, onlyDepthByCore);
							});

							StandartNoggingsManager.ExecuteOnRuleParameters(delegate(NoggingBlockVm x)
							{
								CommonSettingsVm.SetForAll(true, x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore);

							});

							VerticalFreeNoggingsManager.ExecuteOnRuleParameters(delegate(NoggingBlockVm x)
							{
								CommonSettingsVm.SetForAll(false, x.RuleParameters, x.GroupName, copyValues,
									onlyDepthByCore);
							});

							CommonSettingsVm.SetForAll(true, _horAdditionalElementInfoVM.RuleParameters,
								_horAdditionalElementInfoVM.GroupName, copyValues, onlyDepthByCore);
						} catch
						{
						}
					}
				}
			} catch
			{
			}
		}


		/// <summary>
		/// Handles changes to vertical stud rule parameters. Senders that are not
		/// RuleParameterExtended, and parameter names other than the three handled, are ignored.
		/// </summary>
		public void VerticalStudPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				RuleParameterExtended ruleParameter = sender as RuleParameterExtended;

				if (ruleParameter != null)
				{
					switch (ruleParameter.Name)
					{
						case "SPLM":
						case "SPACING":
							RecalculateStudDistances();
							break;
						case "ruleStudSpacingVM":

							// RecalculateStudDistances runs before the type switch so the spacing view model copies
							// the freshly calculated DGL1 and DGR1.
							RecalculateStudDistances();

							if (Enum.TryParse(ruleParameter.ValueString, out SpacingType spacingType))
							{

								// First throws when no SPACING parameter exists, and the outer
								// catch then ends the handler.
								var spacingPar =
									_defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "SPACING");

								if (spacingPar != null)
								{
									// SPACING is made visible and editable before the switch, so
									// that switching away from FreeBoth restores it. Only FreeBoth
									// hides it again and makes it read-only.
									spacingPar.IsVisible = true;
									spacingPar.ReadOnly = false;
								}


									// When ValueObject is not a VerticalSpacingVM, vm is null, and
									// Start, End and Both return without changes.
									VerticalSpacingVM vm = ruleParameter.ValueObject as VerticalSpacingVM;

								switch (spacingType)
								{
									case SpacingType.Start:
										Start(vm);
										break;

									case SpacingType.End:
										End(vm);
										break;
									case SpacingType.Both:
										Both(vm);
										break;
									case SpacingType.FreeBoth:
										if (spacingPar != null)
										{
											spacingPar.IsVisible = false;
											spacingPar.ReadOnly = true;
										}

										break;
								}
							}

							break;
					}
				}
			} catch
			{
			}
		}

		/// <summary>
		/// Refreshes the preview only when the sender is the whole rule parameter collection; other
		/// senders are ignored.
		/// </summary>
		public void BeamTypePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				ObservableCollectionEx<RuleParameterExtended> ruleParameter = sender as ObservableCollectionEx<RuleParameterExtended>;

				if (ruleParameter != null)
				{
					SetTypePreviewImage(ruleParameter);
				}
			} catch
			{
			}
		}

		/// <summary>
		/// Shows the preview only when the ruleParG parameter exists and is visible. The type is
		/// looked up by the ValueString of the first parameter whose name contains ruleBeamType,
		/// and only an ElementType yields an image.
		/// </summary>
		public void SetTypePreviewImage(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
		{
			try
			{
				if (ruleParameters != null)
				{
					var ruleParametersEnablePar = ruleParameters.FindParameter("ruleParG");

					if (ruleParametersEnablePar != null && ruleParametersEnablePar.IsVisible)
					{
						RuleParameterExtended typePar =
							ruleParameters.First(x => x.Name.Contains("ruleBeamType"));

						if (typePar != null)
						{
							if (_doc.GetElement(typePar.ValueString) is ElementType elementType)
							{
								using (Bitmap pvImage = elementType.GetPreviewImage(new System.Drawing.Size(128, 128)))
								{
									if (pvImage != null)
									{
										// GetHbitmap creates a GDI bitmap that disposing the
										// Bitmap does not free. It is converted to a WPF
										// BitmapSource and then released with DeleteObject in
										// finally, even when the conversion fails.
										var hBitmap = pvImage.GetHbitmap();
										try
										{
											_formWindow.ImageTypePreview = System.Windows.Interop.Imaging
												.CreateBitmapSourceFromHBitmap(
													hBitmap,
													IntPtr.Zero,
													System.Windows.Int32Rect.Empty,
													System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(128,
														128));
										}
										finally
										{
											try
											{
												DeleteObject(hBitmap);
											} catch
											{
											}
										}
									}
								}
							}
						}
					}
				}
			} catch
			{
			}
		}

		/// <summary>
		/// For the form's default config, the right distance is kept and the left is cleared to an
		/// empty string. Otherwise both current values are copied from the stud parameters.
		/// </summary>
		private void End(VerticalSpacingVM vm)
		{
			if (vm != null)
			{
				if (vm.FormDefaultConfig)
				{
					vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
						.First(x => x.Name == "DGR1").ValueString;
					vm.RuleCalculatedDGL1.ValueString = "";
				} else
				{
					vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
						.First(x => x.Name == "DGL1").ValueString;
					vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
						.First(x => x.Name == "DGR1").ValueString;
				}
			}
		}

		/// <summary>
		/// Both view model fields take the DGL1 value, which matches RecalculateDGR1 setting both
		/// distances equal for SpacingType.Both.
		/// </summary>
		private void Both(VerticalSpacingVM vm)
		{
			try
			{
				if (vm != null)
				{
					vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
						.First(x => x.Name == "DGL1").ValueString;
					vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
						.First(x => x.Name == "DGL1").ValueString;
				}
			} catch
			{
			}
		}

		/// <summary>
		/// Reads SPLM and SPACING as lengths, passing the stored SPLM and Spacing as the third
		/// argument. It then computes the new distances and writes them back into DGL1 and DGR1.
		/// With no _frame, both distances are written as 0.
		/// </summary>
		private void RecalculateStudDistances(VerticalSpacingVM vm = null)
		{
			try
			{
				var SPLM = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
					.First(x => x.Name == "SPLM")
					.GetValueDoubleFromDoubleOfFractional(_doc,
						UnitType.UT_Length,
						_defaultsFrameInfo.DefaultVerticalStudsInfo.SPLM);

				var Spacing = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
					.First(x => x.Name == "SPACING")
					.GetValueDoubleFromDoubleOfFractional(_doc,
						UnitType.UT_Length,
						_defaultsFrameInfo.DefaultVerticalStudsInfo.Spacing);

				double newDGL1 = 0;
				double newDGR1 = 0;

				if (_frame != null)
				{
					// The stud width is passed as verticalSegmentB, which RecalculateDGR1 adds to
					// the fallback wall width.
					RecalculateDGR1(_doc,
						_frame.SideSegments,
						_defaultsFrameInfo.DefaultVerticalStudsInfo.Width, SPLM,
						Spacing,
						out newDGL1, out newDGR1);
				}

				// _valueChanging guards the two writes. Any RecalculateStudDistances call made again while they are
				// in progress skips writing instead of recursing.
				if (!_valueChanging)
				{
					_valueChanging = true;
					_defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGL1").SetValueDouble(
						_doc, UnitType.UT_Length, newDGL1, true);
					_defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGR1").SetValueDouble(
						_doc, UnitType.UT_Length, newDGR1, true);
					_valueChanging = false;
				}
			} catch
			{
			}
		}

		/// <summary>
		/// Mirrors End: for the form's default config the left distance is kept and the right is
		/// cleared to an empty string; otherwise both are copied.
		/// </summary>
		private void Start(VerticalSpacingVM vm = null)
		{
			if (vm != null)
			{
				if (vm.FormDefaultConfig)
				{
					vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
						.First(x => x.Name == "DGL1").ValueString;
					vm.RuleCalculatedDGR1.ValueString = "";
				} else
				{
					vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
						.First(x => x.Name == "DGL1").ValueString;
					vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
						.First(x => x.Name == "DGR1").ValueString;
				}
			}
		}

		/// <summary>
		/// Outputs start at 0 and the outer catch swallows failures, so an exception returns 0 or
		/// whatever was assigned before it. A preliminary left distance comes from the spacing and
		/// a right distance from the remaining width. The spacing view model's type then recomputes
		/// them; for FreeBoth or a missing view model, the preliminary values stand.
		/// </summary>
		public void RecalculateDGR1(Document doc, List<EndFrameSegment> sideSegments,
			double verticalSegmentB, double newSPLM, double Spacing, out double newDGL1, out double newDGR1)

		{
			newDGL1 = 0;
			newDGR1 = 0;
			try
			{
				double wallWidth = 0;
				// A failed width lookup leaves wallWidth at 0, which sends it to the fallback
				// below.
				try
				{
					wallWidth = TotalFrameUtils.GetFrameWidth(doc, sideSegments, null, _frame);
				} catch
				{
				}

				// The fallback width is the distance between the profile lines of the first two
				// side segments plus the stud width. Fewer than two segments throws into the outer
				// catch, which leaves both outputs at 0.
				if (wallWidth.IsDoublesEqual(0))
				{
					// Opening. Попробуем просто толщину
					wallWidth = IntersectUtil
						.GetDistanceBetweenParallelLines(doc, sideSegments[0].ProfileCurve.GetLine(),
							sideSegments[1].ProfileCurve.GetLine()) + verticalSegmentB;
				}

				bool allowFirstLastSpacingBiggerThenStudSpacing =
					_frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing;

				newDGL1 =
					CommonFrameInfo.RecalculateDglrFromSpacing(Spacing, newSPLM, true,
						allowFirstLastSpacingBiggerThenStudSpacing);

				// The frame's side offsets are defaults. LeftOffset and RightOffset rules in the
				// wall common info override them when present, each read with 0 as the third
				// argument. Each read has its own try, so one failure keeps the frame value for
				// that side.
				double leftSideOffset = _frame.GetSideOffset(FrameSide.Left);
				double rightSideOffset = _frame.GetSideOffset(FrameSide.Right);

				try
				{
					var leftOffsetRule =
						_defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.FirstOrDefault(x => x.Name == "LeftOffset");

					if (leftOffsetRule != null)
					{
						leftSideOffset =
							leftOffsetRule.GetValueDoubleFromDoubleOfFractional(_doc,
								UnitType.UT_Length,
								0);
					}
				} catch
				{
				}

				try
				{
					var rightOffsetRule =
						_defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.FirstOrDefault(x => x.Name == "RightOffset");
					if (rightOffsetRule != null)
					{
						rightSideOffset =
							rightOffsetRule.GetValueDoubleFromDoubleOfFractional(_doc,
								UnitType.UT_Length,
								0);
					}
				} catch
				{
				}

				// The right distance is computed from the width left after both offsets and the
				// left distance. For example, width 3000, offsets 50 and 50, and left 600 pass
				// 2300. A zero result falls back to SPLM.
				var dgr1Calc =
					CommonFrameInfo.RecalculateDglrFromSpacing(
						wallWidth - leftSideOffset - rightSideOffset - newDGL1, newSPLM, true,
						allowFirstLastSpacingBiggerThenStudSpacing);

				if (dgr1Calc.IsDoublesEqual(0))
				{
					newDGR1 = newSPLM;
				} else
				{
					newDGR1 = dgr1Calc;
				}

				// First throws when ruleStudSpacingVM is missing, and the outer catch then keeps
				// the preliminary distances already assigned.
				var spacingPar =
					_defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "ruleStudSpacingVM");
				var vm = spacingPar.ValueObject as VerticalSpacingVM;

				if (vm != null)
				{
					var spacingType = vm.StudSpacingType;
					var newSplm = newSPLM;
					var newSpacing = Spacing;

					// Unlike the preliminary pass, Start and End compute the remainder side with
					// false as the third argument of RecalculateDglrFromSpacing.
					switch (spacingType)
					{
						// Start: a full spacing at the left, and the right gets what remains after
						// the offsets and that left distance.
						case SpacingType.Start:
							newDGL1 =
								CommonFrameInfo.RecalculateDglrFromSpacing(newSpacing, newSplm, true,
									allowFirstLastSpacingBiggerThenStudSpacing);
							newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(
								wallWidth - leftSideOffset - rightSideOffset - newDGL1, newSplm, false,
								allowFirstLastSpacingBiggerThenStudSpacing);
							break;
						// Both gives each end the same distance, derived from the spacing alone.
						case SpacingType.Both:
							newDGR1 =
								CommonFrameInfo.RecalculateDglrFromSpacing(newSpacing, newSplm, true,
									allowFirstLastSpacingBiggerThenStudSpacing);
							newDGL1 = newDGR1;
							break;
						// End mirrors Start: the full spacing goes to the right and the left gets
						// the remainder. For example, width 3000, offsets 50 and 50, and right 600
						// pass 2300 for the left.
						case SpacingType.End:
							newDGR1 =
								CommonFrameInfo.RecalculateDglrFromSpacing(newSpacing, newSplm, true,
									allowFirstLastSpacingBiggerThenStudSpacing);
							newDGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(
								wallWidth - leftSideOffset - rightSideOffset - newDGR1, newSplm, false,
								allowFirstLastSpacingBiggerThenStudSpacing);
							break;
					}
				}
			} catch
			{
			}
		}

		/// <summary>
		/// Plain pass-through to treeInfo.
		/// </summary>
		public TreeNodesInfoVM TreeInfo
		{
			get { return treeInfo; }
			set { treeInfo = value; }
		}

		public ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs
		{
			get { return treeTabs; }
			set { treeTabs = value; }
		}

		public IMultiConfigController FormMultiConfigController
		{
			get { return _formMultiConfigController; }
			set { _formMultiConfigController = value; }
		}

		/// <summary>
		/// CommonSettingsVm supplies SetForAll to CopyValuesSetReadOnly. While it is null, the
		/// first call there throws into the outer catch and nothing is applied.
		/// </summary>
		public CommonFramingSettingsVM CommonSettingsVm
		{
			get { return commonSettingsVM; }
			set { commonSettingsVM = value; }
		}

		/// <summary>
		/// Wraps _horAdditionalElementInfoVM, whose RuleParameters and GroupName receive the
		/// horizontal SetForAll call.
		/// </summary>
		public NoggingBlockVm HorAdditionalElementInfoVm
		{
			get { return _horAdditionalElementInfoVM; }
			set { _horAdditionalElementInfoVM = value; }
		}

		/// <summary>
		/// _frame drives RecalculateStudDistances and RecalculateDGR1. While it is null, the stud
		/// distances are written as 0.
		/// </summary>
		public TotalFrame Frame
		{
			get { return _frame; }
			set { _frame = value; }
		}
	}
}
