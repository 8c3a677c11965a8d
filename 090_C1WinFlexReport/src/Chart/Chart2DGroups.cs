/*
 * Holds the two 2D chart groups of a chart field and a flag that sets the order they are drawn in,
 * and plugs them into the chart's change-notification and serialization machinery. Both groups are
 * created once in the constructor and kept for the object's lifetime, and their change events are
 * re-raised under this object's Group0 and Group1 property names. A static props table maps each
 * property name to a writer and a reader delegate, and the writers skip a group whose state is
 * default. IsDefault and AssignFrom cover the same three pieces of state: the flag and both
 * groups.
 */
using System;
using System.Linq;
using System.ComponentModel;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// 2D Groups.
    /// </summary>
    public class Chart2DGroups : ChartObject
    {
        #region Fields
        /// <summary>
        /// These names serve both as change-notification property names and as keys in the props
        /// table.
        /// </summary>
        private const string c_ReversedDraw = "ReversedDraw";
        private const string c_Group0 = "Group0";
        private const string c_Group1 = "Group1";

        /// <summary>
        /// This default is shared by the DefaultValue attribute and the serializer's WriteBool
        /// call, so the two must stay in step.
        /// </summary>
        private const bool c_DefReversedDraw = false;
        
        private bool _reversedDraw;
        /// <summary>
        /// Both are created in Init and never replaced; AssignFrom and deserialization write into
        /// these same instances.
        /// </summary>
        private Chart2DGroup _group0, _group1;

        // Chart field
        private ChartField _chart;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The owning chart is stored first; Init then builds both groups with this object as their
        /// parent.
        /// </summary>
        internal Chart2DGroups(ChartField chart)
        {
            _chart = chart;
            Init();
        }

        private void Init()
        {
            // Only the first group gets wizard properties, and the name arguments are passed as
            // they stand.
            _group0 = new Chart2DGroup(this, c_Group1);
            _group0.WizardProps = new ChartWizardProps(_group0);
            _group1 = new Chart2DGroup(this, "Group2");

            // The delegates ignore the event arguments and re-raise the change under this object's
            // property name, so any change inside a group is reported to listeners here as a
            // change of Group0 or Group1.
            _group0.PropertyChanged += delegate { OnPropertyChanged(c_Group0); };
            _group1.PropertyChanged += delegate { OnPropertyChanged(c_Group1); };
        }

        #endregion Constructors

        #region Public

        #region Object model

        /// <summary>
        /// Gets the parent chart field for this object.
        /// </summary>
        internal ChartField Chart
        {
            get { return _chart; }
        }

        /// <summary>
        /// Gets or sets whether the order in which the Chart2DGroups are normally drawn is reversed.
        /// Normal order is Group1, Group0. If this is true, the order is Group0, Group1.
        /// </summary>
        [C1Description("Chart2DGroups.ReversedDraw", "Specifies whether the order in which the Chart2DGroups are normally drawn is reversed. Normal order is Group1, Group0. If this is true, the order is Group0, Group1.")]
        [DefaultValue(c_DefReversedDraw)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool ReversedDraw
        {
            get { return _reversedDraw; }
            set 
            {
                // Assigning the current value returns early, so no change event fires.
                if (_reversedDraw == value)
                {
                    return;
                }
                _reversedDraw = value;
                OnPropertyChanged(c_ReversedDraw);
            }
        }

        /// <summary>
        /// Gets Chart2DGroup that is closest to the viewer. (Usually "drawn" on top in the chart.)
        /// </summary>
        [C1Description("Chart2DGroups.Group0", "The foreground Chart2DGroup.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DGroup Group0
        {
            get { return _group0; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeGroup0()
        {
            return !_group0.IsDefault;
        }

        /// <summary>
        /// Gets Chart2DGroup that is furthest from the viewer. (Usually "drawn" at the bottom in the chart.)
        /// </summary>
        [C1Description("Chart2DGroups.Group1", "The background Chart2DGroup.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DGroup Group1
        {
            get { return _group1; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeGroup1()
        {
            return !_group1.IsDefault;
        }

        #endregion

        #region ChartObject

        /// <summary>
        /// This is true only when all parts are default; for example, ReversedDraw set to true
        /// makes the whole object non-default even if both groups are default.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return
                    base.IsDefault &&
                    !_reversedDraw &&
                    _group0.IsDefault &&
                    _group1.IsDefault;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            // Base state is copied first; a source of any other type stops here and leaves the
            // flag and both groups unchanged.
            base.AssignFrom(source);

            Chart2DGroups obj = source as Chart2DGroups;
            if (obj == null)
            {
                return;
            }

            // The field is set directly, so unlike the setter no ReversedDraw change event is
            // raised here; the groups are copied in place, which keeps the event subscriptions
            // made in Init attached.
            _reversedDraw = obj._reversedDraw;
            _group0.AssignFrom(obj._group0);
            _group1.AssignFrom(obj._group1);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #endregion Public

        #region Private

        #region Props Table

        /// <summary>
        /// A single static table serves every instance and is what GetPropsTable returns.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<Chart2DGroups>
        {
            public PropsTable()
            {
                // Each registration pairs a property name with a write delegate and a read
                // delegate that work on the private fields.
                RegisterProp(c_ReversedDraw,
                    delegate(C1WriterBase w, Chart2DGroups o) { w.WriteBool(c_ReversedDraw, o._reversedDraw, c_DefReversedDraw); },
                    delegate(C1ReaderBase r, Chart2DGroups o) { o._reversedDraw = r.ReadBool(); });
                // A group is written only when it is not default, and the reader fills the
                // existing group instance rather than creating a new one.
                RegisterProp(c_Group0,
                    delegate(C1WriterBase w, Chart2DGroups o) { if (o.ShouldSerializeGroup0()) { w.WriteObject(c_Group0, o._group0, false, false); } },
                    delegate(C1ReaderBase r, Chart2DGroups o) { r.ReadObject(o._group0, null); });
                RegisterProp(c_Group1,
                    delegate(C1WriterBase w, Chart2DGroups o) { if (o.ShouldSerializeGroup1()) { w.WriteObject(c_Group1, o._group1, false, false); } },
                    delegate(C1ReaderBase r, Chart2DGroups o) { r.ReadObject(o._group1, null); });
            }
        }

        #endregion Props Table

        #endregion Private
    }
}
