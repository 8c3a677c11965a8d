using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

using C1.Win.GanttView.Localization;
using System;

namespace C1.Win.GanttView
{
    /// <summary>
    /// The BaseObject is the base class for many objects in the GanttView.
    /// </summary>
    public partial class BaseObject :  C1.Schedule.BasePersistableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Each instance gets a generated ID at construction; LoadAttributes replaces it with the
        /// value read from XML, with -1 as the default.
        /// </summary>
        private int _id = Util.GenerateID();
        private Project _project;

        Dictionary<string, object> _fieldValues = new Dictionary<string, object>();
        string _notes = string.Empty;

		/// <summary>
		/// Adds into dest._fieldValues, so dest must not already hold any of these keys or Add
		/// throws. ICloneable values are cloned and other values are shared by reference. ID is
		/// never copied, so dest keeps its own.
		/// </summary>
		internal virtual void CopyTo(object obj)
		{
			BaseObject dest = (BaseObject)obj;
			foreach (KeyValuePair<string, object> p in this.FieldValues)
			{
				object val = p.Value;

				if (val is ICloneable)
				{
					val = ((ICloneable)val).Clone();
				}

				dest._fieldValues.Add(p.Key, val);
			}
			// Assigned to the field, so dest raises no PropertyChanged here.
			dest._notes = this.Notes;
		}

		/// <summary>
        /// Saves the object to XML
        /// </summary>
        /// <param name="writer">An XmlWriter to which to write</param>
        /// <param name="elementName">Name of XML element</param>
        internal void Save(System.Xml.XmlWriter writer, string elementName)
		{
			// Attributes must be written before any child element, which is why SaveAttributes
			// runs before SaveElements.
			writer.WriteStartElement(elementName);
			this.SaveAttributes(writer);
            this.SaveElements(writer);
			writer.WriteEndElement();
		}

		/// <summary>
        /// Loads the object from XML
        /// </summary>
        /// <param name="node">An XmlNode from which to load</param>
        internal void Load(XmlNode node)
		{
			this.LoadAttributes(node);
            this.LoadElements(node);
		}

