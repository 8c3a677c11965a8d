using System;
using System.ComponentModel;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Abstract class used as a base class for all objects.
    /// </summary>
    public abstract class ReportObject : IC1Serializable
    {
        /// <summary>
        /// These fields are internal so that props tables and derived types can set them directly,
        /// skipping CheckName and change notice.
        /// </summary>
        internal string _name;
        internal object _tag;

        #region Load/Save

        /// <summary>
        /// Must be overridden for all non-abstract inherited classes.
        /// </summary>
        /// <returns>By overriding this method in derived class, we return the PropsTable so that
        /// serialization/deserialization code can use it to perform serialization.
        /// </returns>
        internal abstract IC1PropsTable GetPropsTable();

        /// <summary>
        /// The empty body lets a type with nothing legacy to import work without an override.
        /// </summary>
        internal virtual void Import(XmlNodeWrapperBase node)
        {
        }

        internal virtual void Serialize(C1WriterBase writer)
        {
            // GetPropsTable must return a table built for the runtime type, or derived properties
            // are not written.
            GetPropsTable().Serialize(writer, this);
        }

        internal virtual void Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        internal virtual void ReadProp(C1ReaderBase reader)
        {
        }

        /// <summary>
        /// Creates a new instance of the class that has the same initial values 
        /// as this instance but does not assign it to the Name and Tag properties.
        /// </summary>
        /// <returns>A cloned copy of this report object.</returns>
        protected internal virtual ReportObject CreateSame()
        {
            // This needs a public parameterless constructor on the runtime type. Without one,
            // CreateInstance throws.
            return (ReportObject)Activator.CreateInstance(GetType());
        }

        internal virtual void CheckName(string newName)
        {
        }
        #endregion

        #region Object Model

        /// <summary>
        /// Returns the parent FlexReport of this ReportObject.
        /// </summary>
        [Browsable(false)]
        public abstract FlexReport ParentReport { get; internal set; }

        /// <summary>
        /// Raises the property changed event to trigger refreshing the FlexReport.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPropertyChanged()
        {
            // With no parent report, the change is dropped without notice.
            ParentReport?.OnReportDefinitionChanged();
        }

        /// <summary>
        /// Copies value from the specified ReportObject to this ReportObject instance.
        /// </summary>
        /// <param name="source">the source ReportObject to copy from.</param>
        /// <param name="assignName">a boolean value indicating if it should also assign the name from the source</param>
        public virtual void AssignFrom(ReportObject source, bool assignName)
        {
            // The tag reference is shared, not copied, and no change notice is raised. A null
            // source throws.
            _tag = source._tag;
            if (assignName)
            {
                _name = source._name;
            }
        }

        /// <summary>
        /// Gets or sets name of the report object used for referencing as an identifier.
        /// </summary>
        [DefaultValue(null)]
        public virtual string Name
        {
            get => _name;
            set
            {
                // CheckName runs before the assignment, so an override that throws leaves the old
                // name in place and raises no notice.
                if (_name != value)
                {
                    CheckName(value);
                    _name = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets custom user data associated with this report object.
        /// </summary>
        [DefaultValue(null)]
        public object Tag
        {
            get => _tag;
            set
            {
                // Comparison is by reference, so assigning an equal but separate object still
                // counts as a change.
                if (_tag != value)
                {
                    _tag = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region IC1Serializable Members

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            Serialize(writer);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            Deserialize(reader);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            ReadProp(reader);
        }
        #endregion IC1Serializable Members

        #region props table
        internal class PropsTable<T> : C1PropsTable<T> 
            where T : ReportObject
        {
            public PropsTable()
            {
                RegisterProp(c_Name, 
                             (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._name),
                             (r, o) => o._name = r.ReadString());

                RegisterProp(c_Tag,
                             (w, o) =>
                             {
                                 // A null tag is left out completely and reads back as null. The
                                 // three flags are passed through to WriteObject unchanged.
                                 if (o._tag != null)
                                     w.WriteObject(c_Tag, o._tag, false, true, false);
                             },
                             (r, o) => o._tag = r.ReadObject());
            }

            public const string c_Name = "Name";
            public const string c_Tag = "Tag";
        }
        #endregion props table
    }
}
