/*
 * Holds a chart legend's title, position, orientation and two styles, one for the legend body and
 * one for its title, and moves these settings between the designer, saved reports and the document
 * chart model. Setters store a value and raise a change notification only when the value differs.
 * A single static props table pairs each setting name with a writer and a reader; the title and
 * both styles are written only when their ShouldSerialize methods report non-default state.
 * AssignFrom copies settings from another legend, CreateSame builds a fresh legend for the same
 * chart field, and CopyTo pushes the settings into a document legend. Both style objects are
 * created once in the constructor and never replaced, so copies and resets change them in place.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Document.FlexChart;
using D = C1.Win.Document;
using DS = C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Represents Legend of Chart.
    /// </summary>
    /// <seealso cref="FlexReport.FlexChart.ChartObject" />
    /// <seealso cref="FlexReport.FlexChart.IStyleOwner" />
    public class Legend : ChartObject, IStyleOwner
    {
        /// <summary>
        /// These defaults are the initial position, the values Reset restores, and the defaults
        /// handed to the writer with each enum.
        /// </summary>
        private const C1.Chart.Position c_DefPosition = C1.Chart.Position.Right;
        private const C1.Chart.Orientation c_DefOrientation = C1.Chart.Orientation.Auto;

        /// <summary>
        /// Both styles belong to this legend and are never reassigned, so references returned by
        /// Style and TitleStyle stay live across Reset and AssignFrom.
        /// </summary>
        private ChartStyle _style;
        private ChartStyle _titleStyle;
        /// <summary>
        /// A null or empty title both count as "no title" for serialization.
        /// </summary>
        private string _title;
        private C1.Chart.Orientation _orientation;
        private C1.Chart.Position _position = c_DefPosition;

        #region ** ctor
        /// <summary>
        /// The owner must be non-null, because its Font seeds the initial font of both styles.
        /// </summary>
        internal Legend(FlexChartFieldBase owner)
        {
            Owner = owner;
            _style = new ChartStyle(this, owner.Font);
            _titleStyle = new ChartStyle(this, owner.Font);
        }
        #endregion ctor

        #region ** serialize/reset
        /// <summary>
        /// An empty string counts as unset. A legend titled "" is therefore saved without a title
        /// and, on load, keeps the title the loading object already had, which is null for a fresh
        /// legend.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeTitle() { return !string.IsNullOrEmpty(_title); }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetTitle() { _title = null; }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeStyle() { return _style.ShouldSerialize(); }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetStyle() { _style.Reset(); }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeTitleStyle() { return _titleStyle.ShouldSerialize(); }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetTitleStyle() { _titleStyle.Reset(); }

        /// <summary>
        /// Returns true as soon as any setting differs from its default. For example, a legend with
        /// position Left and everything else at defaults returns true from the position check
        /// alone.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            return ShouldSerializeTitle()
                || _position != C1.Chart.Position.Right
                || _orientation != C1.Chart.Orientation.Auto
                || _style.ShouldSerialize()
                || _titleStyle.ShouldSerialize();
        }
        /// <summary>
        /// Restores every setting in place. The style objects are reset rather than recreated, so
        /// outside references to them remain attached.
        /// </summary>
        internal virtual void Reset()
        {
            ResetTitle();
            _position = c_DefPosition;
            _orientation = c_DefOrientation;
            _style.Reset();
            _titleStyle.Reset();
        }
        #endregion serialize/reset

        #region ** serialization

        /// <summary>
        /// Every legend returns the same static table, so registrations are shared across
        /// instances.
        /// </summary>
        internal override DS.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #region PropsTable
        /// <summary>
        /// The table is built once, when the type is initialised, and reused for every read and
        /// write.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : DS.C1PropsTable<Legend>
        {
            public PropsTable()
            {
                // Each registration pairs a name with a writer lambda and a reader lambda that
                // restores the matching field.
                base.RegisterProp(c_Title,
                    (D.Serialization.C1WriterBase w, Legend o) =>
                    { if (o.ShouldSerializeTitle()) w.WriteString(c_Title, o._title); },
                    (D.Serialization.C1ReaderBase r, Legend o) => { o._title = r.ReadString(); }
                );
                // Position and orientation are always passed to the writer together with their
                // default values.
                base.RegisterProp(c_Position,
                    (D.Serialization.C1WriterBase w, Legend o) => { w.WriteEnum(c_Position, o._position, c_DefPosition); },
                    (D.Serialization.C1ReaderBase r, Legend o) => { o._position = r.ReadEnum<C1.Chart.Position>(); }
                );
                base.RegisterProp(c_Orientation,
                    (D.Serialization.C1WriterBase w, Legend o) => { w.WriteEnum(c_Orientation, o._orientation, c_DefOrientation); },
                    (D.Serialization.C1ReaderBase r, Legend o) => { o._orientation = r.ReadEnum<C1.Chart.Orientation>(); }
                );
                // Styles are read into the existing objects with ReadObject, so the instances held
                // by this legend are kept.
                base.RegisterProp(c_Style,
                    (D.Serialization.C1WriterBase w, Legend o) =>
                    { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
                    (D.Serialization.C1ReaderBase r, Legend o) => { r.ReadObject(o._style); }
                );
                base.RegisterProp(c_TitleStyle,
                    (D.Serialization.C1WriterBase w, Legend o) =>
                    { if (o.ShouldSerializeTitleStyle()) w.WriteObject(c_TitleStyle, o._titleStyle); },
                    (D.Serialization.C1ReaderBase r, Legend o) => { r.ReadObject(o._titleStyle); }
                );
            }

            /// <summary>
            /// These strings are the keys for the written data and the reads. Changing one changes
            /// both what is written and what is looked up.
            /// </summary>
            private const string c_Title = "Title";
            private const string c_Position = "Position";
            private const string c_Orientation = "Orientation";
            private const string c_Style = "Style";
            private const string c_TitleStyle = "TitleStyle";
        }
        #endregion PropsTable
        #endregion serialization

        #region ** copy & clone
        #region AssignFrom
        /// <summary>
        /// Assigns this object to a from source object.
        /// </summary>
        public override void AssignFrom(object source)
        {
            // A source that is not a Legend throws at this cast, and a null source fails at the
            // first field access. No change notification is raised, and Owner is left unchanged.
            Legend src = (Legend)source;

            _title = src._title;
            _position = src._position;
            _orientation = src._orientation;
            // Style settings are copied into this legend's own style objects, so the two legends
            // never share a style.
            _style.AssignFrom(src._style);
            _titleStyle.AssignFrom(src._titleStyle);
        }

        #endregion AssignFrom

        #region CreateSame
        /// <summary>
        /// Creates a new instance of the same type as this instance.
        /// </summary>
        public override object CreateSame()
        {
            // Passes this legend's owner, since the constructor reads owner.Font for the styles.
            return new Legend(Field);
        }

        #endregion CreateSame

        #region CopyTo
        /// <summary>
        /// Fills a document-model legend from these settings. The destination's style objects are
        /// filled through ChartStyle.CopyTo rather than replaced.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(D.FlexChart.Legend dst)
        {
            dst.Orientation = (C1.Chart.Orientation)_orientation;
            dst.Position = (C1.Chart.Position)_position;
            dst.Title = _title;
            _style.CopyTo(dst.Style);
            _titleStyle.CopyTo(dst.TitleStyle);
        }
        #endregion CopyTo

        #endregion

        #region ps


        #region Field
        /// <summary>
        /// Specifies the chart instance this object belongs to.
        /// </summary>
        public override FlexChartFieldBase Field { get { return (FlexChartFieldBase)Owner; } }
        #endregion Field


        /// <summary>
        /// Gets or sets the <see cref="Legend"/> position.
        /// </summary>
        /// <value>Default value is <see cref="C1.Chart.Position.Right"/></value>
        [DefaultValue(C1.Chart.Position.Right)]
        public C1.Chart.Position Position
        {
            get { return _position; }
            set
            {
                // Assigning the current value returns early, so no notification fires for a no-op
                // assignment.
                if (_position == value) return;
                _position = value;
                OnPropertyChanged();
            }
        }

        #region Style

        /// <summary>
        /// Gets the <see cref="ChartStyle"/> object that represents style of <see cref="Legend"/>
        /// </summary>
        public ChartStyle Style
        {
            // The property is read-only; callers change the legend's look by editing the returned
            // style directly.
            get { return _style; }
        }
        #endregion Style

        #region TitleStyle
        /// <summary>
        /// Gets the <see cref="ChartStyle"/> object that represents title style of <see cref="Legend"/>
        /// </summary>

        public ChartStyle TitleStyle
        {
            get { return _titleStyle; }
        }

        #endregion TitleStyle

        #region Title
        /// <summary>
        /// Gets or sets the <b>Legend</b> title.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                // String equality compares contents, so assigning equal text does not notify. Null
                // and "" count as different here, although both are saved as no title.
                if (_title == value) return;
                _title = value;
                OnPropertyChanged();
            }
        }


        #endregion Title

        #region Orientation
        /// <summary>
        /// Gets or sets the <see cref="Legend"/> orientation value.
        /// </summary>
        /// <value>Default value is <see cref="C1.Chart.Orientation.Auto"/></value>

        [DefaultValue(C1.Chart.Orientation.Auto)]
        public C1.Chart.Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                // Follows the same compare, store, then notify order as Position, so listeners see
                // the new value.
                if (_orientation == value) return;
                _orientation = value;
                OnPropertyChanged();
            }
        }
        #endregion Orientation

        #endregion ps
    }
}
