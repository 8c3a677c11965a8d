using System;
using System.Reflection;
using System.ComponentModel;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a custom field whose value is calculated via expression.
    /// </summary>
    public class CalculatedField : NamedObject, IC1Serializable
    {
        /// <summary>
        /// Field type.
        /// </summary>
        private Type _type;
        /// <summary>
        /// Field value expression.
        /// </summary>
        private string _expression;

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedField"/> class.
        /// </summary>
        public CalculatedField()
            : this(null, typeof(string), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedField"/> class.
        /// </summary>
        /// <param name="name">The name of the column to create.</param>
        /// <param name="type">The data type of the column.</param>
        /// <param name="expression">The expression used to calculate the field's value.</param>
        public CalculatedField(string name, Type type, string expression)
        {
            // Name goes through SetName, but its change notification does nothing yet because a
            // new field has no owning collection and therefore no report.
            Name = name;
            _type = type;
            _expression = expression;
        }
        #endregion

        #region ** properties

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeType()
        {
            // String is the default type, set by the parameterless constructor and by ResetType,
            // so only a non-string type is written.
            return _type != typeof(string);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetType()
        {
            Type = typeof(string);
        }

        /// <summary>
        /// The report is notified only when the field sits in a collection whose data source has a
        /// parent report; otherwise the change is silent.
        /// </summary>
        private void OnPropertyChanged()
        {
            C1FlexReport report = ParentReport;
            if (report != null)
            {
                report.OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Sets the <see cref="NamedObject.Name"/> property.
        /// </summary>
        /// <param name="value">The name.</param>
        protected override void SetName(string value)
        {
            base.SetName(value);
            OnPropertyChanged();
        }

        /// <summary>
        /// Creates a copy of the object.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object CreateSame()
        {
            // Returns a blank default instance; the caller fills it through AssignFrom.
            return new CalculatedField();
        }

        /// <summary>
        /// Copies properties from another instance.
        /// </summary>
        /// <param name="source">The instance to copy basic properties from.</param>
        public override void AssignFrom(object source)
        {
            // A source that is not a CalculatedField is ignored. Name goes through SetName and
            // raises a change, but expression and type are copied straight into the fields, so no
            // cached data is reset here.
            CalculatedField field = source as CalculatedField;
            if (field != null)
            {
                Name = field.Name;
                _expression = field._expression;
                _type = field._type;
            }
        }

        /// <summary>
        /// Gets the parent <see cref="C1FlexReport"/> instance.
        /// </summary>
        [Browsable(false)]
        public C1FlexReport ParentReport
        {
            // Follows field, then collection, then data source, then report; any missing link
            // yields null.
            get
            {
                DataSource dataSource = DataSource;
                if (dataSource != null)
                {
                    return dataSource.ParentReport;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the owner container.
        /// </summary>
        [Browsable(false)]
        public new CalculatedFieldCollection Owner
        {
            get
            {
                return (CalculatedFieldCollection)base.Owner;
            }
        }

        /// <summary>
        /// Gets the parent <see cref="DataSource"/> instance.
        /// </summary>
        [Browsable(false)]
        public DataSource DataSource
        {
            get
            {
                if (Owner != null)
                {
                    return Owner.Owner;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the data type of the calculated field.
        /// </summary>
        [C1Category("Data")]
        [C1Description("CalculatedField.Type", "The data type of the current field.")]
        public Type Type
        {
            get
            {
                return _type;
            }
            set
            {
                // An unchanged value returns early, so a no-op assignment neither drops cached
                // data nor raises a change.
                if (_type == value)
                {
                    return;
                }
                _type = value;
                // A field that is not yet in a data source skips the cache reset and only raises
                // the change.
                if (DataSource != null)
                {
                    DataSource.ResetCachedData();
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the expression used to calcualte the field's value.
        /// </summary>
        [C1Category("Data")]
        [C1Description("CalculatedField.Expression", "The expression used to calcualte the field's value.")]
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                if (_expression == value)
                {
                    return;
                }
                _expression = value;
                if (DataSource != null)
                {
                    DataSource.ResetCachedData();
                }
                OnPropertyChanged();
            }
        }
        #endregion

        #region ** serialization
        static readonly PropsTable s_PropsTable = new PropsTable();

        class PropsTable : C1PropsTable<CalculatedField>
        {
            const string c_Name = "Name";
            const string c_Expression = "Expression";
            const string c_Type = "Type";

            public PropsTable()
            {
                // Except for Name, readers assign the backing fields directly, so loading does not
                // reset caches. Expression is written only when non-empty, and Type only when it
                // is not string. An absent entry keeps the constructor's default: a null
                // expression or the string type.
                RegisterProp(c_Name, (w, o) => { w.WriteString(c_Name, o.Name); }, (r, o) => { o.Name = r.ReadString(); });
                RegisterProp(c_Expression, (w, o) => { w.WriteIfNotNullOrEmpty(c_Expression, o._expression); }, (r, o) => { o._expression = r.ReadString(); });
                RegisterProp(c_Type, (w, o) => { if (o.ShouldSerializeType()) w.WriteType(c_Type, o._type, null); }, (r, o) => { o._type = r.ReadType(); });
            }
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        /// <summary>
        /// Intentionally empty; every property is read through the props table in Deserialize.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion
    }
}
