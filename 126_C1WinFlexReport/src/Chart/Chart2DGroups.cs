/*
 * Holds a chart's two 2D groups and a flag that reverses the order they are drawn in. Changes to
 * the flag or to either group reach listeners as a single property-changed event named after that
 * flag or group. Both groups are created once and never replaced, so copying and reading fill the
 * existing objects in place. Default checks drive both designer serialization and the property
 * table, so a group is written only when it differs from its defaults.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.FlexReport.Design;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Allows you to add 2 Chart2DGroups - one in the background and one in the foreground - to draw 2D Dependent Charts graphs.
    /// </summary>
    public class Chart2DGroups : ChartObject
    {
        private const string c_ReversedDraw    = "ReversedDraw";
        private const string c_Group0          = "Group0";
        private const string c_Group1          = "Group1";

        private const bool c_DefReversedDraw   = false;

        private bool _reversedDraw;
        private Chart2DGroup _group0;
        private Chart2DGroup _group1;

        private ChartField _chart;

        internal Chart2DGroups(ChartField chart)
        {
            _chart = chart;
            Init();
        }

        private void Init()
        {
            // Only the first group gets wizard properties; the second is built without them.
            _group0 = new Chart2DGroup(this, c_Group1);
            _group0.WizardProps = new ChartWizardProps(_group0);            

            _group1 = new Chart2DGroup(this, "Group2");

            // Forwards any change inside a group as a change of the whole group property, so
            // listeners of this object need not subscribe to the groups themselves.
            _group0.PropertyChanged += (s, e) => OnPropertyChanged(c_Group0);
            _group1.PropertyChanged += (s, e) => OnPropertyChanged(c_Group1);
        }

        internal ChartField Chart
        {
            get { return _chart; }
        }
		
		/// <summary>
        /// Specifies whether the order in which the Chart2DGroups are normally drawn is reversed. 
        /// Normal order is Group1, Group0. If this is true, the order is Group0, Group1.
        /// </summary>
        [C1Description("Chart2DGroups.ReversedDraw", "Specifies whether the order in which the Chart2DGroups are normally drawn is reversed. Normal order is Group1, Group0. If this is true, the order is Group0, Group1.")] 
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(c_DefReversedDraw)]
        public bool ReversedDraw
        {
            get { return _reversedDraw; }
            set
            {
                // Raises a notification only on a real change; assigning the current value is
                // silent.
                if (_reversedDraw != value)
                {
                    _reversedDraw = value;
                    OnPropertyChanged(c_ReversedDraw);
                }
            }
        }
		
		/// <summary>
        /// The foreground Chart2DGroup.
        /// </summary>
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [C1Description("Chart2DGroups.Group0", "The foreground Chart2DGroup.")]
        public Chart2DGroup Group0 
        {
            get { return _group0; }
        }

        /// <summary>
        /// The designer finds this method by name through the ShouldSerialize convention, and the
        /// property table writer also calls it, so it must keep this name.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeGroup0()
        {
            return !_group0.IsDefault;
        }
		
		/// <summary>
        /// The background Chart2DGroup.
        /// </summary>
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [C1Description("Chart2DGroups.Group1", "The background Chart2DGroup.")]
        public Chart2DGroup Group1
        {
            get { return _group1; }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeGroup1()
        {
            return !_group1.IsDefault;
        }

        /// <summary>
        /// True only when the base part, the draw-order flag and both groups all hold their
        /// defaults; a single changed group makes the whole object non-default.
        /// </summary>
        internal override bool IsDefault
        {
            get 
            { 
                return base.IsDefault && _reversedDraw == c_DefReversedDraw 
                    && _group0.IsDefault && _group1.IsDefault; 
            }
        }

        /// <summary>
        /// A source of any other ChartObject type copies only the base part. The groups are
        /// assigned into the existing instances, so the handlers attached in Init keep working.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var g = source as Chart2DGroups;
            if (g != null)
            {
                // The flag is set through the field, so this copy raises no ReversedDraw
                // notification.
                _reversedDraw = g._reversedDraw;
                _group0.AssignFrom(g._group0);
                _group1.AssignFrom(g._group1);
            }
        }

        /// <summary>
        /// One table serves every instance, since each registered entry receives the object as a
        /// parameter.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1PropsTable<Chart2DGroups>
        {
            public PropsTable()
            {
                this.RegisterProp(c_ReversedDraw, (w, o) => w.WriteBool(c_ReversedDraw, o._reversedDraw, c_DefReversedDraw),
                    (r, o) => o._reversedDraw = r.ReadBool());

                // Writes the group only when ShouldSerializeGroup0 is true; reading fills the
                // existing _group0 rather than creating a new one.
                this.RegisterProp(c_Group0, (w, o) =>
                    {
                        if (o.ShouldSerializeGroup0())
                            w.WriteObject(c_Group0, o._group0, false, false);
                    }, (r, o) => r.ReadObject(o._group0, null));

                this.RegisterProp(c_Group1, (w, o) =>
                    {
                        if (o.ShouldSerializeGroup1())
                            w.WriteObject(c_Group1, o._group1, false, false);
                    }, (r, o) => r.ReadObject(o._group1, null));
            }
        }
    }
}
