/*
 * Holds the settings for laying out items along one axis: the spacing rule, direction, start and
 * end offsets, rotations, and the editor's enablement flags and labels. Property setters raise
 * change notifications through the base class. The PropertyChangedMY override reacts to
 * LayoutRule, LayoutDirection and Location changes: it switches which inputs are enabled, forces a
 * compatible rule and picks localized labels. Each end's offset can be given either as an absolute
 * value or as a fraction of the curve, and the computed IsEnabled properties let only one form be
 * edited while the other is zero. GetStartOffsetDistance and GetEndOffsetDistance turn these
 * values into distances for a given Revit curve.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using ZenveFen.Common;
using ZenveFen.Geometry;
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Resources;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Utilities;

using Autodesk.Revit.DB;

using Ac.Mui;

using static ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.DetailSettings;

using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Members marked XmlIgnore (the display name, the expander state and the enablement flags) are
    /// left out of the XML form. On load they keep their field defaults until PropertyChangedMY or
    /// a setter changes them.
    /// </summary>
    public class XAxisSettings : TypeElementData, ICloneable
    {
        private double _sideOffset;
        private double _startLayoutRotate;
        private double _endLayoutRotate;
        private double _centerLayoutRotate;
        private Location _location;
        private LayoutDirection _layoutDirection;
        private LayoutRule _layoutRule;
        /// <summary>
        /// Resolved from localization once per instance. PropertyChangedMY later switches it
        /// between the center rotation label and the start rotation label.
        /// </summary>
        private string _labelStartCenterRotate=Localization.GetString("labelCenterLayoutRotate");
        private string _displayName = "Layout Axis";

        private double _fixedmaxDistance = 1;

        /// <summary>
        /// Editable only while IsEnabledRelativeToLength is set, which PropertyChangedMY ties to
        /// the FixedNumberAndRelativeToLength rule.
        /// </summary>
        private double _relativeToLength = 0.5;

        /// <summary>
        /// Kept alongside the double FixedNumber, and both default to 1. Neither setter updates the
        /// other, so a caller that changes one must keep the other in step itself.
        /// </summary>
        private int _fixedNumberInteger=1; 

        private double _fixedNumber = 1;
        private bool _enableOffsets = true;
        private bool _isEnabledRelativeToLength;
        private bool _isEnabledLayoutRule;
        private bool _isEnabledFixedNumber = true;
        private bool _isEnabledFixedDistance = true;
        private bool _isEnabledStartExtension;
        private bool _isEnabledStartRotation=true;
        private bool _isEnabledEndExtension;
        /// <summary>
        /// An end's offset is set either as this absolute value or as the matching relative field.
        /// The IsEnabled offset properties keep one of the two editable only while the other is
        /// zero.
        /// </summary>
        private double _endOffset = default(double);
        private double _startOffset = default(double);
        private double _startOffsetRelativeToLength = default(double);
        private double _endOffsetRelativeToLength = default(double);
        [XmlIgnore]
        private string _labelMaxDistanceValue = Localization.GetString("labelFixedSpacing");
        [XmlIgnore]
        private string _labelFixedNumberValue = Localization.GetString("labelFixedNumber");
        private bool _isRotated90Degrees;
        private double _splitEndOffset;

        /// <summary>
        /// These accessors raise no change notification, so a bound view does not refresh when the
        /// value is set from code.
        /// </summary>
        public double SplitEndOffset
        {
            get { return _splitEndOffset; }
            set { _splitEndOffset = value; }
        }

        private double _freeEndOffset;

        public double FreeEndOffset
        {
            get { return _freeEndOffset; }
            set { _freeEndOffset = value; }
        }

        /// <summary>
        /// Created for each instance. Clone copies only this reference, so a clone and its source
        /// share the same limits object.
        /// </summary>
        public RuleActivationLimits RuleActivationConstraints { get; set; } = new RuleActivationLimits();

        public XAxisSettings()
        {
        }

        [XmlIgnore]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public double SideOffset
        {
            get { return _sideOffset; }
            set { _sideOffset = value; }
        }

        /// <summary>
        /// The setter raises the start enablement names rather than StartOffset itself, because
        /// IsEnabledStartRelativeLength depends on whether this value is zero.
        /// </summary>
        public double StartOffset
        {
            get { return _startOffset; }
            set
            {
                _startOffset = value;
                StartRelatedFieldChanged();
            }
        }

        public double EndOffset
        {
            get { return _endOffset; }
            set
            {
                _endOffset = value;
                EndRelatedFieldChanged();
            }
        }

        /// <summary>
        /// Setting a non-zero fraction disables the absolute StartOffset input through
        /// IsEnabledStartOffset. The setter therefore re-raises the start enablement names.
        /// </summary>
        public double StartOffsetRelativeToLength
        {
            get { return _startOffsetRelativeToLength; }
            set
            {
                _startOffsetRelativeToLength = value;
                StartRelatedFieldChanged();
            }
        }

        /// <summary>
        /// Same pattern as the start fraction: a non-zero value here disables the absolute
        /// EndOffset input.
        /// </summary>
        public double EndOffsetRelativeToLength
        {
            get { return _endOffsetRelativeToLength; }
            set
            {
                _endOffsetRelativeToLength = value;
                EndRelatedFieldChanged();
            }
        }

        public string LabelStartCenterRotate
        {
            get { return _labelStartCenterRotate; }
            set
            {
                _labelStartCenterRotate = value;
                OnPropertyChanged("LabelStartCenterRotate");
            }
        }

        public double StartLayoutRotate
        {
            get { return _startLayoutRotate; }
            set
            {
                _startLayoutRotate = value;
                OnPropertyChanged("StartLayoutRotate");
            }
        }

        public double EndLayoutRotate
        {
            get { return _endLayoutRotate; }
            set
            {
                _endLayoutRotate = value;
                OnPropertyChanged("EndLayoutRotate");
            }
        }

        public double CenterLayoutRotate
        {
            get { return _centerLayoutRotate; }
            set
            {
                _centerLayoutRotate = value;
                OnPropertyChanged("CenterLayoutRotate");
            }
        }

        public Location Location
        {
            get { return _location; }
            set
            {
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        public LayoutDirection LayoutDirection
        {
            get { return _layoutDirection; }
            set
            {
                _layoutDirection = value;
                OnPropertyChanged("LayoutDirection");
            }
        }

        public LayoutRule LayoutRule
        {
            get { return _layoutRule; }
            set
            {
                _layoutRule = value;
                OnPropertyChanged("LayoutRule");
            }
        }

        #region Distance and number


        public double FixedMaximalDistance
        {
            get { return _fixedmaxDistance; }
            set
            {
                _fixedmaxDistance = value;
                OnPropertyChanged("FixedMaximalDistance");
            }
        }

        public double RelativeToLength
        {
            get { return _relativeToLength; }
            set
            {
                _relativeToLength = value;
                OnPropertyChanged("RelativeToLength");
            }
        }

        public int FixedNumberInteger
        {
            get { return _fixedNumberInteger; }
            set
            {
                _fixedNumberInteger = value;
             
                OnPropertyChanged("FixedNumberInteger");
            }
        }


        public double FixedNumber
        {
            get { return _fixedNumber; }
            set
            {
                _fixedNumber = value;
                OnPropertyChanged("FixedNumber");
            }
        }
        #endregion

        public string LabelFixedNumberValue
        {
            get { return _labelFixedNumberValue; }
            set
            {
                _labelFixedNumberValue = value;
                OnPropertyChanged("LabelFixedNumberValue");
            }
        }

        public bool IsRotated90Degrees
        {
            get { return _isRotated90Degrees; }
            set
            {
                _isRotated90Degrees = value;
                OnPropertyChanged("IsRotated90Degrees");
            }
        }

        /// <summary>
        /// The getter replaces a stored label equal to the localized labelFixedDistance text with
        /// the labelFixedSpacing text. It raises no notification for this, so the fixed-distance
        /// wording is never returned.
        /// </summary>
        public string LabelMaxDistanceValue
        {
            get
            {
                if (_labelMaxDistanceValue == Localization.GetString("labelFixedDistance"))
                {
                    _labelMaxDistanceValue = Localization.GetString("labelFixedSpacing");
                }

                return _labelMaxDistanceValue;
            }
            set
            {
                _labelMaxDistanceValue = value;
                OnPropertyChanged("LabelMaxDistanceValue");
            }
        }

        private bool _expandered;

        /// <summary>
        /// Backed by ExpanderOptions.xml rather than by the instance. Every get reloads the file
        /// and, if it loads, overrides the field. Every set writes a new options object. All
        /// instances use the same file name, so they share one stored state.
        /// </summary>
        [XmlIgnore]
        public bool Expandered
        {
            get
            {
                ExpanderOptions options = ExpanderOptions.Get("ExpanderOptions.xml");

                if (options != null)
                    _expandered = options.IsExpanded;

                return _expandered;
            }
            set
            {
                _expandered = value;

                ExpanderOptions options = new ExpanderOptions();
                options.IsExpanded = _expandered;
                options.Persist("ExpanderOptions.xml");

                OnPropertyChanged("Expandered");
            }
        }

        /// <summary>
        /// Cleared only when the layout direction is ByGravityPoint and set again for every other
        /// direction.
        /// </summary>
        [XmlIgnore]
        public bool EnableOffsets
        {
            get { return _enableOffsets; }
            set
            {
                _enableOffsets = value;
                OnPropertyChanged("EnableOffsets");
            }
        }

        [XmlIgnore]
        public bool IsEnabledFixedNumber
        {
            get { return _isEnabledFixedNumber; }
            set
            {
                _isEnabledFixedNumber = value;
                OnPropertyChanged("IsEnabledFixedNumber");
            }
        }

        [XmlIgnore]
        public bool IsEnabledFixedDistance
        {
            get { return _isEnabledFixedDistance; }
            set
            {
                _isEnabledFixedDistance = value;
                OnPropertyChanged("IsEnabledFixedDistance");
            }
        }

        [XmlIgnore]
        public bool IsEnabledRelativeToLength
        {
            get { return _isEnabledRelativeToLength; }
            set
            {
                _isEnabledRelativeToLength = value;
                OnPropertyChanged("IsEnabledRelativeToLength");
            }
        }

        [XmlIgnore]
        public bool IsEnabledLayoutRule
        {
            get { return _isEnabledLayoutRule; }
            set
            {
                _isEnabledLayoutRule = value;
                OnPropertyChanged("IsEnabledLayoutRule");
            }
        }

        [XmlIgnore]
        public bool IsEnabledStartExtension
        {
            get { return _isEnabledStartExtension; }
            set
            {
                _isEnabledStartExtension = value;
                StartRelatedFieldChanged();
            }
        }

        /// <summary>
        /// Raises all three start names together, because each depends on IsEnabledStartExtension
        /// and on one of the two start offset values.
        /// </summary>
        private void StartRelatedFieldChanged()
        {
            OnPropertyChanged("IsEnabledStartExtension");
            OnPropertyChanged("IsEnabledStartRelativeLength");
            OnPropertyChanged("IsEnabledStartOffset");
        }

        [XmlIgnore]
        public bool IsEnabledStartRotation
        {
            get { return _isEnabledStartRotation; }
            set
            {
                _isEnabledStartRotation = value;
                OnPropertyChanged("IsEnabledStartRotation");
            }
        }

        [XmlIgnore]
        public bool IsEnabledEndExtension
        {
            get { return _isEnabledEndExtension; }
            set
            {
                _isEnabledEndExtension = value;
                EndRelatedFieldChanged();
            }
        }

        private void EndRelatedFieldChanged()
        {
            OnPropertyChanged("IsEnabledEndExtension");
            OnPropertyChanged("IsEnabledEndRelativeLength");
            OnPropertyChanged("IsEnabledEndOffset");
        }

        /// <summary>
        /// True only while the end extension is enabled and EndOffset is zero. For example, with
        /// EndOffset at 0.3 the relative end field stays disabled until the value is reset to 0.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabledEndRelativeLength => IsEnabledEndExtension && DoubleUtilities.IsZero(EndOffset);

        [XmlIgnore]
        public bool IsEnabledStartRelativeLength => IsEnabledStartExtension && DoubleUtilities.IsZero(StartOffset);

        /// <summary>
        /// The reverse of IsEnabledStartRelativeLength: the absolute start input stays disabled
        /// while a start fraction is set.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabledStartOffset => IsEnabledStartExtension && DoubleUtilities.IsZero(StartOffsetRelativeToLength);

        [XmlIgnore]
        public bool IsEnabledEndOffset => IsEnabledEndExtension && DoubleUtilities.IsZero(EndOffsetRelativeToLength);

        /// <summary>
        /// Runs after the base handler and brings the flags and labels in line with the current
        /// rule and direction. Any exception thrown inside is caught and discarded, so flags
        /// already set before the failure stay as they are.
        /// </summary>
        public override void PropertyChangedMY(object sender, PropertyChangedEventArgs e)
        {
            base.PropertyChangedMY(sender, e);
            string name = e.PropertyName;
            try
            {
                

            if (name == "LayoutRule")
            {
                // The relative-to-length input is editable only for the
                // FixedNumberAndRelativeToLength rule. Every rule change either sets or clears it.
                IsEnabledRelativeToLength = LayoutRule == LayoutRule.FixedNumberAndRelativeToLength;
                
                    if (LayoutRule==LayoutRule.fixednumber)
                {
                    IsEnabledFixedNumber = true;
                    IsEnabledFixedDistance = false;
                    // The number label is updated here only for StartEnd. For other directions it
                    // keeps the label chosen in the LayoutDirection branch.
                    if (LayoutDirection==LayoutDirection.StartEnd)
                        {
                            SetDescriptionForLabelNumber(FixedNumberValue.fixednumber);
                    }
                }
                else if (LayoutRule == LayoutRule.fixedmaxdistance)
                {
                    IsEnabledFixedNumber = false;
                    IsEnabledFixedDistance = true;
                        SetDescriptionForLabelDistance(MaxDistancerValue.fixedmaximaldistance);
                    }
                else if (LayoutRule == LayoutRule.FixedSpacing)
                {
                    // Fixed spacing edits only the distance, so the count input is disabled and
                    // the distance label uses the fixed-distance description.
                    IsEnabledFixedNumber = false; 
                    IsEnabledFixedDistance = true;
                        SetDescriptionForLabelDistance(MaxDistancerValue.fixeddistance);

                    }
                else
                {
                    // The remaining rules, such as fixednumberAndfixeddistance and
                    // FixedNumberAndRelativeToLength, leave both the count and the distance
                    // editable.
                    IsEnabledFixedNumber = true;
                    IsEnabledFixedDistance = true;
                        SetDescriptionForLabelDistance(MaxDistancerValue.fixeddistance);

                        if (LayoutDirection == LayoutDirection.StartEnd)
                        {
                            SetDescriptionForLabelNumber(FixedNumberValue.endandatartfixednumber);
                        }

                        // Falls back to the resource text when the description lookup produced an
                        // empty label.
                        if (string.IsNullOrEmpty(LabelMaxDistanceValue))
                        {
                            LabelMaxDistanceValue = ResourceSmartDetails.ResourceManager.GetString("labelFixedMaximalDistance");
                        }
                    }
                }
                else if (name == "LayoutDirection")
            {
                if (LayoutDirection == LayoutDirection.ByGravityPoint)
                {
                    EnableOffsets = false;
                }
                else
                {
                    EnableOffsets = true;
                }

                    // These four directions disable both end extensions, enable rotation and reset
                    // the labels to the plain number, distance and center rotation texts.
                    if (LayoutDirection == default(LayoutDirection) || LayoutDirection == LayoutDirection.ConnectionCenter ||
                        LayoutDirection == LayoutDirection.ConnectedEnd || LayoutDirection==LayoutDirection.ByGravityPoint)
                    {
                    if (LayoutDirection==LayoutDirection.ByGravityPoint)
                    {
                        // ByGravityPoint keeps the rule if it is the default value or
                        // FixedNumberAndRelativeToLength, and then enables the relative input. Any
                        // other rule is replaced: for example, fixedmaxdistance becomes
                        // fixednumberAndfixeddistance.
                        if (LayoutRule != default(LayoutRule) && LayoutRule != LayoutRule.FixedNumberAndRelativeToLength)
                        {
                              LayoutRule = LayoutRule.fixednumberAndfixeddistance;
                        }
                        else
                        {
                            IsEnabledRelativeToLength = true;
                        }
                        
                        IsEnabledLayoutRule = true;
                    }
                    else
                    {
                        // The other directions in this group lock the rule to
                        // fixednumberAndfixeddistance and disable both the rule selector and the
                        // relative input.
                        LayoutRule = LayoutRule.fixednumberAndfixeddistance;
                        IsEnabledLayoutRule = false;
                        IsEnabledRelativeToLength = false;
                    }
                        
                    IsEnabledStartExtension = false;
                    IsEnabledEndExtension = false;
                    IsEnabledStartRotation = true;
                        SetDescriptionForLabelNumber(FixedNumberValue.fixednumber);
                        SetDescriptionForLabelDistance(MaxDistancerValue.fixeddistance);
                        LabelStartCenterRotate = Localization.GetString("labelCenterLayoutRotate");

                }
                else if (LayoutDirection == LayoutDirection.End)
                {
                        // With End, only the end extension is editable and start rotation is
                        // disabled. Any rule except FixedSpacing is forced to
                        // fixednumberAndfixeddistance.
                        SetDescriptionForLabelNumber(FixedNumberValue.endfixednumber);
                        IsEnabledStartRotation = false;
                    IsEnabledLayoutRule = true;
                    IsEnabledStartExtension = false;
                        IsEnabledEndExtension = true;
                        if (LayoutRule != LayoutRule.FixedSpacing)
                        {
                            LayoutRule = LayoutRule.fixednumberAndfixeddistance;
                        }
                    }
                else if (LayoutDirection == LayoutDirection.Start)
                {
                        // Start mirrors End: only the start extension is editable, rotation stays
                        // enabled under the start rotation label, and the rule is coerced the same
                        // way.
                        SetDescriptionForLabelNumber(FixedNumberValue.startfixednumber);
                        IsEnabledStartRotation = true;
                    IsEnabledLayoutRule = true;
                    IsEnabledStartExtension = true;
                    IsEnabledEndExtension = false;
                        LabelStartCenterRotate = Localization.GetString("labelStartRotate");
                        if (LayoutRule != LayoutRule.FixedSpacing)
                        {
                            LayoutRule = LayoutRule.fixednumberAndfixeddistance;
                        }
                    }
                else
                {
                        // The remaining directions, including StartEnd, enable both extensions.
                        // The number label depends on whether StartEnd is combined with the
                        // fixednumber rule.
                        if(LayoutRule==LayoutRule.fixednumber && LayoutDirection==LayoutDirection.StartEnd)
                        {
                            SetDescriptionForLabelNumber(FixedNumberValue.fixednumber);
                        }
                        else
                        {
                            SetDescriptionForLabelNumber(FixedNumberValue.endandatartfixednumber);
                        }
                      
                    IsEnabledStartRotation = true;
                    IsEnabledLayoutRule = true;
                    IsEnabledStartExtension = true;
                    IsEnabledEndExtension = true;
                        LabelStartCenterRotate = Localization.GetString("labelStartRotate");
                    }
            }
            else if (name == "Location")
            {
                // LocationName is defined on the base class and receives the enum member's name.
                LocationName = Location.ToString();
            }
            }
            catch
            {
                
            }
        }

        public void SetDescriptionForLabelDistance(MaxDistancerValue type)
        {
            // GetDescription comes from the static import of DetailSettings and maps the enum
            // value to its label text.
            LabelMaxDistanceValue = GetDescription(type);
        }

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy: value fields and strings are copied, but
            // RuleActivationConstraints and any other reference members stay shared with the
            // original.
            return MemberwiseClone();
        }

        private void SetDescriptionForLabelNumber(FixedNumberValue type)
        {
            // The enum's description text becomes the count label, which raises
            // LabelFixedNumberValue through its setter.
            LabelFixedNumberValue = EnumHellper.GetDescription(type);
            
        }

       

        /// <summary>
        /// Uses the fraction only when it is above zero and inside the 0 to 1 range, and the curve
        /// is non-null and bound. Otherwise it returns StartOffset unchanged. The point comes from
        /// Evaluate with a normalized parameter, so 0.25 means a quarter of the way through the
        /// parameter range. The distance runs from endpoint 0, and StartOffset is passed to
        /// GetDistance as its second argument.
        /// </summary>
        public double GetStartOffsetDistance(Curve curve)
        {
            if (DoubleUtilities.IsMoreThenZero(StartOffsetRelativeToLength) && curve != null && curve.IsBound &&
                DoubleUtilities.IsBetween(StartOffsetRelativeToLength, 0.0, 1.0))
            {
                return (CurveUtils.GetEndPoint(curve, 0)).GetDistance(curve.Evaluate(StartOffsetRelativeToLength, true),
                    StartOffset);
            }

            return StartOffset;
        }

        /// <summary>
        /// Applies the same checks to the end fraction. The distance also runs from endpoint 0 of
        /// the curve to the point at EndOffsetRelativeToLength, with EndOffset passed to
        /// GetDistance. A zero fraction, a null curve or an unbound curve returns EndOffset as it
        /// is.
        /// </summary>
        public double GetEndOffsetDistance(Curve curve)
        {
            if (DoubleUtilities.IsMoreThenZero(EndOffsetRelativeToLength) && curve != null && curve.IsBound &&
                DoubleUtilities.IsBetween(EndOffsetRelativeToLength, 0.0, 1.0))
            {
                return (CurveUtils.GetEndPoint(curve, 0)).GetDistance(curve.Evaluate(EndOffsetRelativeToLength, true),
                    EndOffset);
            }

            return EndOffset;
        }
    }
}
