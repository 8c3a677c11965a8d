/*
 * Holds a chart field's label settings: a default label style built on the chart's default style,
 * the collection of individual labels, and the auto-arrangement settings. Init creates these three
 * parts and turns each part's change event into a property change on this object that names the
 * part, so edits to any part reach listeners on ChartLabels. IsDefault and the ShouldSerialize
 * methods decide which parts differ from their defaults. The shared props table writes only those
 * parts and reads values back into the instances that already exist. AssignFrom copies all three
 * parts from another ChartLabels.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// The chart labels.
    /// </summary>
    public class ChartLabels : ChartObject
    {
        /// <summary>
        /// These names are used both as the property name in change notifications and as the key
        /// each part is written under in the props table.
        /// </summary>
        private const string c_DefaultLabelStyle = "DefaultLabelStyle";
        private const string c_LabelsCollection = "LabelsCollection";
        private const string c_AutoArrangement = "AutoArrangement";

        private ChartLabelsCollection _labelsCollection;
        private ChartAutoLabelArrangement _autoArrangement;
        private readonly ChartField _chart;
        /// <summary>
        /// The style is created with the field so that it exists before Init runs; being readonly,
        /// it is never replaced, only changed in place.
        /// </summary>
        private readonly ChartStyle _defaultLabelStyle = new ChartStyle();

        internal ChartLabels(ChartField chart)
        {
            _chart = chart;
            // Init must run after _chart is set, because it reads the chart's DefaultStyle.
            Init();
        }

        private void Init()
        {
            // Links this style to the chart's default style as its base style.
            _defaultLabelStyle.SetBaseStyle(_chart.DefaultStyle);
            _labelsCollection = new ChartLabelsCollection(this);
            _autoArrangement = new ChartAutoLabelArrangement();

            // Each handler raises a change named after the part that changed, rather than passing
            // on the inner event's property name.
            _defaultLabelStyle.PropertyChanged += (s, e) =>
                                                  {
                                                      OnPropertyChanged(c_DefaultLabelStyle);
                                                  };
            _labelsCollection.CollectionChanged += (sender, e) =>
                                                   {
                                                       OnPropertyChanged(c_LabelsCollection);
                                                   };
            _autoArrangement.PropertyChanged += (s, e) =>
                                                {
                                                    OnPropertyChanged(c_AutoArrangement);
                                                };
        }

        internal ChartField Chart
        {
            get { return _chart; }
        }

        #region Public properties

        /// <summary>
        /// Gets the default style of a chart label.
        /// </summary>
        [C1Description("ChartLabels.DefaultLabelStyle", "The default style of a chart label.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartStyle DefaultLabelStyle
        {
            get { return _defaultLabelStyle; }
        }

        /// <summary>
        /// True only when the default label style differs from its defaults; the props table writes
        /// the style only in that case.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeDefaultLabelStyle()
        {
            return !_defaultLabelStyle.IsDefault;
        }

        /// <summary>
        /// Resets the style's properties in place; the instance stays the same, so the handler
        /// attached in Init keeps firing.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetDefaultLabelStyle()
        {
            _defaultLabelStyle.ResetProperties();
        }

        /// <summary>
        /// Gets the collection of all chart labels.
        /// </summary>
        [C1Description("ChartLabels.LabelsCollection", "The collection of all chart labels.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLabelsCollection LabelsCollection
        {
            get { return _labelsCollection; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeLabelsCollection()
        {
            // An empty collection is not written at all.
            return _labelsCollection.Count > 0;
        }

        /// <summary>
        /// Settings controlling arrangement of 2D chart labels that have LabelCompass set to Auto.
        /// </summary>
        [C1Description("ChartLabels.AutoArrangement", "Settings controlling arrangement of 2D chart labels that have LabelCompass set to Auto.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAutoLabelArrangement AutoArrangement
        {
            get { return _autoArrangement; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeAutoArrangement()
        {
            // Like the style, the arrangement settings are written only when they differ from
            // their defaults.
            return !_autoArrangement.IsDefault;
        }

        #endregion Public properties

        #region Properties

        internal override bool IsDefault
        {
            get
            {
                // All parts must be unchanged for the object to count as default; a single label
                // in the collection makes this false.
                return base.IsDefault &&
                       _defaultLabelStyle.IsDefault &&
                       _autoArrangement.IsDefault &&
                       _labelsCollection.Count == 0;
            }
        }

        #endregion Properties

        #region Utility functions

        /// <summary>
        /// One table is shared by every ChartLabels instance and is returned by GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            var src = source as ChartLabels;
            // A source of another ChartObject type gets only the base copy; the label parts are
            // left as they are.
            if (src == null)
            {
                return;
            }

            // Values are copied into the existing objects rather than replacing them, so the event
            // handlers attached in Init stay in place.
            _defaultLabelStyle.AssignFrom(src._defaultLabelStyle);
            _autoArrangement.AssignFrom(src._autoArrangement);
            _labelsCollection.AssignFrom(src._labelsCollection);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1PropsTable<ChartLabels>
        {
            public PropsTable() : base()
            {
                // Each part is registered with a writer, which checks its ShouldSerialize method
                // first, and a reader, which fills the existing object in place.
                RegisterProp(c_DefaultLabelStyle, (w, o) =>
                {
                    if (o.ShouldSerializeDefaultLabelStyle())
                    {
                        w.WriteObject(c_DefaultLabelStyle, o._defaultLabelStyle, false, false);
                    }
                }, (r, o) =>
                {
                    r.ReadObject(o._defaultLabelStyle, null);
                });
                RegisterProp(c_AutoArrangement, (w, o) =>
                {
                    if (o.ShouldSerializeAutoArrangement())
                    {
                        w.WriteObject(c_AutoArrangement, o._autoArrangement, false, false);
                    }
                }, (r, o) =>
                {
                    r.ReadObject(o._autoArrangement, null);
                });
                RegisterProp(c_LabelsCollection, ((w, o) =>
                {
                    if (o.ShouldSerializeLabelsCollection())
                    {
                        w.WriteCollection(c_LabelsCollection, o._labelsCollection, false, false, false, true);
                    }
                }), ((r, o) =>
                {
                    // Items read here are added to the collection that already exists, so the
                    // labels get this collection as their parent.
                    r.ReadCollection(o._labelsCollection, null);
                }));
            }
        }

        #endregion Utility functions
    }
}
