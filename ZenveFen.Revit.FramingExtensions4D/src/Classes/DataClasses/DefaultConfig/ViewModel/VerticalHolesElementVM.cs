/*
 * Builds and reads back the rows of one details or holes tab over a VerticalHolesInfo. Flags and
 * Locations are tables of name, getter and setter: CreateRuleParameters walks them to make boolean
 * and enum rows, and UpdateFromRuleParameters walks the same tables to write values back, so one
 * table entry makes a setting both shown and saved. The entries depend on isOnStud: plate and
 * horizontal member cuts and their faces appear only on tabs off studs, and the left/right and
 * both-sides options only on stud tabs. UpdateFromRuleParameters needs rows made by
 * CreateRuleParameters; with none, every setting keeps its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The settings page of one tab of face based details or holes: its family type, and for each
    /// kind of member whether it is cut and on which face, with the offset and the placing
    /// options. The rows are named "vh" + the setting's name.
    /// </summary>
    public class VerticalHolesElementVM : RuleParameterProviderBase
    {
        /// <summary>
        /// Every row name starts with this prefix, so rows are found by names such as "vhCutTop".
        /// </summary>
        private const string Prefix = "vh";

        /// <summary>
        /// Null for the placeholder page, in which case building and updating both do nothing.
        /// </summary>
        private readonly VerticalHolesInfo _info;
        /// <summary>
        /// Fixed at construction. Both Flags and Locations read it, so the rows built and the rows
        /// read back always match.
        /// </summary>
        private readonly bool _isOnStud;
        private readonly TypesFilter _typesFilter;

        /// <summary>
        /// An empty page (a placeholder in the settings tree).
        /// </summary>
        public VerticalHolesElementVM()
        {
        }

        /// <param name="info">The tab that the page shows and writes back to.</param>
        /// <param name="isDetails">Details (true) or holes (false).</param>
        /// <param name="isOnStud">On studs (true) or on plates and horizontal members.</param>
        public VerticalHolesElementVM(VerticalHolesInfo info, ConfigurationType ct, bool isDetails, bool isOnStud,
            string displayName, TypesFilter typesFilter)
        {
            _info = info;
            _isOnStud = isOnStud;
            _typesFilter = typesFilter;
            DisplayName = displayName;
            GroupName = displayName;
            // TAG records whether the page holds details or holes.
            TAG = isDetails ? "Details" : "Holes";
            // The tab's own stud type is used when there is a tab; without one, the page falls
            // back to DetailsOnStud or DetailsOnHorizontal according to isOnStud. StudsType later
            // decides which offset sources are offered.
            StudsType = info?.StudsType ?? (isOnStud ? StudType.DetailsOnStud : StudType.DetailsOnHorizontal);
        }

        /// <summary>
        /// Not serialized, and replaced on every CreateRuleParameters call.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; } = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// The order of the entries is the order of the rows on the page. Each entry's Get and Set
        /// must address the same property, because the update pass uses Get as the fallback and
        /// writes the row's value through Set.
        /// </summary>
        private IEnumerable<(string Name, Func<VerticalHolesInfo, bool> Get, Action<VerticalHolesInfo, bool> Set)> Flags()
        {
            yield return ("IncludeOpenings", x => x.IncludeOpenings, (x, v) => x.IncludeOpenings = v);
            // The bottom, top, sill, header, top support header, cover, pad and sloped cuts exist
            // only on tabs off studs; a stud tab shows none of them and leaves them unchanged on
            // update.
            if (!_isOnStud)
            {
                yield return ("CutBottom", x => x.CutBottom, (x, v) => x.CutBottom = v);
                yield return ("CutTop", x => x.CutTop, (x, v) => x.CutTop = v);
                yield return ("CutSill", x => x.CutSill, (x, v) => x.CutSill = v);
                yield return ("CutHeader", x => x.CutHeader, (x, v) => x.CutHeader = v);
                yield return ("CutTopSupportHeader", x => x.CutTopSupportHeader, (x, v) => x.CutTopSupportHeader = v);
                yield return ("CutTopCover", x => x.CutTopCover, (x, v) => x.CutTopCover = v);
                yield return ("CutBottomPad", x => x.CutBottomPad, (x, v) => x.CutBottomPad = v);
                yield return ("CutSlopedTopBottom", x => x.CutSlopedTopBottom, (x, v) => x.CutSlopedTopBottom = v);
                yield return ("CutOnlySlopedTopBottom", x => x.CutOnlySlopedTopBottom, (x, v) => x.CutOnlySlopedTopBottom = v);
            }

            yield return ("CutAdditionalHor", x => x.CutAdditionalHor, (x, v) => x.CutAdditionalHor = v);
            yield return ("CutNogging", x => x.CutNogging, (x, v) => x.CutNogging = v);
            yield return ("OffsetFromLocationLine", x => x.OffsetFromLocationLine, (x, v) => x.OffsetFromLocationLine = v);
            yield return ("ConnectToWebFaces", x => x.ConnectToWebFaces, (x, v) => x.ConnectToWebFaces = v);
            yield return ("FlipWorkPlane", x => x.FlipWorkPlane, (x, v) => x.FlipWorkPlane = v);
            yield return ("Rotate90", x => x.Rotate90, (x, v) => x.Rotate90 = v);
            yield return ("Rotate180", x => x.Rotate180, (x, v) => x.Rotate180 = v);
            yield return ("UseNestedElements", x => x.UseNestedElements, (x, v) => x.UseNestedElements = v);
            // Only stud tabs carry these two options.
            if (_isOnStud)
            {
                yield return ("AddDetailsOnlyIfVerticalElementHasLeftRight", x => x.AddDetailsOnlyIfVerticalElementHasLeftRight, (x, v) => x.AddDetailsOnlyIfVerticalElementHasLeftRight = v);
                yield return ("AllowBothSidesOfConnection", x => x.AllowBothSidesOfConnection, (x, v) => x.AllowBothSidesOfConnection = v);
            }

            yield return ("UseOnlyThenSupportIsCrossedTotalyByHost", x => x.UseOnlyThenSupportIsCrossedTotalyByHost, (x, v) => x.UseOnlyThenSupportIsCrossedTotalyByHost = v);
            yield return ("UseOnlyThenJoistIsCrossingHost", x => x.UseOnlyThenJoistIsCrossingHost, (x, v) => x.UseOnlyThenJoistIsCrossingHost = v);
            yield return ("UseOnlyThenLConnection", x => x.UseOnlyThenLConnection, (x, v) => x.UseOnlyThenLConnection = v);
        }

        /// <summary>
        /// Follows the same pattern for face choices: the seven plate and header locations appear
        /// only off studs, while the additional horizontal and nogging locations always appear. A
        /// stud tab therefore has two location rows and a tab off studs has nine.
        /// </summary>
        private IEnumerable<(string Name, Func<VerticalHolesInfo, InsertLocation> Get, Action<VerticalHolesInfo, InsertLocation> Set)> Locations()
        {
            if (!_isOnStud)
            {
                yield return ("BottomInsertLocation", x => x.BottomInsertLocation, (x, v) => x.BottomInsertLocation = v);
                yield return ("TopInsertLocation", x => x.TopInsertLocation, (x, v) => x.TopInsertLocation = v);
                yield return ("SillInsertLocation", x => x.SillInsertLocation, (x, v) => x.SillInsertLocation = v);
                yield return ("HeaderInsertLocation", x => x.HeaderInsertLocation, (x, v) => x.HeaderInsertLocation = v);
                yield return ("TopSupportHeaderInsertLocation", x => x.TopSupportHeaderInsertLocation, (x, v) => x.TopSupportHeaderInsertLocation = v);
                yield return ("TopCoverInsertLocation", x => x.TopCoverInsertLocation, (x, v) => x.TopCoverInsertLocation = v);
                yield return ("BottomPadInsertLocation", x => x.BottomPadInsertLocation, (x, v) => x.BottomPadInsertLocation = v);
            }

            yield return ("AdditionalHorInsertLocation", x => x.AdditionalHorInsertLocation, (x, v) => x.AdditionalHorInsertLocation = v);
            yield return ("NoggingInsertLocation", x => x.NoggingInsertLocation, (x, v) => x.NoggingInsertLocation = v);
        }

        /// <summary>
        /// The caption key is "globalCaption" plus the name, for example "globalCaptionCutTop",
        /// prefixed with the group ident.
        /// </summary>
        private static string Caption(string name)
        {
            return ComponentWithTypeVM.GroupIdent + FramingLocalizationUtils.GetString("globalCaption" + name);
        }

        /// <summary>
        /// Builds the rows from the tab: the type (from the face based types of the cache), the
        /// flags, the faces, where the offset is taken from, the offset and the least stud
        /// distance.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce globalHoles, ConfigurationType ct)
        {
            // A fresh collection on each build drops rows from an earlier call; with no tab the
            // page stays empty.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            if (_info == null)
            {
                return;
            }

            // The type row is built in its own try block, so an exception while filling types
            // leaves out only this row and the remaining rows are still built.
            try
            {
                var typeRule = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = Prefix + "ruleBeamType",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionType"),
                    ValueString = _info.TypeUID,
                    ToolTipDescription = "RevitStyle",
                };
                // Fills the row's type choices from the document and the cache, for the current
                // structural material type.
                DefaultSettingsUtilities.FillBeamTypes(doc, _typesFilter, globalHoles, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                    typeRule, new List<string>(), ct, false);
                typeRule.SetDataType(typeof(string));
                RuleParameters.Add(typeRule);
            }
            catch
            {
            }

            // Adds one boolean row per Flags entry, named with the prefix and set from the tab's
            // current value.
            foreach (var flag in Flags())
            {
                RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(Prefix + flag.Name, Caption(flag.Name), flag.Get(_info), group: GroupName));
            }

            foreach (var location in Locations())
            {
                // Each enum row starts at the tab's current face; its group is set on the next
                // line because this factory call takes no group.
                var rule = RuleParameterExtended.CreateEnumParameter(Prefix + location.Name, Caption(location.Name), location.Get(_info));
                rule.Group = GroupName;
                RuleParameters.Add(rule);
            }

            var offsetFrom = new RuleParameterExtended { Group = GroupName, Name = Prefix + "OffsetFrom", Caption = Caption("OffsetFrom") };
            // Offers only the offset sources valid for the page's stud type, plus the tab's
            // current value even if it is not valid, so the stored choice stays in the list.
            foreach (OffsetFromType value in Enum.GetValues(typeof(OffsetFromType)))
            {
                if (OffsetFromTypeUtils.IsValid(value, StudsType) || value == _info.OffsetFrom)
                {
                    offsetFrom.AddKeyValue(value.ToString(), OffsetFromTypeUtils.GetCaption(value, StudsType));
                }
            }

            offsetFrom.SetDataType(typeof(string));
            // The value is stored as the enum member's name, which UpdateEnum reads back.
            offsetFrom.ValueString = _info.OffsetFrom.ToString();
            RuleParameters.Add(offsetFrom);

            // Offset accepts any number, while MinDistanceBetweenStuds must pass the
            // positive-value check; both are length rows formatted with lengthFormat.
            RuleParameters.Add(new RuleParameterExtended(doc, Prefix + "Offset", Caption("Offset"), UnitType.UT_Length,
                _info.Offset, lengthFormat, true, false, GroupName) { ValidationCallback = Validator.ValidateDouble });
            RuleParameters.Add(new RuleParameterExtended(doc, Prefix + "MinDistanceBetweenStuds", Caption("MinDistanceBetweenStuds"), UnitType.UT_Length,
                _info.MinDistanceBetweenStuds, lengthFormat, true, false, GroupName) { ValidationCallback = Validator.ValidateDoubleValuePossitive });
        }

        /// <summary>
        /// Writes the rows back to the tab; a missing row leaves its setting as it was.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // With no tab or no row collection there is nothing to write back.
            if (_info == null || RuleParameters == null)
            {
                return;
            }

            try
            {
                var typeRule = RuleParameters.FindParameter(Prefix + "ruleBeamType");
                // The row holds a unique id. Only if that id resolves to a FamilySymbol in the
                // document are the id, name and family name replaced, all together; otherwise the
                // old type stays.
                if (typeRule != null && doc?.GetElement(typeRule.ValueString) is FamilySymbol fs)
                {
                    _info.TypeUID = fs.UniqueId;
                    _info.TypeName = fs.Name;
                    _info.TypeFamilyName = fs.Family?.Name;
                }
            }
            catch
            {
            }

            // Each flag reads its row, using the tab's current value if the row is absent, then
            // writes the result through its setter.
            foreach (var flag in Flags())
            {
                flag.Set(_info, RuleParameters.UpdateBoolean(Prefix + flag.Name, flag.Get(_info)));
            }

            foreach (var location in Locations())
            {
                location.Set(_info, RuleParameters.UpdateEnum(Prefix + location.Name, location.Get(_info)));
            }

            // The offset source and both lengths are read back the same way, with the current
            // values as fallbacks.
            _info.OffsetFrom = RuleParameters.UpdateEnum(Prefix + "OffsetFrom", _info.OffsetFrom);
            _info.Offset = RuleParameters.UpdateDoubleLength(Prefix + "Offset", doc, _info.Offset);
            _info.MinDistanceBetweenStuds = RuleParameters.UpdateDoubleLength(Prefix + "MinDistanceBetweenStuds", doc, _info.MinDistanceBetweenStuds);
        }
    }
}
