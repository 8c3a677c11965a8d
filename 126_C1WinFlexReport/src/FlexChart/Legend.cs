/*
 * Holds the legend settings of a report chart field: title, position, orientation and two styles,
 * one for the legend body and one for its title. Property setters raise OnPropertyChanged only
 * when a value actually changes. A single static PropsTable maps each setting to a writer and a
 * reader. The ShouldSerialize and Reset pairs decide which settings differ from their defaults,
 * and the writers use them to skip unset values. AssignFrom and CopyTo move the same five settings
 * into another legend of this type or into the document-level chart legend.
 */
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Chart;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexChart
{
    public class Legend : ChartObject, IStyleOwner
    {
        private ChartStyle _style;
        private ChartStyle _titleStyle;
        private string _title;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value; Reset and the reader set it
        /// explicitly.
        /// </summary>
        private C1.Chart.Orientation _orientation;

        private const C1.Chart.Position c_DefPosition = C1.Chart.Position.Left;
        /// <summary>
        /// Starts equal to c_DefPosition, so a new legend does not count its position as changed.
        /// </summary>
        private C1.Chart.Position _position = C1.Chart.Position.Left;
        private const C1.Chart.Orientation c_DefOrientation = C1.Chart.Orientation.Vertical;

        /// <summary>
        /// Both styles take this legend as owner and start from the field's font, so owner must not
        /// be null.
        /// </summary>
        internal Legend(FlexChartFieldBase owner)
        {
            Owner = owner;
            _style = new ChartStyle(this, owner.Font);
            _titleStyle = new ChartStyle(this, owner.Font);
        }

        #region serializing

        #region shouldserialize
        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeTitle()
        {
            // Null and empty titles both count as unset, so an empty title is never written.
            return !string.IsNullOrEmpty(_title);
        }
        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetTitle()
        {
            _title = null;
        }

        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }
        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetStyle()
        {
            _style.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeTitleStyle()
        {
            return _titleStyle.ShouldSerialize();
        }
        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetTitleStyle()
        {
            _titleStyle.Reset();
        }


        internal virtual bool ShouldSerialize()
        {
            // True when any of the five settings differs from its default; each style decides for
            // itself through its own ShouldSerialize.
            return ShouldSerializeTitle() || _position != c_DefPosition || _orientation != c_DefOrientation
                || _style.ShouldSerialize() || _titleStyle.ShouldSerialize();
        }

        internal virtual void Reset()
        {
            ResetTitle();
            _position = c_DefPosition;
            _orientation = c_DefOrientation;
            _style.Reset();
            _titleStyle.Reset();
        }
        #endregion

        /// <summary>
        /// Shared by every Legend; each entry pairs a property name with a write delegate and a
        /// read delegate that act on the instance passed in.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<Legend>
        {
            private const string c_Title = "Title";
            private const string c_Position = "Position";
            private const string c_Orientation = "Orientation";
            private const string c_Style = "Style";
            private const string c_TitleStyle = "TitleStyle";

            public PropsTable()
            {
                // Title and the two styles are written only when set; the enum writers pass their
                // default to WriteEnum along with the value.
                RegisterProp(c_Title, delegate(C1WriterBase w, Legend o) { if (o.ShouldSerializeTitle()) w.WriteString(c_Title, o._title); },
                    delegate(C1ReaderBase r, Legend o) { o._title = r.ReadString(); });
                RegisterProp(c_Position, delegate(C1WriterBase w, Legend o) { w.WriteEnum(c_Position, o._position, c_DefPosition); },
                    delegate(C1ReaderBase r, Legend o) { o._position = r.ReadEnum<C1.Chart.Position>(); });
                RegisterProp(c_Orientation, delegate(C1WriterBase w, Legend o) { w.WriteEnum(c_Orientation, o._orientation, c_DefOrientation); },
                    delegate(C1ReaderBase r, Legend o) { o._orientation = r.ReadEnum<C1.Chart.Orientation>(); });
                RegisterProp(c_Style, delegate(C1WriterBase w, Legend o) { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style, false, false); },
                    delegate(C1ReaderBase r, Legend o) { r.ReadObject(o._style, null); });
                RegisterProp(c_TitleStyle, delegate(C1WriterBase w, Legend o) { if (o.ShouldSerializeTitleStyle()) w.WriteObject(c_TitleStyle, o._titleStyle, false, false); },
                    delegate(C1ReaderBase r, Legend o) { r.ReadObject(o._titleStyle, null); });
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion

        #region IC1Cloneable Members

        public override void AssignFrom(object source)
        {
            // A source that is not a Legend throws InvalidCastException here.
            Legend src = (Legend)source;

            _title = src._title;
            _position = src._position;
            _orientation = src._orientation;
            // Styles are copied value by value, so this legend keeps its own style objects instead
            // of sharing the source's.
            _style.AssignFrom(src._style);
            _titleStyle.AssignFrom(src._titleStyle);
        }

        public override object CreateSame()
        {
            // This legend's owner: the constructor reads owner.Font for the styles.
            return new Legend(Field);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(C1.Win.C1Document.FlexChart.Legend dst)
        {
            dst.Orientation = _orientation;
            dst.Position = _position;
            dst.Title = _title;
            // Style values go into the destination's existing style objects, because its Style and
            // TitleStyle are only read here.
            _style.CopyTo(dst.Style);
            _titleStyle.CopyTo(dst.TitleStyle);
        }
        #endregion

        public override FlexChartFieldBase Field
        {
            // The constructor always stores a FlexChartFieldBase as Owner, so this cast holds for
            // legends built through it.
            get { return (FlexChartFieldBase)Owner; }
        }

        [DefaultValue(C1.Chart.Position.Left)]
        public C1.Chart.Position Position
        {
            get { return _position; }
            set
            {
                // Equal values return early, so listeners are not notified of no-op assignments.
                if (_position == value)
                {
                    return;
                }

                _position = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Has no setter; callers change the style through the returned object, and ResetStyle
        /// restores its defaults.
        /// </summary>
        public ChartStyle Style
        {
            get { return _style; }
        }

        public ChartStyle TitleStyle
        {
            get { return _titleStyle;}
        }

        public string Title
        {
            get { return _title; }
            set
            {
                // Compares by string value; changing null to an empty string still raises
                // OnPropertyChanged, although neither value is serialized.
                if (_title == value)
                    return;
                _title = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(C1.Chart.Orientation.Vertical)]
        public C1.Chart.Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation == value)
                    return;
                _orientation = value;
                OnPropertyChanged();
            }
        }
    }
}
