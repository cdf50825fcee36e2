/*
 * Links a configuration to the ids of saved dimensions or notes and their related elements. The
 * parameterless constructor draws a random ID, and Initialize makes both lists and ConfigName
 * empty but leaves ConfigFullPath null.
 */
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class DimensionGroup
    {
        public DimensionGroup(): this(Guid.NewGuid())
        {
        }

        public DimensionGroup(Guid id)
        {
            ID = id;
            Initialize();
        }

        public Guid ID { get; set; }

        public Guid ConfigID { get; set; }

        public string ConfigName { get; set; }
        public string ConfigFullPath { get; set; }

        public List<int> Dimensions { get; set; }

        public List<int> Elements { get; set; }

        private void Initialize()
        {
            ConfigName = String.Empty;
            Dimensions = new List<int>();
            Elements = new List<int>();
        }
    }
}
