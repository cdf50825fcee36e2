/*
 * Defines serializable lists of framing types for multi-layered opening members, with one entry
 * per item, and helpers that push rule-parameter edits into them. LayeredTypes<T> holds the list
 * and numbers items from a 1-based index when updating, so GetRotate(index) reads Types[index -
 * 1]. The king and header subclasses add only a constructor. The sill subclass adds an extension
 * flag. SerizlizedMainTrimmerType adds a flag read from rule parameters.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Repository.Configuration;
using ZenveFen.Repository.Configuration.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Repository.Common;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    //USED WITH MULTILAYERED BEAM TYPES
    //INCLUDES ALL FB GROUP TYPES, SPLIT BY DEPTH

    public class KingLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
        public KingLayeredTypes() { }
    }




    public class SerizlizedMainTrimmerType : SerializedTypeByDepth
    {
        public bool CopyThisTypeToAllTrimmers
        {
            get; set;
        }


        public SerizlizedMainTrimmerType() : base() { }
        public SerizlizedMainTrimmerType(SerializedTypeByDepth serializedType) : base(serializedType){ }

        /// <summary>
        /// Runs the base update first, then reads rpCopyThisTypeToAllTrimmers with the current
        /// value passed in. If the base update throws, the flag is left unchanged.
        /// </summary>
        public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
        {
            try
            {
                base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
                this.CopyThisTypeToAllTrimmers = ruleParameters.UpdateBoolean("rpCopyThisTypeToAllTrimmers", this.CopyThisTypeToAllTrimmers);
            }
            catch { }

         
        }
    }
    public class JoinedTrimmerLayeredTypes<T> : TrimmerLayeredTypes<T> where T : SerializedType
    {
        public JoinedTrimmerLayeredTypes() { }
    }


    public static class JoinedTrimmerLayeredTypesExtensionMethods
    {
        /// <summary>
        /// True when any item reports trimmers. An empty list gives false, and a null list or null
        /// item throws, which is caught and also gives false.
        /// </summary>
        public static bool HasTrimmers(this JoinedTrimmerLayeredTypes<SerializedTrimmerItem> current)
        {
            try
            {
                return current.Types.Any(x => x.HasTrimmers());
            }
            catch { }
            return false;
        }


    }

    public class LayeredTypes<T> where T : SerializedType
    {
        List<T> types = new List<T>();

        public List<T> Types
        {
            get { return types; }
            set { types = value; }
        }

        /// <summary>
        /// Items are numbered from index, one step per item. Starting at 1, three items get 1, 2
        /// and 3. A caller can pass a higher start to continue numbering after another list. An
        /// exception on one item stops the rest.
        /// </summary>
        internal void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, Document doc, int index = 1)
        {
            try
            {
                
                if (this.Types != null)
                {
                   
                    foreach (var item in Types)
                    {
                        item.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
                        index++;
                    }
                    
                }
            }
            catch { }
        }

        /// <summary>
        /// index is 1-based, so GetRotate(2) reads Types[1]. Index 0, an index past the end or a
        /// null list falls into the catch and returns false.
        /// </summary>
        public bool GetRotate(int index)
        {
            try
            {
                return this.Types[index - 1].Rotate180;
            }
            catch { }
            return false;
           

        }
    }

    /// <summary>
    /// DO NOT USE!!!, LEGACY!!!
    /// </summary>
    public class LayeredTypes
    {
        List<SerializedType> types = new List<SerializedType>();

        public List<SerializedType> Types
        {
            get { return types; }
            set { types = value; }
        }

        /// <summary>
        /// Unlike the generic version, numbering here always starts at 1.
        /// </summary>
        internal void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, Document doc)
        {
            try
            {

                if (this.Types != null)
                {
                    int index = 1;
                    foreach (var item in Types)
                    {
                        item.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
                        index++;
                    }
                  
                }
            }
            catch { }
        }

        public bool GetRotate(int index)
        {
            try
            {
                return this.Types[index - 1].Rotate180;
            }
            catch { }
            return false;




        }

    }




    /// <summary>
    /// Registers the non-generic LayeredTypes with XmlSerializer, so that type can be written and
    /// read wherever this class is serialized.
    /// </summary>
    [XmlInclude(typeof(LayeredTypes))]
    public class HeaderLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
        public HeaderLayeredTypes() { }
    }

    
   
    
    public class SillLayeredTypes<T>:LayeredTypes<T> where T : SerializedType
    {
        /// <summary>
        /// A public field, so XmlSerializer saves it. A file without this element loads with the
        /// default of true.
        /// </summary>
        public bool ExtendSillHeaderIfAvailable = true;

        public SillLayeredTypes() { }


    }
}
