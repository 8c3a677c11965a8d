using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Xml;
using System.ComponentModel;

namespace C1.Olap
{
    /// <summary>
    /// Represents a field in an <see cref="C1OlapEngine"/> object.
    /// The properties of the <see cref="C1OlapField"/> object define how each field appears,
    /// how it is sorted, summarized, filtered, colored, etc.
    /// </summary>
    public class C1OlapField : INotifyPropertyChanged
    {
        //--------------------------------------------------------------------
        #region ** fields

        private C1OlapEngine _olap;
        /// <summary>
        /// The filter is created once in the constructor and never replaced, so the PropertyChanged
        /// subscription made here stays valid for the field's lifetime.
        /// </summary>
        private C1OlapFilter _filter;
        private PropertyDescriptor _pd;
        private Subtotal _subtotal;
        private string _caption;
        private string _format;
        private int _width;
        private ValueSet<object> _values;
        private C1OlapField _weight;
        private C1OlapFieldStyle _style;
        private C1OlapConditionalFieldStyle _styleHigh;
        private C1OlapConditionalFieldStyle _styleLow;

        #endregion

        //------------------------------------------------------------------------

        #region ** constructor

        internal C1OlapField(C1OlapEngine olap, PropertyDescriptor pd)
        {
            // The owning engine is stored first because every property setter ends in
            // OnPropertyChanged, which calls _olap.Update(); it must never be null.
            _olap = olap;
            _pd = pd;
            _values = new ValueSet<object>();
            // A width of -1 means "not set"; WriteXml only saves widths greater than zero, so -1
            // and 0 both round-trip as unset.
            _width = -1;

            // create the associated filter
            _filter = new C1OlapFilter(this);
            _filter.PropertyChanged +=new PropertyChangedEventHandler(_filter_PropertyChanged);

            // The three styles are created eagerly, so Style, StyleHigh and StyleLow never return
            // null and persistence can call them unconditionally.
            _style = new C1OlapFieldStyle(this);
            _styleHigh = new C1OlapConditionalFieldStyle(this, true);
            _styleLow = new C1OlapConditionalFieldStyle(this, false);

            // if it's a value, use numeric format and summarize as sum
            if (Types.IsNumeric(Type) && Type.BaseType != typeof(Enum))
            {
                // "n0" shows grouped integers, e.g. 1234567.8 displays as "1,234,568" in an en-US
                // culture.
                _format = "n0";
                _subtotal = Subtotal.Sum;
            }
            // otherwise just count values
            else
            {
                // Fields written straight to the backing members here do not raise
                // PropertyChanged, which matters because the engine is still building its field
                // collection.
                _format = string.Empty;
                _subtotal = Subtotal.Count;
            }
        }
        /// <summary>
        /// The filter raises its own change events; forwarding them as "Filter" lets one
        /// subscription on the field catch filter edits and also triggers the engine update.
        /// </summary>
        void _filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // forwards filter's PropertyChanged to field listeners
            if (sender == Filter)
                OnPropertyChanged("Filter");
        }

        #endregion

        //--------------------------------------------------------------------

        #region ** object model

