namespace BELVIVAN.Document
{
    using System.ComponentModel;
    using BELVIVAN.Core;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using BELVIVAN.Document.Serialization;
    using SmartAssembly.Attributes;
    using System.Reflection;


    /// <summary>
    /// Represents a parameter in a <see cref="BELVIVAN.Document.C1DocumentSource"/> object.
    /// </summary>
    public class Parameter: NamedObject, IC1Serializable
    {
        /// <summary>
        /// Bit masks packed into _flags; each boolean property reads and writes one bit, so the
        /// masks must stay distinct powers of two. This bit has no property shown here and is still
        /// carried by AssignFrom.
        /// </summary>
        private const int c_flgNullable           = 0x0001;
        private const int c_flgAllowBlank         = 0x0002;
        private const int c_flgMultiValue         = 0x0004;
        private const int c_flgHidden             = 0x0008;
        private const int c_flgHasOutstandingDependencies = 0x0010;

        private const bool           c_DefNullable          = false;
        private const bool           c_DefAllowBlank        = false;
        private const bool           c_DefMultiValue        = false;
        private const bool           c_DefHidden            = false;
        private const ParameterType  c_DefDataType          = ParameterType.String;
        private const int            c_DefMaxLength         = 0;
        /// <summary>
        /// No flag bit is set by default, which matches every boolean default below being false.
        /// </summary>
        private const int            c_DefFlags = 0;

        private object _value;
        private ParameterType _dataType = ParameterType.String;
        private int _flags;
        private string _prompt;
        private int _maxLength;
        private LabeledValues _allowedValues;

        /// <summary>
        /// Get parameter description from prop table.
        /// </summary>
        /// <returns><see cref="BELVIVAN.Document.Serialization.IC1PropsTable"/>. Parameter description.</returns>
        protected virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Called when document property is changed.
        /// </summary>
        protected virtual void OnPropertyChanged()
        {
        }

        /// <summary>
        /// Gets <see cref="BELVIVAN.Document.ParameterCollection"/> which owns this parameter.
        /// </summary>
        public ParameterCollection Owner
        {
            get
            {
                // The base owner is cast, so a non-ParameterCollection owner would throw
                // InvalidCastException here rather than yield null.
                return (ParameterCollection)base.Owner;
            }
        }

