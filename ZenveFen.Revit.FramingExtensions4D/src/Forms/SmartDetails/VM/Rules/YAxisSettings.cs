/*
 * Holds one rule's array-axis settings (offsets, elevation, layout rule and direction, spacing,
 * count and relative position) together with enable flags and label texts that exist only for the
 * UI. Most setters raise change notification. PropertyChangedMY reacts to changes of the layout
 * rule, the layout direction and the side offset by recomputing which inputs are enabled and which
 * label texts are shown. A direction change can overwrite the layout rule, but a rule change never
 * touches the direction, so the direction decides which rules stay selectable. The enable flags
 * and DisplayName are left out of XML serialization and are rebuilt only by later changes.
 */
using System.Xml.Serialization;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Settings for the array axis of a rule. PropertyChangedMY keeps the IsEnabled* flags and the
    /// two labels in step with the chosen layout rule and direction.
    /// </summary>
    public class YAxisSettings : TypeElementData
    {
        /// <summary>
        /// Every default comes from the field initializers, so the body is empty. A public
        /// parameterless constructor is also what XmlSerializer needs to rebuild the object on
        /// load.
        /// </summary>
        public YAxisSettings()
        {
        }
        #region Fields

        private double _sideOffsetByGravityPoint;
        private double _ysideOffset;
        /// <summary>
        /// Starts at the enum's default value until a direction is assigned; the same holds for
        /// ylayoutRule.
        /// </summary>
        private LayoutDirection _ylayoutDirection;

        private LayoutRule ylayoutRule;

        private string displayName = "Array Axis";

        /// <summary>
        /// The defaults are a spacing of 1, a count of 1 and a relative position of 0.5.
        /// </summary>
        private double _yfixedmaxDistance = 1d;
        private double _relativeToLength = 0.5;

        /// <summary>
        /// The double count and the integer count below are separate fields. Setting one does not
        /// change the other in this code.
        /// </summary>
        private double _yfixedNumber = 1d;

        /// <summary>
        /// Starts at 1, matching the double count's default.
        /// </summary>
        private int _yfixedNumberInteger = 1;

        private bool _enableYOffsets = true;

        private bool _isEnabledYFixedNumber = true;
        private bool _isEnabledRelativeToLength;
        private bool _isEnabledYFixedDistance = true;
        private bool _isEnabledYLayoutDirection = true;
        /// <summary>
        /// The rule selector, relative-position input and both extension inputs start disabled. The
        /// count, spacing and direction inputs start enabled, until PropertyChangedMY recomputes
        /// them.
        /// </summary>
        private bool _isEnabledYLayoutRule;
        private bool _isEnabledYStartExtension;
        private bool _isEnabledYEndExtension;

        /// <summary>
        /// These fields start from the localized plain-number and fixed-spacing texts. The public
        /// label properties carry no XmlIgnore, so when the object goes through XmlSerializer a
        /// stored label replaces these defaults on load.
        /// </summary>
        [XmlIgnore] private string _labelyFixedNumberValue = Localization.GetString("labelFixedNumber");
        [XmlIgnore] private string _labelYMaxDistanceValue = Localization.GetString("labelFixedSpacing");

        #endregion

        #region Properies

        /// <summary>
        /// No change notification, so a bound view does not refresh when this is set in code; the
        /// same applies to YElevation, YStartOffset and YEndOffset.
        /// </summary>
        public double SideOffsetByGravityPoint
        {
            get { return _sideOffsetByGravityPoint; }
            set { _sideOffsetByGravityPoint = value; }
        }

        public double YElevation { get; set; }

        /// <summary>
        /// Each change is routed through PropertyChangedMY, which sets IsEnabledYSideOffset and
        /// IsEnabledYLayoutDirection from how close the value is to zero.
        /// </summary>
        public double YSideOffset
        {
            get { return _ysideOffset; }
            set { _ysideOffset = value; OnPropertyChanged(nameof(YSideOffset));}
        }
        public double YStartOffset { get; set; }
        public double YEndOffset { get; set; }
        /// <summary>
        /// Setting this can force YLayoutRule and resets the extension flags and both labels in
        /// PropertyChangedMY.
        /// </summary>
        public LayoutDirection YLayoutDirection
        {
            get { return _ylayoutDirection; }
            set { _ylayoutDirection = value; OnPropertyChanged("YLayoutDirection"); }
        }

        /// <summary>
        /// Setting this recomputes the count, spacing and relative-position enable flags and may
        /// rewrite the labels. Whether the number label changes depends on the current direction.
        /// </summary>
        public LayoutRule YLayoutRule
        {
            get { return ylayoutRule; }
            set { ylayoutRule = value; OnPropertyChanged("YLayoutRule"); }
        }

        public double YFixedMaximalDistance
        {
            get { return _yfixedmaxDistance; }
            set { _yfixedmaxDistance = value; OnPropertyChanged(nameof(YFixedMaximalDistance)); }
        }

        public double RelativeToLength
        {
            get
            {
                return _relativeToLength;
            }
            set
            {
                _relativeToLength = value;
                OnPropertyChanged(nameof(RelativeToLength));
            }
        }

        public double YFixedNumber
        {
            get { return _yfixedNumber; }
            set { _yfixedNumber = value; OnPropertyChanged("YFixedNumber"); }
        }
        
        public int YFixedNumberInteger
        {
            get
            {
                return _yfixedNumberInteger;
            }
            set
            {
                _yfixedNumberInteger = value;
                OnPropertyChanged(nameof(YFixedNumberInteger));
            }
        }

        /// <summary>
        /// Set by SetDescriptionForLabelNumber from a FixedNumberValue description. Whichever of
        /// the rule or direction cases runs last decides the text.
        /// </summary>
        public string LabelYFixedNumberValue
        {
            get
            {
                return _labelyFixedNumberValue;
            }
            set
            {
                _labelyFixedNumberValue = value;
                OnPropertyChanged(nameof(LabelYFixedNumberValue));
            }
        }

        /// <summary>
        /// Loaded values go through the setter unchanged. A stored "labelFixedDistance" text is
        /// turned into the fixed-spacing text only when the getter is first read.
        /// </summary>
        public string LabelYMaxDistanceValue
        {
            get
            {
                // Every read maps the localized "labelFixedDistance" text to "labelFixedSpacing",
                // and no change notification is raised. The comparison uses the text for the
                // current UI language.
                if (_labelYMaxDistanceValue == Localization.GetString("labelFixedDistance"))
                {
                    _labelYMaxDistanceValue = Localization.GetString("labelFixedSpacing");
                }
                return _labelYMaxDistanceValue;
            }
            set
            {
                _labelYMaxDistanceValue = value;
                OnPropertyChanged(nameof(LabelYMaxDistanceValue));
            }
        }

        /// <summary>
        /// Not serialized; it keeps its field default of "Array Axis" after a load.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }


        /// <summary>
        /// The IsEnabled* flags are not serialized. After a load they keep their field defaults
        /// until a rule, direction or side-offset change recomputes them.
        /// </summary>
        [XmlIgnore]
        public bool EnableYOffsets
        {
            get { return _enableYOffsets; }
            set { _enableYOffsets = value; OnPropertyChanged("EnableYOffsets"); }
        }

        [XmlIgnore]
        public bool IsEnabledYFixedNumber
        {
            get { return _isEnabledYFixedNumber; }
            set { _isEnabledYFixedNumber = value; OnPropertyChanged("IsEnabledYFixedNumber"); }
        }
        [XmlIgnore]
        public bool IsEnabledYFixedDistance
        {
            get { return _isEnabledYFixedDistance; }
            set { _isEnabledYFixedDistance = value; OnPropertyChanged("IsEnabledYFixedDistance"); }
        }

        [XmlIgnore]
        public bool IsEnabledRelativeToLength
        {
            get
            {
                return _isEnabledRelativeToLength;
            }
            set
            {
                _isEnabledRelativeToLength = value;
                OnPropertyChanged(nameof(IsEnabledRelativeToLength));
            }
        }

        [XmlIgnore]
        public bool IsEnabledYLayoutRule
        {
            get { return _isEnabledYLayoutRule; }
            set { _isEnabledYLayoutRule = value; OnPropertyChanged("IsEnabledYLayoutRule"); }
        }

        [XmlIgnore]
        public bool IsEnabledYLayoutDirection
        {
            get { return _isEnabledYLayoutDirection; }
            set { _isEnabledYLayoutDirection = value; OnPropertyChanged("IsEnabledYLayoutDirection"); }
        }

        [XmlIgnore]
        public bool IsEnabledYStartExtension
        {
            get { return _isEnabledYStartExtension; }
            set { _isEnabledYStartExtension = value; OnPropertyChanged("IsEnabledYStartExtension"); }
        }

        [XmlIgnore]
        public bool IsEnabledYEndExtension
        {
            get { return _isEnabledYEndExtension; }
            set { _isEnabledYEndExtension = value; OnPropertyChanged("IsEnabledYEndExtension"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the base handling first, then switches on the changed property's name. Only
        /// YLayoutRule, YLayoutDirection and YSideOffset are handled here; any other name leaves
        /// the flags and labels as they are.
        /// </summary>
        public override void PropertyChangedMY(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.PropertyChangedMY(sender, e);
            string propname = e.PropertyName;
            // Any exception is swallowed, so the flags and labels set before the failing step keep
            // their new values and the rest keep their old ones.
            try
            {
                switch (propname)
                {
                    case nameof(YLayoutRule):
                        // Relative-to-length input is enabled only for
                        // FixedNumberAndRelativeToLength; every other rule disables it.
                        IsEnabledRelativeToLength = YLayoutRule == LayoutRule.FixedNumberAndRelativeToLength;
                        // fixednumber enables the count input and disables the spacing input. The
                        // distance label is not touched, so it keeps the text from the previous
                        // rule or direction.
                        if (YLayoutRule == LayoutRule.fixednumber)
                        {
                            IsEnabledYFixedNumber = true;
                            IsEnabledYFixedDistance = false;

                            // The number label is changed only for StartEnd; other directions keep
                            // the label set by the direction case.
                            if (YLayoutDirection == LayoutDirection.StartEnd)
                            {
                                SetDescriptionForLabelNumber(FixedNumberValue.fixednumber);
                            }
                        }
                        else if (YLayoutRule == LayoutRule.fixedmaxdistance)
                        {
                            IsEnabledYFixedNumber = false;
                            IsEnabledYFixedDistance = true;

                            if (YLayoutDirection == LayoutDirection.StartEnd)
                            {
                                SetDescriptionForLabelNumber(FixedNumberValue.endandatartfixednumber);
                            }
                            SetDescriptionForLabelDistance(MaxDistancerValue.fixedmaximaldistance);
                        }
                        else if (YLayoutRule == LayoutRule.FixedSpacing)
                        {
                            IsEnabledYFixedNumber = false;
                            IsEnabledYFixedDistance = true;

                            if (YLayoutDirection == LayoutDirection.StartEnd)
                            {
                                SetDescriptionForLabelNumber(FixedNumberValue.endandatartfixednumber);
                            }
                            SetDescriptionForLabelDistance(MaxDistancerValue.fixeddistance);
                        }
                        else
                        {
                            IsEnabledYFixedNumber = true;
                            IsEnabledYFixedDistance = true;
                            if (YLayoutDirection == LayoutDirection.StartEnd)
                            {
                                SetDescriptionForLabelNumber(FixedNumberValue.endandatartfixednumber);
                            }
                            // The check reads through the property getter, so a stored
                            // "labelFixedDistance" text is first turned into the fixed-spacing
                            // text and counts as non-empty.
                            if (string.IsNullOrEmpty(LabelYMaxDistanceValue))
                            {
                                LabelYMaxDistanceValue = Localization.GetString("labelFixedMaximalDistance");
                            }
                        }
                        break;


                    // The offset flag is set before any rule change below, so it reflects the new
                    // direction even if a later step throws.
                    case nameof(YLayoutDirection):
                        // ByGravityPoint positions the array itself, so the Y offsets are disabled
                        // for it.
                        if (YLayoutDirection == LayoutDirection.ByGravityPoint)
                        {
                            EnableYOffsets = false;
                        }
                        else
                        {
                            EnableYOffsets = true;
                        }

                        // Default and ByGravityPoint share this block. Both turn off the start and
                        // end extensions and reset the labels to the plain number and distance
                        // texts. Default always forces fixednumberAndfixeddistance and locks the
                        // rule selector. ByGravityPoint keeps fixednumber or
                        // FixedNumberAndRelativeToLength and leaves the selector enabled; any
                        // other rule is replaced with fixednumberAndfixeddistance.
                        if (YLayoutDirection == LayoutDirection.Default
                            || YLayoutDirection == LayoutDirection.ByGravityPoint)
                        {
                            if (YLayoutDirection == LayoutDirection.ByGravityPoint)
                            {
                                if (YLayoutRule != LayoutRule.fixednumber 
                                    && YLayoutRule != LayoutRule.FixedNumberAndRelativeToLength)
                                {
                                    // This assignment goes through the YLayoutRule setter, so it
                                    // raises its own YLayoutRule change notification.
                                    YLayoutRule = LayoutRule.fixednumberAndfixeddistance;
                                }
                                else
                                {
                                    IsEnabledRelativeToLength = YLayoutRule == LayoutRule.FixedNumberAndRelativeToLength;
                                    IsEnabledYLayoutRule = true;
                                }
                            }
                            else
                            {
                                // Default forces the rule and then locks the selector. Because the
                                // rule is forced first, any handling of that assignment is
                                // followed by the explicit disable of the relative-position input.
                                YLayoutRule = LayoutRule.fixednumberAndfixeddistance;
                                IsEnabledYLayoutRule = false;
                                IsEnabledRelativeToLength = false;
                            }
                            // The extension flags and both labels are set after any forced rule
                            // change, so they end as the plain number and distance texts whatever
                            // the rule handling did to them.
                            IsEnabledYEndExtension = false;
                            IsEnabledYStartExtension = false;
                            SetDescriptionForLabelNumber(FixedNumberValue.fixednumber);
                            SetDescriptionForLabelDistance(MaxDistancerValue.fixeddistance);
                        }
                        else if (YLayoutDirection == LayoutDirection.End)
                        {
                            SetDescriptionForLabelNumber(FixedNumberValue.endfixednumber);
                            IsEnabledYLayoutRule = false;
                            IsEnabledYStartExtension = false;
                            IsEnabledYEndExtension = true;
                            YLayoutRule = LayoutRule.fixednumberAndfixeddistance;
                        }
                        else if (YLayoutDirection == LayoutDirection.Start)
                        {
                            SetDescriptionForLabelNumber(FixedNumberValue.startfixednumber);
                            IsEnabledYLayoutRule = false;
                            IsEnabledYStartExtension = true;
                            IsEnabledYEndExtension = false;
                            YLayoutRule = LayoutRule.fixednumberAndfixeddistance;
                        }
                        else
                        {
                            // The plain number label appears only for the fixednumber rule with
                            // StartEnd. Every other pairing reaching here gets
                            // endandatartfixednumber.
                            if (YLayoutRule == LayoutRule.fixednumber && YLayoutDirection == LayoutDirection.StartEnd)
                            {
                                SetDescriptionForLabelNumber(FixedNumberValue.fixednumber);
                            }
                            else
                            {
                                SetDescriptionForLabelNumber(FixedNumberValue.endandatartfixednumber);
                            }
                            IsEnabledYLayoutRule = true;
                            IsEnabledYStartExtension = true;
                            IsEnabledYEndExtension = true;
                        }
                        break;

                    // The band is open at both ends. A YSideOffset of 0.001 or -0.001 counts as
                    // near zero, while exactly 0.0017 or -0.0017 falls into the else branch.
                    case nameof(YSideOffset):
                        // Y axis side offset
                        if (-0.0017 < YSideOffset && YSideOffset < 0.0017)
                        {
                            IsEnabledYSideOffset = true;
                            // This case only ever turns the direction selector on, and not for
                            // ByGravityPoint. A value outside the band leaves the selector's flag
                            // as it was.
                            if (YLayoutDirection != LayoutDirection.ByGravityPoint)
                            {
                                IsEnabledYLayoutDirection = true;
                            }
                        }
                        else
                        {
                            IsEnabledYSideOffset= false;
                        }
                        break;
                    
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The text comes from DetailSettings' description of the enum value and is stored through
        /// the property setter, which raises notification. Later reads still pass through the
        /// getter's remapping.
        /// </summary>
        private void SetDescriptionForLabelDistance(MaxDistancerValue type)
        {
            LabelYMaxDistanceValue = DetailSettings.GetDescription(type);
        }

        /// <summary>
        /// Uses the EnumHellper description of the enum value as the label text. It goes through
        /// the property setter, so a bound label refreshes.
        /// </summary>
        private void SetDescriptionForLabelNumber(FixedNumberValue type)
        {
            LabelYFixedNumberValue = Classes.Utils.EnumHellper.GetDescription(type);
        }

        #endregion
    }
}