        /// <summary>
        /// Gets the data field name.
        /// </summary>
        public string Name
        {
            get { return _pd.Name; }
        }
        /// <summary>
        /// Gets or sets the caption displayed on column/row headers for this data field.
        /// </summary>
        public string Caption
        {
            // An empty or null caption falls back to Name, so Caption never returns empty unless
            // Name does; setting Caption to "" clears a custom caption.
            get { return !string.IsNullOrEmpty(_caption) ? _caption : Name; }
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }
        /// <summary>
        /// Gets or sets the width of the data field, in pixels.
        /// </summary>
        public int Width
        {
            get { return _width; }
            // Width raises no change notification and triggers no engine update.
            set { _width = value; }
        }
        /// <summary>
        /// Gets the type of the data field.
        /// </summary>
        public Type Type
        {
            get { return _pd.PropertyType; }
        }
        /// <summary>
        /// Gets or sets the aggregate function applied to the values on this data field.
        /// </summary>
        public Subtotal Subtotal
        {
            get { return _subtotal; }
            set 
            {
                if (_subtotal != value)
                {
                    _subtotal = value;
                    OnPropertyChanged("Subtotal");
                }
            }
        }
        /// <summary>
        /// Gets or sets the field to be used for weighted averages calculations.
        /// </summary>
        public C1OlapField WeightField
        {
            get { return _weight; }
            set
            {
                if (_weight != value)
                {
                    _weight = value;
                    // The event name is "Weight" rather than "WeightField"; listeners filtering on
                    // the property name must use "Weight".
                    OnPropertyChanged("Weight");
                }
            }
        }
        /// <summary>
        /// Gets or sets the format string applied to values on this data field.
        /// </summary>
        public string Format
        {
            get { return _format; }
            set
            {
                if (value != _format)
                {
                    _format = value;
                    OnPropertyChanged("Format");
                }
            }
        }
        /// <summary>
        /// Gets the <see cref="C1OlapFieldStyle"/> used to customize the appearance of
        /// cells with data from this field.
        /// </summary>
        public C1OlapFieldStyle Style
        {
            get { return _style; }
        }
        /// <summary>
        /// Gets the <see cref="C1OlapFieldStyle"/> used to style cells with
        /// data from this field when their values are higher than a certain threshold.
        /// </summary>
        public C1OlapConditionalFieldStyle StyleHigh
        {
            get { return _styleHigh; }
        }
        /// <summary>
        /// Gets the <see cref="C1OlapFieldStyle"/> used to style cells with
        /// data from this field when their values are lower than a certain threshold.
        /// </summary>
        public C1OlapConditionalFieldStyle StyleLow
        {
            get { return _styleLow; }
        }
        /// <summary>
        /// Gets the <see cref="C1OlapFilter"/> associated with this data field.
        /// </summary>
        public C1OlapFilter Filter
        {
            get { return _filter; }
        }
        /// <summary>
        /// Gets or sets a value that determines whether this field is currently
        /// being displayed/used in the <see cref="C1OlapEngine"/>.
        /// </summary>
        public bool IsActive
        {
            // Activity is derived, not stored: a field is active exactly when one of the engine's
            // pivot lists contains it, so this scans every list on each call.
            get { return ParentList != null; }
            set
            {
                // BeginUpdate/EndUpdate bracket the list change so the Add or Remove and the
                // IsActive notification raised from the list cause one engine refresh instead of
                // several. EndUpdate is not in a finally block, so an exception from the list
                // leaves the engine in update mode.
                _olap.BeginUpdate();
                var list = ParentList;
                if (value)
                {
                    // Activating an already active field does nothing; it stays in its current
                    // area rather than moving.
                    if (list == null)
                    {
                        // Numeric non-enum fields go to the value area and everything else to the
                        // row area, matching the Sum/Count default set in the constructor.
                        if (Types.IsNumeric(Type) && Type.BaseType != typeof(Enum))
                            _olap.ValueFields.Add(this);
                        else
                            _olap.RowFields.Add(this);
                    }
                }
                else
                {
                    if (list != null)
                        list.Remove(this);
                }
                _olap.EndUpdate();
            }
        }
        /// <summary>
        /// Returns a sorted list of the unique values for this field.
        /// </summary>
        public virtual List<object> GetUniqueValues()
        {
            var list = new List<object>();
            foreach (var item in _values)
                list.Add(item);
            // Sorting throws when values are of mixed or non-comparable types; the exception is
            // swallowed and the list is returned in set order instead.
            try { list.Sort(); }
            catch { }
            return list;
        }
        /// <summary>
        /// Gets a reference to the <see cref="C1OlapEngine"/> that owns this field.
        /// </summary>
        public C1OlapEngine OlapEngine
        {
            get { return _olap; }
        }

        #endregion

        //--------------------------------------------------------------------

        #region ** implementation

        /// <summary>
        /// Gets the <see cref="C1OlapFieldList"/> that currently contains this field, if any.
        /// </summary>
        public C1OlapFieldList ParentList
        {
            get
            {
                foreach (var list in _olap.PivotLists)
                {
                    if (list.Contains(this))
                        return list;
                }
                return null;
            }
        }

        #endregion

        //--------------------------------------------------------------------

        #region ** INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e"><see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The engine is updated even when nobody subscribes to the event, so every setter
            // change forces a recompute unless the engine is inside BeginUpdate.
            if (PropertyChanged != null)
                PropertyChanged(this, e);

