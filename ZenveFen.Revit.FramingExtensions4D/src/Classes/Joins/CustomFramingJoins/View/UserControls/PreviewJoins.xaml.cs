/*
 * Draws a join preview on the control's canvas, choosing a drawing strategy from JoinType and the
 * DataContext. A redraw runs when the DataContext changes and whenever the new CustomJoinVm's item
 * list reports a collection or property change. Each redraw builds a new generator over the same
 * canvas.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.WPFStyles.EventsHandlers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    ///     Interaction logic for PreviewJoins.xaml
    /// </summary>
    public partial class PreviewJoins : UserControl
    {
        /// <summary>
        /// The default identity is built once, when the property is registered, and is shared by
        /// every instance that has no value of its own. It is an L join with the none configuration
        /// type.
        /// </summary>
        public static readonly DependencyProperty JoinTypeProperty =
            DependencyProperty.Register("JoinType", typeof(CustomJoinTypeIdentity), typeof(PreviewJoins),
                new PropertyMetadata(new CustomJoinTypeIdentity(WallJoinType.L, GLOBAL_STATE.IsWoodTool(), CustomJoinVmRepository.GetNoneConfigurationType())));

        public CustomJoinTypeIdentity JoinType
        {
            get => (CustomJoinTypeIdentity) GetValue(JoinTypeProperty);
            set => SetValue(JoinTypeProperty, value);
        }

        public PreviewJoins()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The checks run in this order and the first match wins: a nogging not drawn like a stud,
        /// a plate, custom headers or sills, a wall reinforcement environment, and otherwise
        /// wall-end joins. A nogging that is drawn like a stud falls through to the later checks.
        /// </summary>
        private void CustomJoinChanged()
        {

            if (JoinType.IsNogging() && !JoinType.DrawLikeStud())
            {
                var generator = new CustomJoinNoggings(canvas);
                 generator.CustomJoinChanged(this.DataContext as CustomJoinVm, JoinType);
            }
            else if (JoinType.IsPlate())
            {
                var generator = new CustomJoinPlates(canvas);
                 generator.CustomJoinChanged(this.DataContext as CustomJoinVm, JoinType);
            }
            else if (JoinType.IsCustomHeadersSills())
            {
                var generator = new CustomJoinHeaders(canvas);
                generator.CustomJoinChanged(this.DataContext as CustomJoinVm, JoinType);
            }
            else if (IsWallReinfocementJoin())
            {
                var generator = new CustomJoinReinforcement(canvas);
                generator.CustomJoinChanged(this.DataContext as CustomJoinVm, JoinType);
            }
            else
            {
                var generator = new CustomJoinWallEndJoins(canvas);
                 generator.CustomJoinChanged(this.DataContext as CustomJoinVm, JoinType);
            }
        }

        private bool IsWallReinfocementJoin()
        {
            // A DataContext that is not a CustomJoinVm makes this throw. When the call comes from
            // a DataContext change, the exception is caught and nothing is drawn.
            var joinVm = this.DataContext as CustomJoinVm;
            return joinVm.IsWallReinforcementEnviroment;
        }

        private void PreviewJoins_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var customJoin = this.DataContext as CustomJoinVm;
                if (customJoin != null)
                {
                    customJoin.Items.CollectionChanged += EventHandlerUtils.MakeWeakSpecial<NotifyCollectionChangedEventHandler>(
                        CollectionChanged,
                        h => customJoin.Items.CollectionChanged -= CollectionChanged);


                    customJoin.Items.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                        PropertyChanged,
                        h => customJoin.Items.PropertyChanged -= PropertyChanged);
                }
                // The redraw runs even when the new DataContext is not a CustomJoinVm.
                CustomJoinChanged();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every property or collection notification triggers a full redraw, whatever changed.
        /// </summary>
        private void PropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            CustomJoinChanged();
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            CustomJoinChanged();
        }
    }
}
