/*
 * Stores whether and where layout marks and member positions are printed, for a rule whose name
 * comes from NamingRule instead of parameter parts. Every option is a plain property or a
 * field-backed side setting. Nothing here reads one option from another, so they can be set in any
 * order. The same options are declared again in NamingRuleByParameterCommon, so changing a default
 * in one class means changing it in the other too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.NamingPartInfo;
using ZenveFen.CommonControls.DTO;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    /// <summary>
    /// Marking rule built on NamingRule rather than on parameter parts. The obsolete message points
    /// new items to NamingRuleByParameterCommon. It carries the same marking options with the same
    /// defaults, plus PrintDetailPositionLines.
    /// </summary>
    [Obsolete("For new items with marking rules use NamingRuleByParameterCommon")]
    public class NamingRuleCommon : NamingRule, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start at Outer for all five side settings, as in the parameter-based
        /// class.
        /// </summary>
        private LayoutMarkingSideEnum _membersPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
        private LayoutMarkingSideEnum _membersLeftPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
        private LayoutMarkingSideEnum _membersRightPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
        private LayoutMarkingSideEnum _markingSide = LayoutMarkingSideEnum.Outer;
        private LayoutMarkingSideEnum _markPositionSide = LayoutMarkingSideEnum.Outer;
        /// <summary>
        /// ProjectionSides returns this same list, so edits made through the getter stay on this
        /// rule.
        /// </summary>
        private List<LayoutMarkingSideEnum> _projectionSides = new List<LayoutMarkingSideEnum>{LayoutMarkingSideEnum.Outer, LayoutMarkingSideEnum.Inner};

        /// <summary>
        /// Marking starts on and position marking starts off for a new rule.
        /// </summary>
        public bool MarkMembers { get; set; } = true;

        public bool MarkPositionMembers { get; set; } = false;

        private bool _enableMarkPositionMembers = true;

        public bool EnableMarkPositionMembers
        {
            get { return true; }
            set { _enableMarkPositionMembers = value; }
        }

        /// <summary>
        /// Positions print by default, and projected printing starts off.
        /// </summary>
        public bool PrintMembersPositions { get; set; } = true;

        public bool PrintMembersPositionsProjectedToSide { get; set; } = false;

        /// <summary>
        /// Off by default. NamingRuleByParameterCommon has no matching option.
        /// </summary>
        public bool PrintDetailPositionLines { get; set; } = false;

        /// <summary>
        /// Rotated members and members with cut ends are included unless these switches are
        /// cleared.
        /// </summary>
        public bool IncludeRotatedPrintElementPositions { get; set; } = true;

        public bool IncludeWithCutEndsPrintElementPositions { get; set; } = true;

        public LayoutMarkingSideEnum MembersPositionsProjectedToSide
        {
            get { return _membersPositionsProjectedToSide; }
            set { _membersPositionsProjectedToSide = value; }
        }

        /// <summary>
        /// Left and right projection start off, independently of the side values further down,
        /// which stay Outer until changed.
        /// </summary>
        public bool ProjectMembersLeftSidePositionsToSide { get; set; } = false;

        public bool ProjectMembersRightSidePositionsToSide { get; set; } = false;


        public LayoutMarkingSideEnum MembersLeftPositionsProjectedToSide
        {
            get { return _membersLeftPositionsProjectedToSide; }
            set { _membersLeftPositionsProjectedToSide = value; }
        }

        public LayoutMarkingSideEnum MembersRightPositionsProjectedToSide
        {
            get { return _membersRightPositionsProjectedToSide; }
            set { _membersRightPositionsProjectedToSide = value; }
        }

        public LayoutMarkingSideEnum MarkingSide
        {
            get { return _markingSide; }
            set { _markingSide = value; }
        }

        public LayoutMarkingSideEnum MarkPositionSide
        {
            get { return _markPositionSide; }
            set { _markPositionSide = value; }
        }

        /// <summary>
        /// Side arrows and moving overlapping marks both stay off until set.
        /// </summary>
        public bool PrintSidePositionArrows { get; set; } = false;

        public bool MoveOverlappingPositionMarks { get; set; } = false;

        /// <summary>
        /// Not serialized, so after loading from XML it holds the initial Outer, Inner list.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<LayoutMarkingSideEnum> ProjectionSides
        {
            get { return _projectionSides; }
            set { _projectionSides = value; }
        }
    }
}