            // update our owner
            _olap.Update();
        }
        /// <summary>
        /// Internal so the field lists and styles can raise field-level notifications such as
        /// "IsActive" and "Style".
        /// </summary>
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region ** persistence

        /// <summary>
        /// Writes the current configuration of this <see cref="C1OlapField"/> to an <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xw"><see cref="XmlWriter"/> to use when saving the configuration.</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("Field");
            xw.WriteAttributeString("name", Name);
            // Subtotal is always written, while caption, format and width are written only when
            // set, so ReadXml keeps the current values for absent attributes.
            xw.WriteAttributeString("subtotal", Subtotal.ToString());

            // The raw _caption is tested, not Caption, so the Name fallback is never saved as if
            // it were a custom caption.
            if (!string.IsNullOrEmpty(_caption))
                xw.WriteAttributeString("caption", _caption);

            if (!string.IsNullOrEmpty(Format))
                xw.WriteAttributeString("format", Format);

            if (Width > 0)
                xw.WriteAttributeString("width", Width.ToString());

            // Child elements follow the attributes; styles that are empty write nothing at all.
            Filter.WriteXml(xw);
            Style.WriteXml(xw, "Style");
            StyleLow.WriteXml(xw, "StyleLow");
            StyleHigh.WriteXml(xw, "StyleHigh");

            xw.WriteEndElement();
        }
        /// <summary>
        /// Reads a <see cref="C1OlapField"/> configuration from an <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="xr"><see cref="XmlReader"/> that contains the configuration to load.</param>
        public void ReadXml(XmlReader xr)
        {
            var okay = false;
            // The loop advances with Read at the end of each pass, so it stops either on the
            // closing Field tag or at end of input.
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Field")
                {
                    done = true;
                    break;
                }

                // Child elements are ignored until the Field start tag is seen, so stray elements
                // before it cannot alter the filter or styles.
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "Field")
                {
                    okay = true;
                    // The filter is cleared before loading because the saved XML only lists filter
                    // settings that were present; leftover state would otherwise merge in.
                    Filter.Clear();

                    if (xr.MoveToAttribute("caption"))
                        Caption = xr.Value;

                    if (xr.MoveToAttribute("format"))
                        Format = xr.Value;

                    // int.Parse uses the current culture and throws on malformed text, aborting
                    // the whole load.
                    if (xr.MoveToAttribute("width"))
                        Width = int.Parse(xr.Value);

                    // Parsing ignores case, so "sum" and "Sum" both map to Subtotal.Sum; an
                    // unknown name throws.
                    if (xr.MoveToAttribute("subtotal"))
                        Subtotal = (Subtotal)Enum.Parse(typeof(Subtotal), xr.Value, true);

                    // A Field element written without filter or styles is empty: it has no end tag.
                    xr.MoveToElement();
                    if (xr.IsEmptyElement)
                        break;
                    continue;
                }

                if (xr.NodeType == XmlNodeType.Element && okay)
                {
                    if (xr.Name == "Filter")
                        Filter.ReadXml(xr.ReadSubtree());
                    else if (xr.Name == "Style")
                        Style.ReadXml(xr);
                    else if (xr.Name == "StyleHigh")
                        StyleHigh.ReadXml(xr);
                    else if (xr.Name == "StyleLow")
                        StyleLow.ReadXml(xr);
                }
            }
        }

        #endregion

        //--------------------------------------------------------------------

        #region ** data engine interface

        // get the set of values for this field
        internal ValueSet<object> Values
        {
            get { return _values; }
        }

        // gets the value for a field for a given object in the list
        internal virtual object GetValue(object dataObject)
        {
            return _pd.GetValue(dataObject);
        }

        // gets the weight for an object (calculated weighted average)
        internal object GetWeight(object dataObject)
        {
            // Without a weight field every record weighs 1.0, so a weighted average equals the
            // plain average.
            return _weight != null ? _weight.GetValue(dataObject) : 1.0; 
        }

        // gets the tooltip to display on hit tests
        internal string GetCaption()
        {
            // Caption already falls back to Name, so this returns Name only when both are empty.
            return string.IsNullOrEmpty(Caption) ? Name : Caption;
        }
        #endregion
    }
}
