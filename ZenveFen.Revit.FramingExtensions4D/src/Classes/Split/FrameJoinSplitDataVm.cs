/*
 * Wraps a FrameJoinSplitData model for WPF binding and decides which grid columns to show for a
 * frame join. FrameJoinSplitDataVm passes split type, lengthen/shorten mode and stud position
 * straight through to the model. It derives IsBuildInPlaceEnabled from split type and stud
 * position, and re-notifies it whenever either of those two changes.
 * FrameJoinSplitDataVmColumnVisibility holds no model and raises no notifications. Its
 * visibilities come from the join flags, identity and connection type fixed at construction, plus
 * global tool state read on every get.
 */
using System.Windows;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Only IsBuildInPlaceEnabled gets a change notification; the other setters write the model
    /// silently, so the view must already hold the new value it shows.
    /// </summary>
    public class FrameJoinSplitDataVm : BindableBase
    {
        private readonly bool _isTJoin;
        private FrameJoinSplitData _model;
        public FrameJoinSplitDataVm(FrameJoinSplitData model, bool isTJoin)
        {
            _isTJoin = isTJoin;
            _model = model;
        }

        /// <summary>
        /// Replacing the model raises no notification, so bound controls keep showing values from
        /// the previous model until they re-read.
        /// </summary>
        public FrameJoinSplitData Model
        {
            get => _model;
            set => _model = value;
        }

        /// <summary>
        /// T joins hide the split type cell; this is the same rule as the column-level
        /// SplitTypeVisibility in the class below.
        /// </summary>
        public Visibility SplitTypeVisibility
        {
            get
            {
                if (_isTJoin == true)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }


        /// <summary>
        /// IsBuildInPlaceEnabled is computed from this value, so it is notified here, while
        /// SplitType itself is not.
        /// </summary>
        public SplitMode SplitType
        {
            get => _model.SplitType;
            set
            {
                _model.SplitType = value;
                OnPropertyChanged(nameof(this.IsBuildInPlaceEnabled));
            }
        }

        public LengthenShortenByConnectedLayerWidth LengthenShortenByConnectedLayer
        {
            get => _model.LengthenShortenByConnectedLayer;
            set => _model.LengthenShortenByConnectedLayer = value;
        }

        /// <summary>
        /// Also feeds IsBuildInPlaceEnabled, which is why that property is notified on every write.
        /// </summary>
        public int SplitAtStudPossition
        {
            get => _model.SplitAtStudPossition;
            set
            {
                _model.SplitAtStudPossition = value;
                OnPropertyChanged(nameof(this.IsBuildInPlaceEnabled));
            }
        }

        /// <summary>
        /// True only for a non-zero stud position together with Split mode. For example, position 3
        /// with Split gives true, while position 0 or any other mode gives false.
        /// </summary>
        public bool IsBuildInPlaceEnabled
        {
            get
            {
                if (this._model.SplitAtStudPossition != 0 && this._model.SplitType == SplitMode.Split)
                {
                    return true;
                }

                return false;
            }
        }

    }

    /// <summary>
    /// Column-wide visibility for a grid of per-plate rows, built once per join and never notified.
    /// </summary>
    public class FrameJoinSplitDataVmColumnVisibility
    {
        readonly bool _isTJoin;
        readonly bool _isVJoin;
        CustomJoinTypeIdentity _identity;
        WallJoinType _connectionType;

        public FrameJoinSplitDataVmColumnVisibility(bool isTJoin, bool isVJoin, CustomJoinTypeIdentity identity, WallJoinType connectionType)
        {
            this._connectionType = connectionType;
            this._identity = identity;
            this._isVJoin = isVJoin;
            this._isTJoin = isTJoin;
        }
        public Visibility SplitTypeVisibility
        {
            get
            {
                if (_isTJoin == true)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }


        /// <summary>
        /// Checks run in a fixed order. When an identity exists, a totally free end, an F-split
        /// join or FTI collapses the column. Then any T or V join collapses it, then any tool other
        /// than the wood tool. The connection type is consulted only when an identity exists. For
        /// example, with a null identity, a plain join and the wood tool, the column is Visible.
        /// </summary>
        public Visibility LengthenByConnectedLayerVisibility
        {
            get
            {

                if (_identity != null)
                {
                    if (_connectionType.IsTotalyFreeEnd() == true)
                    {
                        return Visibility.Collapsed;
                    }
                    else if (_connectionType.IsFSplittedJoin() == true)
                    {
                        return Visibility.Collapsed;
                    }
                    else if (_connectionType == WallJoinType.FTI)
                    {
                        return Visibility.Collapsed;
                    }
                }

                if (_isTJoin == true || _isVJoin == true)
                {
                    return Visibility.Collapsed;
                }
               
                //prevents that in other implementations
                if (GLOBAL_STATE.IsWoodTool() == false)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }


        /// <summary>
        /// Shown only for non-T joins while the global state reports a wall; that state is re-read
        /// on each get.
        /// </summary>
        public Visibility ConnectToLinkedWallVisibility
        {
            get
            {
                if (_isTJoin == true || GLOBAL_STATE.IsWall() == false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Visible only for V joins, the same rule as VisibleForVJoin below.
        /// </summary>
        public Visibility CutEndByConnectionAngleVisibility
        {
            get
            {
                if (_isVJoin == false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }
        public Visibility VisibleForVJoin
        {
            get
            {
                if (_isVJoin == false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }
    }
}
