/*
 * A measure rule: the category and group it applies to, common details, text note settings, and
 * one MeasureDetails entry for each available view type. The parameterless constructor covers
 * every ElementViewType value. The Is… methods classify the rule by fixed GroupId and Category
 * values.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MeasureRule
    {
        public MeasureRule()
            : this((ElementViewType[])Enum.GetValues(typeof(ElementViewType)))
        {
        }
        
        /// <summary>
        /// Category and GroupId start at -1, which matches none of the GroupId checks below.
        /// </summary>
        public MeasureRule(IEnumerable<ElementViewType> availableViews)
        {
            Initialize(availableViews);
            Category = -1;
            GroupId = -1;
        }

        public Guid ID { get; set; }

        public string Name { get; set; }

        public int Category { get; set; }

        public int GroupId { get; set; }

        public bool IsPointBased { get; set; }

        public MainTextNoteSettings GeneralTextNoteSettings { get; set; }

        public CommonMeasureDetails CommonDetails { get; set; }

        public MeasureDetails[] MeasureDetails { get; set; }

        /// <summary>
        /// True if any view entry measures horizontally, vertically or by length; an empty
        /// MeasureDetails array gives false.
        /// </summary>
        public bool HasAnyMeasure()
        {
            return MeasureDetails.Any(m => m.HorizontalDetails.Measure || m.VerticalDetails.Measure 
                || m.LengthDetails.Measure);
        }

        private void Initialize(IEnumerable<ElementViewType> availableViews)
        {
            ID = Guid.NewGuid();
            CommonDetails = new CommonMeasureDetails();

           // One entry per view type in the order given; a repeated view type gives a repeated
           // entry.
           MeasureDetails = (from v in availableViews
                select new MeasureDetails
                {
                    ViewType = v
                }).ToArray();

            // Diagonal views measure length on both sides by default, since the flags combine Left
            // and Right.
            MeasureDetails.Where(m => m.ViewType == ElementViewType.Diagonal).ForEachExt(d =>
            {
                d.LengthDetails.MeasurementsSide = Model.Enumerations.MeasureSide.Left | Model.Enumerations.MeasureSide.Right;
            });

            GeneralTextNoteSettings = new MainTextNoteSettings();
        }

        public bool IsPointFaceBasedRule()
        {
            return GroupId == 1
                || GroupId == 11;
        }

        public bool IsColumnCategory()
        {
            return GroupId == 4;
        }

        /// <summary>
        /// True for groups 1, 11 and 3.
        /// </summary>
        public bool IsPointBaseDetails()
        {
            return IsPointFaceBasedRule() || GroupId == 3;
        }

        public bool IsStrMaterialFiterVisible()
        {
            return GroupId == 1
                || GroupId == 3
                || GroupId == 2
                || GroupId == 4
                || Category == -2001320;
        }

        public bool IsFrontInViewFilterVisible()
        {
            return GroupId == 1
                || GroupId == 3;
        }

        /// <summary>
        /// True if the category is in the factory's family instance list, or whenever
        /// IsStrMaterialFiterVisible holds.
        /// </summary>
        public bool IsFamilyInstaceBasedCategory()
        {
            return CategoryUtils.IsCategoryOneOf(Category, DefaultMeasureConfigurationFactory.SmartDimensionsFamilyInstaceCategories)
                || IsStrMaterialFiterVisible();
        }

        public bool IsPartOpenings()
        {
            return Category == -2000269 &&
                GroupId == -99;
        }
    }
}
