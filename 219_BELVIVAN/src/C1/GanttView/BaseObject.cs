/*
 * Holds the state shared by Gantt model objects and moves it to XML and back: a generated integer
 * ID, free-text notes, an owning project and a dictionary of custom field values. Save writes one
 * element whose attributes come from SaveAttributes and whose children come from SaveElements, and
 * Load reads them in the same order; subclasses extend both pairs by overriding them and calling
 * the base. Custom fields are written only when their type's converter can go both to and from
 * string, and they are read back by finding the stored type name among the assemblies already
 * loaded. Changes to notes and field values raise PropertyChanged, and field changes also ask the
 * project to rebind its grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using C1.Schedule.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    public partial class BaseObject : C1.Schedule.BasePersistableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Each instance starts with an ID from Util.GenerateID; LoadAttributes then overwrites it
        /// with the stored "id" value, whose fallback is -1.
        /// </summary>
        private int _id = Util.GenerateID();
        /// <summary>
        /// Custom field values keyed by field name. SetFieldValue removes a key instead of storing
        /// null, and LoadCustomFields may swap in a whole new dictionary.
        /// </summary>
        private Dictionary<string, object> _fieldValues = new Dictionary<string, object>();
        private string _notes = string.Empty;
        /// <summary>
        /// Owning project, set only through SetProject. While it is null, SetFieldValue skips the
        /// grid rebind and UpdatingSuppressed reports true.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Copies field values and notes into obj, which must be a BaseObject or the cast throws.
        /// Values that implement ICloneable are cloned so the copy does not share them, and other
        /// values are assigned as they are. Add throws on a key the target already holds, so the
        /// target should have no field values yet, as with a newly constructed object. ID and
        /// project are not copied.
        /// </summary>
        internal virtual void CopyTo(object obj)
        {
            var view = (BaseObject)obj;
            foreach (var kv in FieldValues)
            {
                var val = kv.Value as ICloneable;
                var newVal = val != null ? val.Clone() : kv.Value;
                view._fieldValues.Add(kv.Key, newVal);
            }
            // The field is set directly, so the target raises no PropertyChanged for Notes.
            view._notes = Notes;
        }
        /// <summary>
        /// XmlWriter needs every attribute written before any child element, so SaveAttributes must
        /// run before SaveElements.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }
        internal void Load(XmlNode node)
        {
            // Reads in the order Save wrote: attributes first, then child elements.
            LoadAttributes(node);
            LoadElements(node);
        }
        internal virtual void SaveAttributes(XmlWriter writer)
        {
            // Overrides write their own attributes and then call this, so notes and id come after
            // theirs on the element.
            XmlUtil.Write(writer, "notes", Notes, string.Empty);
            XmlUtil.Write(writer, "id", ID, -1);
        }
        internal virtual void LoadAttributes(XmlNode node)
        {
            // Assigning through the Notes property raises PropertyChanged when the loaded text
            // differs from the current text.
            Notes = XmlUtil.Read(node, "notes", string.Empty);
            ID = XmlUtil.Read(node, "id", -1);
        }
        internal virtual void SaveElements(XmlWriter writer)
        {
            SaveCustomFields(writer);
        }
        /// <summary>
        /// Writes a fieldValues element only when at least one field exists. Each value becomes a
        /// fieldValue carrying its key, its runtime type name and its invariant-culture string.
        /// Null values, and values whose converter cannot convert both ways, are skipped and so do
        /// not survive a save and load. If every value is skipped, the element is written empty.
        /// </summary>
        internal void SaveCustomFields(XmlWriter writer)
        {
            if (_fieldValues.Count > 0)
            {
                writer.WriteStartElement("fieldValues");
                foreach (var kv in _fieldValues)
                {
                    var value = kv.Value;
                    if (value != null)
                    {
                        var type = value.GetType();
                        var typeConverter = TypeDescriptor.GetConverter(type);
                        if (typeConverter != null && typeConverter.CanConvertFrom(typeof(string)) && typeConverter.CanConvertTo(typeof(string)))
                        {
                            writer.WriteStartElement("fieldValue");
                            XmlUtil.Write(writer, "key", kv.Key, string.Empty);
                            // Type.ToString gives the namespace-qualified name without the
                            // assembly, for example System.Int32, which is why loading has to
                            // search the loaded assemblies.
                            writer.WriteAttributeString("valueType", type.ToString());
                            writer.WriteAttributeString("value", typeConverter.ConvertToInvariantString(value));
                            writer.WriteEndElement();
                        }
                    }
                }
                writer.WriteEndElement();
            }
        }
        internal virtual void LoadElements(XmlNode node)
        {
            LoadCustomFields(node);
        }
        /// <summary>
        /// Rebuilds the custom fields from the fieldValues/fieldValue children and returns whether
        /// the loaded set differs from the current one. Entries whose type cannot be resolved, or
        /// whose converter cannot read from string, are dropped.
        /// </summary>
        internal bool LoadCustomFields(XmlNode node)
        {
            var valueNodes = node.SelectNodes("fieldValues/fieldValue");
            // A count mismatch counts as a change at once. For example, two stored nodes against
            // three current fields gives true, and no per-key comparison follows.
            var wasAssigned = valueNodes.Count != _fieldValues.Count;
            var dstFieldValues = new Dictionary<string, object>(valueNodes.Count);
            foreach (XmlNode subnode in node.SelectNodes("fieldValues/fieldValue"))
            {
                var key = XmlUtil.Read(subnode, "key", string.Empty);
                var typeString = XmlUtil.Read(subnode, "valueType", string.Empty);
                if (typeString.Length > 0)
                {
                    Type type = null;
                    // Names containing System go through Type.GetType with a resolver limited to
                    // loaded assemblies. Because throwOnError is false, a miss yields null.
                    if (typeString.Contains("System"))
                    {
                        type = Type.GetType(typeString, ResolveLoadedAssembly, null, false);
                    }
                    else
                    {
                        // Other names are matched by their first dot-separated segment against
                        // assembly full names. For Foo.Bar.Baz the search string is Foo, and only
                        // the first assembly whose name contains it is asked for the type.
                        int index = typeString.IndexOf('.');
                        string searchString = typeString.Remove(index, typeString.Length - index);
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            if (assembly.FullName.Contains(searchString))
                            {
                                type = assembly.GetType(typeString);
                                break;
                            }
                        }
                    }
                    // Fallback: asks every loaded assembly for the full type name until one
                    // returns it.
                    if (type == null)
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                            if ((type = assembly.GetType(typeString)) != null)
                                break;

                    if (type != null)
                    {
                        var typeConverter = TypeDescriptor.GetConverter(type);
                        if (typeConverter != null && typeConverter.CanConvertFrom(typeof(string)))
                        {
                            var valueString = XmlUtil.Read(subnode, "value", string.Empty);
                            var value = typeConverter.ConvertFromInvariantString(valueString);
                            // Comparison stops once a change has been seen. A key missing from the
                            // current fields counts as a change, while a null loaded value never
                            // counts as a change against an existing key.
                            if (!wasAssigned)
                            {
                                object oldValue;
                                wasAssigned = !_fieldValues.TryGetValue(key, out oldValue) || (value != null && !value.Equals(oldValue));
                            }
                            // Add throws if the XML repeats a key.
                            dstFieldValues.Add(key, value);
                        }
                    }
                }
            }
            // The count test also catches entries that were dropped. With equal node and field
            // counts and one node skipped, wasAssigned can stay false while the counts differ, so
            // the dictionary is replaced but false is returned.
            if (wasAssigned || _fieldValues.Count != dstFieldValues.Count)
                _fieldValues = dstFieldValues;
            return wasAssigned;
        }

        /// <summary>
        /// Assembly resolver for Type.GetType. It returns the already loaded assembly whose name
        /// matches the reference, or null, and then the lookup yields no type.
        /// </summary>
        private static Assembly ResolveLoadedAssembly(AssemblyName name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (AssemblyName.ReferenceMatchesDefinition(name, assembly.GetName()))
                    return assembly;
            }
            return null;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Project Project
        {
            get { return _project; }
        }

        /// <summary>
        /// Only stores the reference; no notification is raised.
        /// </summary>
        internal virtual void SetProject(Project project)
        {
            _project = project;
        }

        /// <summary>
        /// Gets the object's autogenerated ID.
        /// </summary>
        [C1Description("BaseObject.ID", "Gets the object's autogenerated ID.")]
        [Browsable(false)]
        [CLSCompliant(false)]
        public virtual int ID
        {
            get { return _id; }
            // Unlike Notes, assigning the ID raises no change notification.
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets the next object's ID in collection. 
        /// </summary>
        [C1Description("BaseObject.NextID", "Gets the next object's ID in collection.")]
        [Browsable(false)]
        public virtual int NextID { get; set; }

        /// <summary>
        /// Specifies notes associated with this object.
        /// </summary>
        [C1Description("BaseObject.Notes", "Specifies notes associated with this object.")]
        [DefaultValue("")]
        public virtual string Notes
        {
            get { return _notes; }
            // Null is stored as an empty string, so Notes never returns null. Assigning the
            // current text raises nothing.
            set
            {
                if (value == null)
                    value = string.Empty;
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Edits made through it skip the notification and
        /// grid rebind that SetFieldValue performs.
        /// </summary>
        internal Dictionary<string, object> FieldValues
        {
            get
            {
                return _fieldValues;
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///Raises the System.ComponentModel.INotifyPropertyChanged.PropertyChanged event.
        /// </summary>
        /// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        /// <summary>
        /// Notifications are dropped while IsEdit is true. Calling OnPropertyChanged directly, as
        /// SetFieldValue does, ignores that flag.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            if (!IsEdit)
            {
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A null name returns null rather than defaultValue, because the dictionary cannot hold a
        /// null key.
        /// </summary>
        public virtual object GetFieldValue(string fieldName, object defaultValue = null)
        {
            if (fieldName == null)
                return null;
            object value;
            if (!_fieldValues.TryGetValue(fieldName, out value))
                return defaultValue;
            return value;
        }

        /// <summary>
        /// Returns true only when the value actually changes, judged by object.Equals against the
        /// current value, or against null when the key is absent. Setting 5 on a field that holds 5
        /// returns false with no event. Setting null on a missing field also returns false, because
        /// removal makes a missing field and a null field look the same.
        /// </summary>
        public virtual bool SetFieldValue(string fieldName, object value)
        {
            if (!object.Equals(GetFieldValue(fieldName, null), value))
            {
                if (value != null)
                    _fieldValues[fieldName] = value;
                else
                    _fieldValues.Remove(fieldName);
                // The field name is used as the property name, and the event bypasses the IsEdit
                // check in RaisePropertyChanged.
                OnPropertyChanged(new PropertyChangedEventArgs(fieldName));
                if (Project != null)
                    Project.RebindGrid();
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when there is no project, or when the project reports suppressed updates.
        /// </summary>
        internal bool UpdatingSuppressed
        {
            get { return _project == null || _project.UpdatingSuppressed; }
        }
    }
}
