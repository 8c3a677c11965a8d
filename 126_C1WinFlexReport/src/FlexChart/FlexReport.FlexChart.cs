/*
 * Holds the settings that a FlexReport chart field keeps for data grouping and for data labels,
 * and converts them to and from the serialized report form. DataGroup stores grouping, filtering,
 * sorting and label expressions. DataLabelBase and DataLabel store label text, border, connecting
 * line, offset, position and two ChartStyle objects. Each class reads and writes its state through
 * a static props table of writer and reader lambdas. Its ShouldSerialize methods report whether
 * any value differs from its default. AssignFrom copies state between instances of this code, and
 * CopyTo pushes label state onto the matching C1Document FlexChart label object.
 */
namespace C1.Win.FlexReport.FlexChart
{
    using System;
    using System.ComponentModel;

    using C1.Chart;
    using C1.Win.C1Document;
    using C1.Win.C1Document.Serialization;
    using Attributes = SmartAssembly.Attributes;
    /// <summary>
    /// One grouping step for a chart field. It lives in a DataGroupCollection, whose owner is the
    /// field it belongs to.
    /// </summary>
    public class DataGroup : ChartNamedObject
    {
        /// <summary>
        /// This value is used in three places: as the initial value of _sort, as the comparison
        /// value in ShouldSerialize, and as the default handed to WriteEnum. Changing it here keeps
        /// all three in step.
        /// </summary>
        private const SortEnum c_DefSort = SortEnum.Ascending;
        private System.String _groupExpression;
        private System.String _sortExpression;
        private System.String _filterExpression;
        private System.String _filterOutName;
        private System.String _labelExpression;
        /// <summary>
        /// Each of these string checks treats null and "" the same way, as unset.
        /// WriteIfNotNullOrEmpty in the props table uses the same rule.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        private bool ShouldSerializeGroupExpression()
        {
            return !string.IsNullOrEmpty(this._groupExpression);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        private bool ShouldSerializeSortExpression()
        {
            return !string.IsNullOrEmpty(this._sortExpression);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        private bool ShouldSerializeFilterExpression()
        {
            return !string.IsNullOrEmpty(this._filterExpression);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        private bool ShouldSerializeFilterOutName()
        {
            return !string.IsNullOrEmpty(this._filterOutName);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        private bool ShouldSerializeLabelExpression()
        {
            return !string.IsNullOrEmpty(this._labelExpression);
        }

        /// <summary>
        /// Returns true if any setting differs from a fresh DataGroup. For example, a group whose
        /// expressions are all null but whose Sort is Descending still returns true, because of the
        /// sort comparison.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            return this.ShouldSerializeGroupExpression() ||
                this.ShouldSerializeSortExpression() ||
                this.ShouldSerializeFilterExpression() ||
                this.ShouldSerializeFilterOutName() ||
                this._sort != DataGroup.c_DefSort ||
                this.ShouldSerializeLabelExpression();
        }

        /// <summary>
        /// Every DataGroup shares the single static table, so the table must never hold
        /// per-instance state.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return DataGroup.s_PropsTable;
        }

        /// <summary>
        /// Returns a blank group without copying any state. Callers that want a duplicate follow
        /// this with AssignFrom.
        /// </summary>
        public override object CreateSame()
        {
            return new DataGroup();
        }

        /// <summary>
        /// Copies all six stored values, including _labelExpression, which has no property here but
        /// is still serialized. A source that is null or not a DataGroup leaves this instance
        /// unchanged.
        /// </summary>
        public override void AssignFrom(object source)
        {
            DataGroup src = source as DataGroup;
            if (src == null)
                return;
            this._groupExpression = src._groupExpression;
            this._sortExpression = src._sortExpression;
            this._filterExpression = src._filterExpression;
            this._filterOutName = src._filterOutName;
            this._sort = src._sort;
            this._labelExpression = src._labelExpression;
        }

        public override FlexChartFieldBase Field
        {
            get
            {
                // Walks group, then collection, then the collection's owner. The result is null
                // when the group is not in a collection, or when the collection's owner is not a
                // FlexChartFieldBase.
                DataGroupCollection o = this.Owner;
                if (o != null)
                    return o.Owner as FlexChartFieldBase;
                return null;
            }
        }

        /// <summary>
        /// Hides the base Owner with a typed view. The direct cast throws if the base owner is set
        /// to something other than a DataGroupCollection.
        /// </summary>
        [Browsable(false)]
        public new DataGroupCollection Owner
        {
            get
            {
                return (DataGroupCollection)base.Owner;
            }
        }

        [DefaultValue(c_DefSort)]
        [C1Description("FlexChartDataGroup.Sort", "The sort type of the data group.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public SortEnum Sort
        {
            get
            {
                return this._sort;
            }
            set
            {
                // An assignment of the current value returns early, so OnPropertyChanged fires
                // only on real changes. The other setters in this code use the same pattern, and
                // string equality here compares by value.
                if (this._sort == value)
                    return;
                this._sort = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts at c_DefSort, so a new group with nothing set makes ShouldSerialize return false.
        /// </summary>
        private SortEnum _sort = DataGroup.c_DefSort;

        
        [C1Description("FlexChartDataGroup.GroupExpression", "The expression for grouping.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string GroupExpression
        {
            get
            {
                return this._groupExpression;
            }
            set
            {
                if (this._groupExpression == value)
                    return;
                this._groupExpression = value;
                this.OnPropertyChanged();
            }
        }

        [C1Description("FlexChartDataGroup.FilterExpression", "The expression for filtering. After grouping by GroupExpression, data is filtered by FilterExpression.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string FilterExpression
        {
            get
            {
                return this._filterExpression;
            }
            set
            {
                if (this._filterExpression == value)
                    return;
                this._filterExpression = value;
                this.OnPropertyChanged();
            }
        }

        [C1Description("FlexChartDataGroup.SortExpression", "The sorting expression. Applied after filtering.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string SortExpression
        {
            get
            {
                return this._sortExpression;
            }
            set
            {
                if (this._sortExpression == value)
                    return;
                this._sortExpression = value;
                this.OnPropertyChanged();
            }
        }

        [C1Description("FlexChartDataGroup.FilterOutName", "The name of a new group which combines all filtered out data. If empty, filtered out data is discarded.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string FilterOutName
        {
            get
            {
                return this._filterOutName;
            }
            set
            {
                if (this._filterOutName == value)
                    return;
                this._filterOutName = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// A single table built once for the type and returned by GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : ChartNamedObject.PropsTable<DataGroup>
        {
            private const string c_GroupExpression = "GroupExpression";
            private const string c_FilterExpression = "FilterExpression";
            private const string c_SortExpression = "SortExpression";
            private const string c_FilterOutName = "FilterOutName";
            private const string c_Sort = "Sort";
            private const string c_LabelExpression = "LabelExpression";

            /// <summary>
            /// Each registration pairs a property name with a writer and a reader. The readers
            /// assign fields directly rather than going through the setters, so loading a group
            /// raises no OnPropertyChanged.
            /// </summary>
            public PropsTable()
            {
                this.RegisterProp(DataGroup.PropsTable.c_SortExpression,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression),
                    (r, o) => o._sortExpression = r.ReadString());
                this.RegisterProp(DataGroup.PropsTable.c_FilterExpression,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression),
                    (r, o) => o._filterExpression = r.ReadString());
                this.RegisterProp(DataGroup.PropsTable.c_FilterOutName,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_FilterOutName, o._filterOutName),
                    (r, o) => o._filterOutName = r.ReadString());
                this.RegisterProp(DataGroup.PropsTable.c_GroupExpression,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_GroupExpression, o._groupExpression),
                    (r, o) => o._groupExpression = r.ReadString());
                this.RegisterProp(DataGroup.PropsTable.c_LabelExpression,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_LabelExpression, o._labelExpression),
                    (r, o) => o._labelExpression = r.ReadString());
                // Sort is the only entry written with its default passed alongside the value. This
                // matches the c_DefSort comparison in ShouldSerialize.
                this.RegisterProp(DataGroup.PropsTable.c_Sort,
                    (w, o) => w.WriteEnum(c_Sort, o._sort, DataGroup.c_DefSort),
                    (r, o) => o._sort = r.ReadEnum<SortEnum>());
            }
        }
    }
    /// <summary>
    /// A NamedCollection specialized to DataGroup items. Its Owner is what DataGroup.Field casts to
    /// FlexChartFieldBase.
    /// </summary>
    public class DataGroupCollection : NamedCollection<DataGroup>
    {
    }
    /// <summary>
    /// Adds a label position to the shared label settings, and maps onto the C1Document FlexChart
    /// DataLabel type in CopyTo.
    /// </summary>
    public class DataLabel : DataLabelBase
    {
        LabelPosition _position;
        private const LabelPosition c_DefPosition = LabelPosition.None;

        /// <summary>
        /// Requires a FlexChartField owner. The base constructor reads the owner's Font to build
        /// both styles.
        /// </summary>
        internal DataLabel(FlexChartField owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Combines the base checks with the position check. A label that differs only by Position
        /// therefore still serializes.
        /// </summary>
        internal override bool ShouldSerialize()
        {
            return base.ShouldSerialize() || this._position != DataLabel.c_DefPosition;
        }

        /// <summary>
        /// Resets the base first, so the base content, flags, offset and styles return to their
        /// defaults before the position is cleared.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            this._position = DataLabel.c_DefPosition;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// The base cast runs first, so a source that is not a DataLabelBase throws there. A
        /// DataLabelBase that is not a DataLabel gets its shared values copied while Position stays
        /// as it was.
        /// </summary>
        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            DataLabel src = source as DataLabel;
            if (src == null)
                return;
            this._position = src._position;
        }

        /// <summary>
        /// Builds the new label on the same field as this one, because the constructor needs an
        /// owner for its fonts. Field must therefore be a FlexChartField, or the cast throws.
        /// </summary>
        public override object CreateSame()
        {
            return new DataLabel((FlexChartField)this.Field);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CopyTo(C1.Win.C1Document.FlexChart.DataLabelBase dst)
        {
            // The base copies the shared properties first. The cast then requires dst to be a
            // C1Document FlexChart DataLabel, and any other DataLabelBase subtype throws
            // InvalidCastException.
            base.CopyTo(dst);
            ((C1.Win.C1Document.FlexChart.DataLabel)dst).Position = this._position;
        }

        [DefaultValue(c_DefPosition)]
        public LabelPosition Position
        {
            get
            {
                return this._position;
            }
            set
            {
                if (this._position == value)
                    return;
                this._position = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Replaces the base table for DataLabel instances through the GetPropsTable override.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : DataLabelBase.PropsTable<DataLabel>
        {
            private const string c_Position = "Position";

            /// <summary>
            /// The base constructor registers Content, Border, ConnectingLine, Offset, Style and
            /// BorderStyle before Position is added here, so one table covers all seven properties.
            /// </summary>
            public PropsTable()
                : base()
            {
                this.RegisterProp(c_Position,
                 (w, o) => w.WriteEnum(c_Position, o._position, c_DefPosition),
                 (r, o) => o._position = r.ReadEnum<LabelPosition>());
            }
        }
    }
    /// <summary>
    /// Shared label settings for chart fields. Derived labels extend ShouldSerialize, Reset,
    /// AssignFrom and CopyTo, and each should call the base version so the shared fields are kept.
    /// </summary>
    public abstract class DataLabelBase : ChartObject, IStyleOwner
    {
        private const bool c_DefBorder = false;
        private const bool c_DefConnectingLine = false;
        private const double c_DefOffset = 0;
        private string _content;
        private Boolean _border;
        private Boolean _connectingLine;
        private Double _offset;
        /// <summary>
        /// Both styles are created only in the constructor and never reassigned. AssignFrom, Reset
        /// and the readers all change the existing instances, so references handed out by Style and
        /// BorderStyle stay valid.
        /// </summary>
        private ChartStyle _style;
        private ChartStyle _borderStyle;
        
        internal DataLabelBase(FlexChartFieldBase owner)
        {
            // The owner must not be null, because the styles below read owner.Font. CreateSame
            // passes the field of the label being copied.
            base.Owner = owner;
            this._style = new ChartStyle(this, owner.Font);
            this._borderStyle = new ChartStyle(this, owner.Font);
        }
        /// <summary>
        /// ResetContent sets null rather than "". Both values mean unset here, because
        /// ShouldSerializeContent uses IsNullOrEmpty.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal bool ShouldSerializeContent()
        {
            return !string.IsNullOrEmpty(this._content);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal void ResetContent()
        {
            this._content = null;
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal bool ShouldSerializeStyle()
        {
            return this._style.ShouldSerialize();
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal void ResetStyle()
        {
            this._style.Reset();
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderStyle()
        {
            return this._borderStyle.ShouldSerialize();
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal void ResetBorderStyle()
        {
            this._borderStyle.Reset();
        }

        /// <summary>
        /// Returns true if any shared value differs from a freshly constructed label. The Offset
        /// check is an exact double comparison, so -0.0 counts as the default while 0.0001 does
        /// not.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal virtual bool ShouldSerialize()
        {
            return this.ShouldSerializeContent() ||
                this._border != DataLabelBase.c_DefBorder ||
                this._connectingLine != DataLabelBase.c_DefConnectingLine ||
                this._offset != DataLabelBase.c_DefOffset ||
                this._style.ShouldSerialize() ||
                this._borderStyle.ShouldSerialize();
        }

        /// <summary>
        /// Restores every shared value to its constant default and resets both styles in place
        /// rather than replacing them.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [Attributes.DoNotObfuscate]
        internal virtual void Reset()
        {
            this.ResetContent();
            this._border = DataLabelBase.c_DefBorder;
            this._connectingLine = DataLabelBase.c_DefConnectingLine;
            this._offset = DataLabelBase.c_DefOffset;
            this._style.Reset();
            this._borderStyle.Reset();
        }
        
        internal override IC1PropsTable GetPropsTable()
        {
            return DataLabelBase.s_PropsTable;
        }

        /// <summary>
        /// Uses a direct cast, unlike DataGroup. A source of another type throws
        /// InvalidCastException, and a null source throws NullReferenceException at the first field
        /// read.
        /// </summary>
        public override void AssignFrom(object source)
        {
            DataLabelBase src = (DataLabelBase)source;
            this._content = src._content;
            this._border = src._border;
            this._connectingLine = src._connectingLine;
            this._offset = src._offset;
            this._style.AssignFrom(src._style);
            this._borderStyle.AssignFrom(src._borderStyle);
        }

        /// <summary>
        /// Transfers state into a C1Document label through its public setters. The two styles are
        /// copied into dst's existing style objects.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void CopyTo(C1.Win.C1Document.FlexChart.DataLabelBase dst)
        {
            dst.Border = this._border;
            dst.ConnectingLine = this._connectingLine;
            dst.Content = this._content;
            dst.Offset = this._offset;
            this._style.CopyTo(dst.Style);
            this._borderStyle.CopyTo(dst.BorderStyle);
        }

        /// <summary>
        /// The constructor always sets the owner to a FlexChartFieldBase, so this cast succeeds
        /// unless Owner is later changed to something else.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            
            get
            {
                return (FlexChartFieldBase)this.Owner;
            }
        }

        /// <summary>
        /// Content has no DefaultValue attribute. Whether it is serialized depends only on
        /// ShouldSerializeContent.
        /// </summary>
        public string Content
        {
            
            get
            {
                return this._content;
            }
            
            set
            {
                if (this._content == value)
                    return;
                this._content = value;
                this.OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefBorder)]
        public Boolean Border
        {
            
            get
            {
                return this._border;
            }
            
            set
            {
                if (this._border == value)
                    return;
                this._border = value;
                this.OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefConnectingLine)]
        public Boolean ConnectingLine
        {
            
            get
            {
                return this._connectingLine;
            }
            
            set
            {
                if (this._connectingLine == value)
                    return;
                this._connectingLine = value;
                this.OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefOffset)]
        public Double Offset
        {
            
            get
            {
                return this._offset;
            }
            
            set
            {
                if (this._offset == value)
                    return;
                this._offset = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read-only, so callers edit the returned style in place. ShouldSerializeStyle and
        /// ResetStyle then act on that same object.
        /// </summary>
        public ChartStyle Style
        {
            
            get
            {
                return this._style;
            }
        }

        public ChartStyle BorderStyle
        {
            
            get
            {
                return this._borderStyle;
            }
        }

        /// <summary>
        /// The base label's table, a generic instance that DataLabel's own table derives from.
        /// </summary>
        private static readonly PropsTable<DataLabelBase> s_PropsTable = new PropsTable<DataLabelBase>();
        internal class PropsTable<T> : C1PropsTable<T> where T : DataLabelBase
        {
            private const string c_Content = "Content";
            private const string c_Border = "Border";
            private const string c_ConnectingLine = "ConnectingLine";
            private const String c_Offset = "Offset";
            private const string c_Style = "Style";
            private const string c_BorderStyle = "BorderStyle";

            /// <summary>
            /// The generic parameter lets the lambdas reach private fields of DataLabelBase in any
            /// derived label type that reuses these registrations.
            /// </summary>
            public PropsTable()
            {
                // Content is written only when it is non-empty. A stored "" therefore reads back
                // as unset rather than as an empty string.
                base.RegisterProp(c_Content,
                 (w, o) =>
                 {
                     if (o.ShouldSerializeContent())
                         w.WriteString(c_Content, o._content);
                 },
                 (r, o) => o._content = r.ReadString());
                base.RegisterProp(c_Border,
                 (w, o) => w.WriteBool(c_Border, o._border, c_DefBorder),
                 (r, o) => o._border = r.ReadBool());
                base.RegisterProp(c_ConnectingLine,
                 (w, o) => w.WriteBool(c_ConnectingLine, o._connectingLine, c_DefConnectingLine),
                 (r, o) => o._connectingLine = r.ReadBool());
                // Offset follows the same pattern as Border and ConnectingLine: the value and its
                // constant default are passed to the writer together.
                base.RegisterProp(c_Offset,
                 (w, o) => w.WriteDouble(c_Offset, o._offset, c_DefOffset),
                 (r, o) => o._offset = r.ReadDouble());
                // A style is written only when its own ShouldSerialize reports a change. On read,
                // the data is loaded into the existing _style because ReadObject's return value is
                // not kept.
                base.RegisterProp(c_Style,
                 (w, o) =>
                 {
                     if (o.ShouldSerializeStyle())
                         w.WriteObject(c_Style, o._style, false, false);
                 },
                 (r, o) => r.ReadObject(o._style, null));
                // Follows the Style entry exactly but targets _borderStyle, so the two styles are
                // stored under separate names and read back independently.
                base.RegisterProp(c_BorderStyle,
                 (w, o) =>
                 {
                     if (o.ShouldSerializeBorderStyle())
                         w.WriteObject(c_BorderStyle, o._borderStyle, false, false);
                 },
                 (r, o) => r.ReadObject(o._borderStyle, null));
            }
        }
    }
}