		internal virtual void SaveAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "notes", this.Notes, string.Empty);
			XmlUtil.Write(writer, "id", this.ID, -1);
		}

		internal virtual void LoadAttributes(XmlNode node)
		{
			this.Notes = XmlUtil.Read(node, "notes", string.Empty);
			this.ID = XmlUtil.Read(node, "id", -1);
		}

		internal virtual void SaveElements(XmlWriter writer)
		{
			this.SaveCustomFields(writer);
        }

        internal void SaveCustomFields(XmlWriter writer)
        {
            // With no custom fields no fieldValues element is written, and loading then yields an
            // empty dictionary.
            if (_fieldValues.Count > 0)
            {
                writer.WriteStartElement("fieldValues");
                foreach (KeyValuePair<string, object> p in _fieldValues)
                {
                    object val = p.Value;
                    // Null values, and types without a converter that goes both to and from
                    // string, are skipped and do not survive a save and load.
                    if (val != null)
                    {
                        Type type = val.GetType();
                        var converter = TypeDescriptor.GetConverter(type);
                        if (converter != null && converter.CanConvertFrom(typeof(string)) &&
                            converter.CanConvertTo(typeof(string)))
                        {
                            writer.WriteStartElement("fieldValue");
                            XmlUtil.Write(writer, "key", p.Key, string.Empty);
                            // type.ToString() is not assembly-qualified; on load the type is
                            // looked up in the loaded assemblies when Type.GetType misses it.
                            writer.WriteAttributeString("valueType", type.ToString());
                            // The invariant string keeps saved values independent of the current
                            // culture.
                            writer.WriteAttributeString("value", converter.ConvertToInvariantString(val));
                            writer.WriteEndElement();
                        }
                    }
                }
                writer.WriteEndElement();
            }
        }

        internal virtual void LoadElements(XmlNode node)
		{
			this.LoadCustomFields(node);
		}

        /// <summary>
        /// Rebuilds the fields from XML and returns true when they differ from the current ones;
        /// keys missing from the XML are dropped. A duplicate key in the XML makes temp.Add throw.
        /// </summary>
        internal bool LoadCustomFields(XmlNode node)
        {
            XmlNodeList nodes = node.SelectNodes("fieldValues/fieldValue");
            // A different count already means a change, so the per-key comparison is skipped.
            bool	changed	= nodes.Count != _fieldValues.Count;
			Dictionary<string, object> temp = new Dictionary<string, object>(nodes.Count);

			foreach (XmlNode subNode in node.SelectNodes("fieldValues/fieldValue"))
            {
                string key = XmlUtil.Read(subNode, "key", string.Empty);
                string type = XmlUtil.Read(subNode, "valueType", string.Empty);
                if (type.Length > 0)
                {
                    Type t = Type.GetType(type);
                    if (t == null)
                        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                            if ((t = a.GetType(type)) != null)
                                break;
                    if (t != null)
                    {
                        var converter = TypeDescriptor.GetConverter(t);
                        if (converter != null && converter.CanConvertFrom(typeof(string)))
                        {
                            // From here on, type holds the value text, not the type name.
                            type = XmlUtil.Read(subNode, "value", string.Empty);
                            object val = converter.ConvertFromInvariantString(type);
							if (!changed)
							{
								object oldVal;
								// A null loaded value for a key that already exists counts as
								// unchanged.
								changed = !_fieldValues.TryGetValue(key, out oldVal) || (val != null && !val.Equals(oldVal));
							}
                            temp.Add(key, val);
                        }
                    }
                }
            }
			// The dictionary is also replaced when skipped nodes leave temp smaller, even if
			// changed stayed false. Otherwise the existing instance is kept.
			if (changed || _fieldValues.Count != temp.Count)
			{
				_fieldValues = temp;
			}

			return changed;
        }

      	/// <summary>
        /// Gets the Project containing the object.
        /// </summary>
        /// <remarks>
        /// The Project property is provided for use in sub-classes and thus
        /// is normally of little value in an application.
        /// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project Project
		{
			get { return _project; }
		}

        /// <summary>
        /// Sets the Project containing this object.
        /// </summary>
        /// <param name="project">A reference to the project containing this object. Can be null.</param>
        /// <remarks>
        /// This member is provided for use by GanttView and is not meant for external use.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetProject(Project project)
		{
			_project = project;
		}

        /// <summary>
        /// Gets or sets the ID number for this object.
        /// </summary>
        /// <remarks>
        /// <para>By default this value is generated automatically by the GanttView.</para>
        /// <para>This value is used by the GanttView to identify the object uniquely, so
        /// take this into account when setting it explicitly.</para>
        /// </remarks>
        [C1Description("BaseObject.ID", "Gets the object's autogenerated ID.")]
        [Browsable(false)]
        [CLSCompliant(false)]
		public virtual int ID
		{
			get { return _id; }
			// Setting the ID raises no PropertyChanged.
			set { _id = value; }
		}

        /// <summary>
        /// Gets the ID whose value will be assigned to the next object in collection.
        /// </summary>
        [C1Description("BaseObject.NextID", "Gets the next object's ID in collection.")]
        [Browsable(false)]
        public virtual int NextID { get; set; }

        /// <summary>
		/// Gets or sets the notes associated with this object.
		/// </summary>
		/// <remarks>
		/// <para>The Notes property enables you to associate notes or comments with
        /// any object in the GanttView. The notes are stored with the object, and
        /// are thus saved and subsequently loaded along with the object.</para>
		/// <para>Notes can be specified either in code or at design time by
        /// modifying the Notes property in property grid.</para>
		/// </remarks>
        [C1Description("BaseObject.Notes", "Specifies notes associated with this object.")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
        [DefaultValue("")]
        public virtual string Notes
        {
            get { return _notes; }
            set
            {
                // Null becomes empty, so Notes is never null and matches the empty default used
                // when saving.
                if (value == null)
                {
                    value = string.Empty;
                }

                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }

        internal Dictionary<string, object> FieldValues
        {
            get { return _fieldValues; }
        }

		/// <summary>
		/// Occurs when value of the object property was changed during edit.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="e"><see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			// No event is raised while IsEdit is true.
			if (!this.IsEdit)
			{
				OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Gets custom defined field value.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		/// <param name="defaultValue">Default value to return if value cannot be found.</param>
		/// <returns>Field value.</returns>
		public virtual object GetFieldValue(string fieldName, object defaultValue)
		{
			// A null name returns null, not defaultValue.
			if (fieldName == null)
			{
				return null;
			}
			object val;
			return _fieldValues.TryGetValue(fieldName, out val) ? val : defaultValue;
		}
		/// <summary>
		/// Sets value of the custom field.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		/// <param name="value">Value to set.</param>
		/// <returns>True if value was changed, False otherwise.</returns>
		public virtual bool SetFieldValue(string fieldName, object value)
		{
			// Null and a missing key are treated the same: setting null removes the key. An equal
			// value returns false with no event.
			if (!object.Equals(GetFieldValue(fieldName, null), value))
			{
				if (value != null)
				{
					_fieldValues[fieldName] = value;
				}
				else
				{
					_fieldValues.Remove(fieldName);
				}

				// Raised directly, so unlike RaisePropertyChanged this fires even while IsEdit is
				// true. The field name is used as the property name.
				OnPropertyChanged(new PropertyChangedEventArgs(fieldName));
				if(this.Project != null)
					this.Project.RebindGrid();
				return true;
			}
			return false;
		}

        internal bool UpdatingSuppressed
        {
            // An object with no project counts as suppressed.
            get { return _project == null || _project.UpdatingSuppressed; }
        }
    }
}