        /// <summary>
        /// Gets <see cref="BELVIVAN.Document.C1DocumentSource"/> this parameter belongs to.
        /// </summary>
        /// <remarks>
        /// The <see cref="BELVIVAN.Document.C1DocumentSource"/> object exposes the collection of its
        /// parameters through the <see cref="BELVIVAN.Document.C1DocumentSource.Parameters"/> property.
        /// If a parameter does not belong to a parameter collection or to a
        /// <see cref="BELVIVAN.Document.ParameterCollection"/> that does not own it, this property returns <c>null</c>.
        /// </remarks>
        public BELVIVAN.Document.C1DocumentSource DocumentSource
        {
            get
            {
                if (Owner != null)
                {
                    // Gives null when the collection's owner is not a C1DocumentSource, rather
                    // than throwing.
                    return (Owner.Owner as BELVIVAN.Document.C1DocumentSource);
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BELVIVAN.Document.Parameter"/>
        /// value can be set to null.
        /// </summary>
        /// <remarks>
        /// When this property is set to true, the check box next to the input control in the
        /// parameter editor will be enabled, and the user will be able to specify NULL for the
        /// parameter value.
        /// </remarks>
        [DefaultValue(c_DefNullable)]
        public bool Nullable
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgNullable);
            }

            set
            {
                // Setting the same value returns early, so OnPropertyChanged fires only on a real
                // change. The other setters follow the same rule.
                if (Nullable == value)
                {
                    return;
                }
                Utils.SetFlag(ref _flags, c_flgNullable, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the parameter value can be set to an empty string.
        /// </summary>
        [DefaultValue(c_DefAllowBlank)]
        public bool AllowBlank
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgAllowBlank);
            }

            set
            {
                if (AllowBlank == value)
                {
                    return;
                }
                Utils.SetFlag(ref _flags, c_flgAllowBlank, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BELVIVAN.Document.Parameter"/>
        /// object can accept multiple values.
        /// </summary>
        [DefaultValue(c_DefMultiValue)]
        public bool MultiValue
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgMultiValue);
            }

            set
            {
                if (MultiValue == value)
                {
                    return;
                }
                Utils.SetFlag(ref _flags, c_flgMultiValue, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BELVIVAN.Document.Parameter"/>
        /// object is hidden.
        /// </summary>
        /// <remarks>
        /// When a parameter is not hidden and is required, the value of the parameter must be provided.
        ///
        /// To specify a value for a hidden parameter, use the <see cref="BELVIVAN.Document.C1DocumentSource.Parameters"/> property.
        /// </remarks>
        [DefaultValue(c_DefHidden)]
        public bool Hidden
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgHidden);
            }

            set
            {
                if (Hidden == value)
                {
                    return;
                }
                Utils.SetFlag(ref _flags, c_flgHidden, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the message to display when prompting the user for a parameter value.
        /// </summary>
        [DefaultValue(null)]
        public string Prompt
        {
            get { return _prompt; }
            set
            {
                if (_prompt == value)
                {
                    return;
                }
                _prompt = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the <see cref="BELVIVAN.Document.LabeledValues"/> object that contains allowed parameter values and display labels.
        /// </summary>
        public LabeledValues AllowedValues
        {
            get { return _allowedValues; }
            // The setter is internal but kept from renaming, so it stays reachable by name.
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            internal set { _allowedValues = value; }
        }

        /// <summary>
        /// Gets or sets the parameter value.
        /// </summary>
        [DefaultValue(null)]
        public object Value
        {
            get { return _value; }
            set
            {
                // Compared through Utils.AreObjectsEqual instead of reference equality, so an
                // equal value does not raise a change.
                if (Utils.AreObjectsEqual(_value, value))
                {
                    return;
                }
                _value = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value representing the data type of the parameter.
        /// </summary>
        [DefaultValue(ParameterType.String)]
        public ParameterType DataType
        {
            get { return _dataType; }
            set
            {
                if (_dataType == value)
                {
                    return;
                }
                _dataType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value representing the maximum allowed length of the parameter
        /// string in characters. A value of zero means no limit on the length.
        /// </summary>
        [DefaultValue(c_DefMaxLength)]
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                // Zero means no limit. Negative values are not rejected here.
                if (_maxLength == value) return;
                _maxLength = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Creates a new object of the same type as the current instance.
        /// </summary>
        /// <returns>A new object of the same type as the current instance.</returns>
        public override object CreateSame()
        {
            return new BELVIVAN.Document.Parameter();
        }

        /// <summary>
        /// Overrides the <see cref="BELVIVAN.ObjectModel.NamedObject.AssignFrom"/> method.
        /// </summary>
        /// <param name="source">Source object to copy values from.</param>
        public override void AssignFrom(object source)
        {
            BELVIVAN.Document.Parameter parameter = source as BELVIVAN.Document.Parameter;
            if (parameter == null) return;
            // Field-level copy that skips the property setters, so OnPropertyChanged is not
            // raised. _allowedValues is shared by reference, not cloned.
            _value = parameter._value;
            _dataType = parameter._dataType;
            _flags = parameter._flags;
            _prompt = parameter._prompt;
            _allowedValues = parameter._allowedValues;
            _maxLength = parameter._maxLength;
        }

        /// <summary>
        /// Sets the <see cref="BELVIVAN.Document.Parameter.Value"/> to an array containing all values from <see cref="BELVIVAN.Document.Parameter.AllowedValues"/>.
        /// Can be used only when <see cref="BELVIVAN.Document.Parameter.MultiValue"/> is <c>true</c>;
        /// </summary>
        public void SelectAllValues()
        {
            // When there are no allowed values yet, the owning document source is asked to
            // validate, which may fill them in. Without an owner this does nothing.
            if (AllowedValues == null)
            {
                DocumentSource?.ValidateParameters();
            }
            // Still null after validation means there is nothing to select, and Value is left as
            // it was.
            if (AllowedValues == null) return;
            var values = new object[AllowedValues.Count];
            for (int i = 0; i < AllowedValues.Count; i++)
            {
                values[i] = AllowedValues[i].Value;
            }
            // Always assigns a fresh object[], even when it is empty. MultiValue is not checked
            // here.
            Value = values;
        }

        #region IC1Serializable Members

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        /// <summary>
        /// Nothing to do here: every property is read through the props table in Deserialize.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion

        #region Props table
        /// <summary>
        /// Shared by every Parameter instance. Subclasses can return their own table from
        /// GetPropsTable.
        /// </summary>
        static readonly PropsTable<Parameter> s_PropsTable = new PropsTable<Parameter>();

        /// <summary>
        /// Serializable parameter properties.
        /// </summary>
        protected class PropsTable<T> : C1PropsTable<T> where T : Parameter
        {
            private const string c_Name = "Name";
            private const string c_Value = "Value";
            private const string c_Values = "Values";
            private const string c_DefaultValue = "DefaultValue";
            private const string c_Nullable = "Nullable";
            private const string c_AllowBlank = "AllowBlank";
            private const string c_MultiValue = "MultiValue";
            private const string c_Hidden = "Hidden";
            private const string c_Prompt = "Prompt";
            private const string c_ParameterType = "ParameterType";
            private const string c_MaxLength = "MaxLength";

            public PropsTable()
            {
                RegisterProp(c_Name,
                    (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_Name, o.Name);
                    },
                    (r, o) =>
                    {
                        o.Name = r.ReadString();
                    });
                RegisterProp(c_Value,
                    (w, o) =>
                    {
                        // A list value is written under "Values" and not here, so exactly one of
                        // the two keys is saved. A null value writes neither key.
                        if (!Utils.IsNull(o.Value) && !(o.Value is IList))
                        {
                            w.WriteObject(c_Value, o.Value);
                        }
                    },
                    (r, o) =>
                    {
                        o.Value = r.ReadObject();
                    });
                RegisterProp(c_Values,
                    (w, o) =>
                    {
                        if (o.Value is IList)
                        {
                            w.WriteCollection(c_Values, (IList)o.Value);
                        }
                    },
                    (r, o) =>
                    {
                        // A saved list is always loaded back as object[], whatever list type was
                        // saved.
                        var coll = new List<object>();
                        r.ReadCollection((IList)coll);
                        o.Value = coll.ToArray();
                    });
                RegisterProp(c_Nullable,
                    (w, o) =>
                    {
                        w.WriteBool(c_Nullable, o.Nullable);
                    },
                    (r, o) =>
                    {
                        o.Nullable = r.ReadBool();
                    });
                RegisterProp(c_AllowBlank,
                    (w, o) =>
                    {
                        w.WriteBool(c_AllowBlank, o.AllowBlank);
                    },
                    (r, o) =>
                    {
                        o.AllowBlank = r.ReadBool();
                    });
                RegisterProp(c_MultiValue,
                    (w, o) =>
                    {
                        w.WriteBool(c_MultiValue, o.MultiValue);
                    },
                    (r, o) =>
                    {
                        o.MultiValue = r.ReadBool();
                    });
                RegisterProp(c_Hidden,
                    (w, o) =>
                    {
                        w.WriteBool(c_Hidden, o.Hidden);
                    },
                    (r, o) =>
                    {
                        o.Hidden = r.ReadBool();
                    });
                RegisterProp(c_Prompt,
                    (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_Prompt, o.Prompt);
                    },
                    (r, o) =>
                    {
                        o.Prompt = r.ReadString();
                    });
                RegisterProp(c_ParameterType,
                    (w, o) =>
                    {
                        // ParameterType.String is passed as the default, so it is likely omitted
                        // from output when it matches. The same applies to MaxLength 0 below.
                        w.WriteEnum(c_ParameterType, o.DataType, ParameterType.String);
                    },
                    (r, o) =>
                    {
                        o.DataType = r.ReadEnum<ParameterType>();
                    });
                RegisterProp(c_MaxLength,
                    (w, o) =>
                    {
                        w.WriteInt(c_MaxLength, o.MaxLength, Parameter.c_DefMaxLength);
                    },
                    (r, o) =>
                    {
                        o.MaxLength = r.ReadInt();
                    });
            }
        }
        #endregion

    }
}
